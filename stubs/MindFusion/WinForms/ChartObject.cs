// Stand-in for the MindFusion diagram component (old FlowChart API): base of the items a FlowChart holds.
namespace MindFusion.Diagramming.WinForms {
    using System.Drawing;

    public abstract class ChartObject {
        /// <summary>The chart the item was added to; null until FlowChart.Add.</summary>
        internal FlowChart chart;
        private bool _visible = true;

        public object Tag { get; set; }

        public bool Visible {
            get { return _visible; }
            set {
                _visible = value;
                Invalidate();
            }
        }

        /// <summary>
        /// The position in the chart's drawing order, 0 being drawn first. -1 while the item is in no chart.
        /// </summary>
        public int ZIndex {
            get { return chart == null ? -1 : chart.ZOrder.IndexOf(this); }
            set {
                if (chart != null) {
                    chart.SetZIndex(this, value);
                }
            }
        }

        public void ZTop() {
            ZIndex = int.MaxValue;
        }

        public void ZBottom() {
            ZIndex = 0;
        }

        internal bool Selected {
            get { return chart != null && chart.Selection.Objects.Contains(this); }
        }

        internal void Invalidate() {
            if (chart != null) {
                chart.Invalidate();
            }
        }

        /// <summary>
        /// Draws text in a colour. A font sized in World units is drawn in the page unit: the same size in
        /// Windows GDI+, where libgdiplus (Mono) would take World as pixels.
        /// </summary>
        internal static void DrawText(Graphics g, string text, Font font, Color color, RectangleF rect, StringFormat format) {
            GraphicsUnit unit = g.PageUnit == GraphicsUnit.Display ? GraphicsUnit.Pixel : g.PageUnit;
            Font drawn = font.Unit == GraphicsUnit.World ? new Font(font.FontFamily, font.Size, font.Style, unit) : font;
            using (SolidBrush brush = new SolidBrush(color)) {
                g.DrawString(text, drawn, brush, rect, format);
            }
            if (drawn != font) {
                drawn.Dispose();
            }
        }

        /// <summary>Draws the item in document units.</summary>
        internal abstract void Draw(Graphics g);

        internal abstract void DrawSelection(Graphics g, float handleSize);

        internal abstract bool HitTest(PointF point, float tolerance);

        /// <summary>The area the item covers, for the document bounds.</summary>
        internal abstract RectangleF GetBounds();
    }
}
