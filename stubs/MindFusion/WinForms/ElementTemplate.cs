// Stand-in for the MindFusion diagram component (old FlowChart API): the parts of a shape outline (lines, Bezier curves, arcs), in percent of the box.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public abstract class ElementTemplate {
        /// <summary>The element's numbers as given to its constructor (percent of the box, and angles).</summary>
        internal abstract float[] Values { get; }

        /// <summary>Adds the element to a path, mapping 0..100 onto the rectangle.</summary>
        internal abstract void AddTo(GraphicsPath path, RectangleF rect);

        internal static PointF Map(RectangleF rect, float x, float y) {
            return new PointF(rect.X + x * rect.Width / 100, rect.Y + y * rect.Height / 100);
        }

        /// <summary>Makes an element from the name the XML writer uses and its values.</summary>
        internal static ElementTemplate Create(string kind, float[] v) {
            switch (kind) {
                case "Line":
                    return new LineTemplate(v[0], v[1], v[2], v[3]);
                case "Bezier":
                    return new BezierTemplate(v[0], v[1], v[2], v[3], v[4], v[5], v[6], v[7]);
                case "Arc":
                    return new ArcTemplate(v[0], v[1], v[2], v[3], v[4], v[5]);
                default:
                    throw new ArgumentException("Unknown shape element: " + kind);
            }
        }

        internal string Kind {
            get { return GetType().Name.Replace("Template", ""); }
        }
    }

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
