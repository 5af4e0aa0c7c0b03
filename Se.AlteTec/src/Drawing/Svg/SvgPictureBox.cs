/*
 * A panel that paints an SvgDocument according to a PictureBox size mode. Setting either the
 * document or the mode resizes the control to the document's view port when in AutoSize mode, then
 * invalidates it. Any size change repaints at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Se.AlteTec.Drawing.Svg
{
	public class SvgPictureBox : System.Windows.Forms.Panel
	{
		private PictureBoxSizeMode _sizeMode;
		private SvgDocument _svgDocument;

		public PictureBoxSizeMode SizeMode 
		{
			get { return _sizeMode; }
			set 
			{
				if(_sizeMode != value) 
				{
					_sizeMode = value;
					UpdateSize();
					Invalidate();
				}
			}
		}

		public SvgDocument SvgDocument 
		{
			get { return _svgDocument; }
			set
			{
				_svgDocument = value;
				UpdateSize();
				Invalidate();
			}
		}

		public SvgPictureBox()
		{
			InitializeComponent();
		}

		private void UpdateSize()
		{
			if(SizeMode == PictureBoxSizeMode.AutoSize &&
				_svgDocument != null)
			{
				// Only AutoSize with a document changes Size; other modes keep whatever size the
				// control already has.
				Size = _svgDocument.ViewPort.ToSize();
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			try 
			{
				base.OnPaint(e);

				if(SvgDocument == null)
					return;
			
				// Modes without a case here, such as Zoom, paint no document.
				switch(SizeMode) 
				{
					case PictureBoxSizeMode.Normal:
					case PictureBoxSizeMode.AutoSize:
						SvgDocument.Render(e.Graphics, new Point(0, 0));
						break;
					case PictureBoxSizeMode.StretchImage:
						// The control's Size is passed to Render along with the origin.
						SvgDocument.Render(e.Graphics, new Point(0, 0), Size);
						break;
					case PictureBoxSizeMode.CenterImage:
					{
						// For a width of 200 and a view port 120 wide, x = 40; a view port larger
						// than the control gives a negative offset.
						int x = (int) ((Width - SvgDocument.ViewPort.Width) / 2f);
						int y = (int) ((Height - SvgDocument.ViewPort.Height) / 2f);

						SvgDocument.Render(e.Graphics, new Point(x, y));
						break;
					} 
				}
			}
			catch(Exception)
			{
			}
		}

		private void InitializeComponent()
		{
			this.SizeChanged += new System.EventHandler(this.SvgPictureBox_SizeChanged);
		}

		private void SvgPictureBox_SizeChanged(object sender, System.EventArgs e)
		{
			Invalidate();
			// Update forces the invalidated area to paint immediately instead of waiting for the
			// message queue.
			Update();
		}
	}
}
