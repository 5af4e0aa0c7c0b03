/*
 * An owner-drawn button whose look follows the mouse. The enter, leave, down and up handlers set
 * IsHoovering and IsMouseDown and then invalidate. OnPaint chooses the background and border from
 * those flags and from Pushed, and subclasses read the same flags in their own drawing. Text is
 * shortened with "..." to fit and then centered.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Se.AlteTec.Windows.Forms
{
	public class HooverButton : Control
	{
		#region Colors
		/// <summary>
		/// These colors, pens and brushes are static and shared by every instance.
		/// </summary>
		protected internal static readonly Color HighLightBorderColor     = Color.FromArgb(10,  36, 106); //DarkBlue
		protected internal static readonly Color MouseDownBackgroundColor = Color.FromArgb(133,146, 181); //PixelMidBlue
		protected internal static readonly Color HighLightBackgroundColor = Color.FromArgb(182,189, 210); //PixelLightBlue
		protected internal static readonly Color PushedBackgroundColor    = Color.FromArgb(212, 213, 216);//PixelLightLightGray

		protected internal static readonly Pen HighLightBorderPen = new Pen(HighLightBorderColor, 1);
		protected internal static readonly Brush HighLightBackgroundBrush = new SolidBrush(HighLightBackgroundColor);
		protected internal static readonly Brush MouseDownBackgroundBrush = new SolidBrush(MouseDownBackgroundColor);
		protected internal static readonly Brush PushedBackgroundBrush    = new SolidBrush(PushedBackgroundColor);
		#endregion

		private bool _pushed;
		protected bool IsHoovering;
		protected bool IsMouseDown;

		[DefaultValue(false)]
		public bool Pushed
		{
			get{ return _pushed; }
			set
			{
				if (_pushed != value)
				{
					_pushed = value;
					Invalidate();
				}
			}
		}

		public HooverButton()
		{
			InitializeComponent();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// A press or pushed state under the pointer gets the darkest fill, and pushed alone
			// gets gray. Hovering, or a press dragged off the control, gets the light highlight.
			// Fills are inset one pixel so that the border drawn next frames them.
			if (IsHoovering && (IsMouseDown || Pushed))
				e.Graphics.FillRectangle(MouseDownBackgroundBrush, 1, 1, Width-2, Height-2);
			else
			{
				if (Pushed)
					e.Graphics.FillRectangle(PushedBackgroundBrush, 1, 1, Width-2, Height-2);
				else if (IsHoovering || IsMouseDown)
					e.Graphics.FillRectangle(HighLightBackgroundBrush, 1, 1, Width-2, Height-2);
			}

			if (IsHoovering || IsMouseDown || Pushed)
				e.Graphics.DrawRectangle(HighLightBorderPen, 0, 0, Width-1, Height-1);

			//draw text
			bool noText = Text == null || Text.Length == 0;
			if (!noText)
			{
				Brush brush = new SolidBrush(ForeColor);

				// Width-6 leaves three pixels of margin on each side. The fitted string is
				// measured again so that the appendix is included when centering.
				string text = Drawing.FontUtil.CreateFittingTextString(Text, Font, e.Graphics, Width-6, "...");
				SizeF size = e.Graphics.MeasureString(text, Font);
				float x = (Width - size.Width)/2;
				float y = (Height - size.Height)/2;
				e.Graphics.DrawString(text, Font, brush, x, y);
			}
		}


		private void InitializeComponent()
		{
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.HooverButton_MouseUp);
			this.MouseLeave += new System.EventHandler(this.HooverButton_MouseLeave);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HooverButton_MouseDown);
			this.MouseEnter += new System.EventHandler(this.HooverButton_MouseEnter);

		}

		private void HooverButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			IsMouseDown = true;
			Invalidate();
		}

		private void HooverButton_MouseEnter(object sender, System.EventArgs e)
		{
			IsHoovering = true;
			Invalidate();
		}

		private void HooverButton_MouseLeave(object sender, System.EventArgs e)
		{
			IsHoovering = false;
			Invalidate();
		}

		/// <summary>
		/// MouseUp clears the press flag even when the button is released outside, because the
		/// control keeps mouse capture after a press.
		/// </summary>
		private void HooverButton_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			IsMouseDown = false;
			Invalidate();
		}
	}
}
