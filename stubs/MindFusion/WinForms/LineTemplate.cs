// Stand-in for the MindFusion diagram component (old FlowChart API): a straight line of a shape outline.
namespace MindFusion.Diagramming.WinForms {
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class LineTemplate : ElementTemplate {
        private readonly float[] _values;

        public LineTemplate(float x1, float y1, float x2, float y2) {
            _values = new[] { x1, y1, x2, y2 };
        }

        internal override float[] Values {
            get { return _values; }
        }

        internal override void AddTo(GraphicsPath path, RectangleF rect) {
            path.AddLine(Map(rect, _values[0], _values[1]), Map(rect, _values[2], _values[3]));
        }
    }
}
