// Stand-in for the MindFusion diagram component (old FlowChart API): a cubic Bezier curve of a shape outline.
namespace MindFusion.Diagramming.WinForms {
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class BezierTemplate : ElementTemplate {
        private readonly float[] _values;

        /// <summary>Start point, two control points and end point.</summary>
        public BezierTemplate(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4) {
            _values = new[] { x1, y1, x2, y2, x3, y3, x4, y4 };
        }

        internal override float[] Values {
            get { return _values; }
        }

        internal override void AddTo(GraphicsPath path, RectangleF rect) {
            float[] v = _values;
            path.AddBezier(Map(rect, v[0], v[1]), Map(rect, v[2], v[3]), Map(rect, v[4], v[5]), Map(rect, v[6], v[7]));
        }
    }
}
