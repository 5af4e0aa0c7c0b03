// Stand-in for the MindFusion diagram component (old FlowChart API): one part of a shape outline, in percent of the box.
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
}
