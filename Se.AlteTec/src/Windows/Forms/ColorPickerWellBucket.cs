/*
 * Paints a colour square inset within the button's own drawing, and repaints whenever Color
 * changes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Se.AlteTec.Windows.Forms
{
	/// <summary>
	/// One colour square of the ColorPickerWell, drawn inside the HooverButton frame.
	/// </summary>
	public class ColorPickerWellBucket : HooverButton
	{
		private Color _color = Color.Empty;

		public Color Color
		{
			get{ return _color; }
			set
			{
				_color = value;
				// Invalidate makes the new colour show without waiting for another repaint.
				Invalidate();
			}
		}

		public ColorPickerWellBucket()
		{
			Size = new Size(18, 18);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			using (Brush brush = new SolidBrush(Color))
			{
				e.Graphics.FillRectangle(brush, 3, 3, Width-6, Height-6);
			}
			// DrawRectangle covers one pixel more than its size, so Width-7 outlines the fill: on
			// 18×18 both span pixels 3 to 14.
			e.Graphics.DrawRectangle(SystemPens.ControlDark, 3, 3, Width-7, Height-7);
		}
	}
}
