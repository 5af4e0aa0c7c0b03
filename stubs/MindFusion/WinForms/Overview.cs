// Stand-in for the MindFusion diagram component (old FlowChart API): a control showing a whole FlowChart scaled down to fit.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class Overview : Control {
        private FlowChart _document;

        public Overview() {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.UserPaint, true);
            BackColor = Color.White;
        }

        /// <summary>The chart shown; the overview repaints whenever the chart does.</summary>
        public FlowChart Document {
            get { return _document; }
            set {
                if (_document != null) {
                    _document.Paint -= DocumentPainted;
                }
                _document = value;
                if (_document != null) {
                    _document.Paint += DocumentPainted;
                }
                Invalidate();
            }
        }

        private void DocumentPainted(object sender, PaintEventArgs e) {
            Invalidate();
        }

        /// <summary>
        /// Only the scaled chart image is drawn in this stub, unlike the MindFusion Overview, which
        /// also marks the chart's visible area and lets it be dragged to scroll.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            e.Graphics.Clear(BackColor);
            if (_document != null && ClientSize.Width > 0 && ClientSize.Height > 0) {
                using (Bitmap image = _document.CreateImage()) {
                    float scale = Math.Min((float)ClientSize.Width / image.Width, (float)ClientSize.Height / image.Height);
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    e.Graphics.DrawImage(image, 0, 0, image.Width * scale, image.Height * scale);
                }
            }
            base.OnPaint(e);
        }
    }
}
