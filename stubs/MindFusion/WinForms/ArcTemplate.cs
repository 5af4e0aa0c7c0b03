// Stand-in for the MindFusion diagram component (old FlowChart API): an elliptical arc of a shape outline.
namespace MindFusion.Diagramming.WinForms {
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class ArcTemplate : ElementTemplate {
        private readonly float[] _values;

        /// <summary>
        /// The ellipse's bounds (x, y, width, height) and the arc's start and sweep in degrees, clockwise from
        /// the positive x axis.
        /// </summary>
        public ArcTemplate(float x, float y, float width, float height, float startAngle, float sweepAngle) {
            _values = new[] { x, y, width, height, startAngle, sweepAngle };
        }

        internal override float[] Values {
            get { return _values; }
        }

        internal override void AddTo(GraphicsPath path, RectangleF rect) {
            PointF p = Map(rect, _values[0], _values[1]);
            float w = _values[2] * rect.Width / 100, h = _values[3] * rect.Height / 100;
            if (w > 0 && h > 0) {
                path.AddArc(p.X, p.Y, w, h, _values[4], _values[5]);
            }
        }
    }
}
