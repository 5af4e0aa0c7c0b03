// Stand-in for the MindFusion diagram component (old FlowChart API): base of the items a FlowChart holds.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Reflection;

    public abstract class ChartObject {
        /// <summary>The chart the item was added to; null until FlowChart.Add.</summary>
        internal FlowChart chart;
        private bool _visible = true;
        private string _text = "";

        public object Tag { get; set; }

        public string Text {
            get { return _text; }
            set {
                _text = value ?? "";
                Invalidate();
            }
        }

        public Font Font { get; set; }
        public Color TextColor { get; set; }

        public bool Visible {
            get { return _visible; }
            set {
                _visible = value;
                Invalidate();
            }
        }

        /// <summary>The position in the chart's drawing order, 0 being drawn first. -1 while the item is in no chart.</summary>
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

        /// <summary>The public properties that can be read and set, base class ones last.</summary>
        internal static IEnumerable<PropertyInfo> SettableProperties(Type type) {
            return type.GetProperties().Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0);
        }

        /// <summary>Copies every public read/write property of an item of the same type (the chart position is kept apart).</summary>
        internal void CopyProperties(ChartObject source) {
            foreach (PropertyInfo property in SettableProperties(GetType())) {
                property.SetValue(this, property.GetValue(source, null), null);
            }
        }

        internal static RectangleF BoundsOf(IEnumerable<PointF> points) {
            return RectangleF.FromLTRB(points.Min(p => p.X), points.Min(p => p.Y), points.Max(p => p.X), points.Max(p => p.Y));
        }

        internal void Invalidate() {
            if (chart != null) {
                chart.Invalidate();
            }
        }

        /// <summary>
        /// Draws text in a colour, in a pixel page unit with the document scale moved into the world transform:
        /// libgdiplus (Mono) clips text laid out in a rectangle under a millimetre page unit. A World font is
        /// sized in document units, any other font keeps its own size.
        /// </summary>
        internal static void DrawText(Graphics g, string text, Font font, Color color, RectangleF rect, StringFormat format) {
            float ppu = g.PageScale * FlowChart.PixelsPer(g.PageUnit, g.DpiX);
            float size = font.Unit == GraphicsUnit.World ? font.Size : font.SizeInPoints * g.DpiY / 72 / ppu;
            GraphicsUnit pageUnit = g.PageUnit;
            float pageScale = g.PageScale;
            Matrix transform = g.Transform;
            g.PageUnit = GraphicsUnit.Pixel;
            g.PageScale = 1;
            using (Matrix scale = new Matrix(ppu, 0, 0, ppu, 0, 0)) {
                g.MultiplyTransform(scale, MatrixOrder.Append);
            }
            using (Font drawn = new Font(font.FontFamily, size, font.Style, GraphicsUnit.World))
            using (SolidBrush brush = new SolidBrush(color)) {
                g.DrawString(text, drawn, brush, rect, format);
            }
            g.Transform = transform;
            g.PageUnit = pageUnit;
            g.PageScale = pageScale;
            transform.Dispose();
        }

        /// <summary>Draws the item in document units.</summary>
        internal abstract void Draw(Graphics g);

        internal abstract void DrawSelection(Graphics g, float handleSize);

        internal abstract bool HitTest(PointF point, float tolerance);

        /// <summary>The area the item covers, for the document bounds.</summary>
        internal abstract RectangleF GetBounds();
    }
}
