// Stand-in for the MindFusion diagram component (old FlowChart API): the outline, decorations and text area of a custom box shape.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class ShapeTemplate {
        public ShapeTemplate(ElementTemplate[] outline, ElementTemplate[] decorations, ElementTemplate[] textArea,
                             FillMode fillMode, string id) {
            Outline = outline ?? new ElementTemplate[0];
            Decorations = decorations ?? new ElementTemplate[0];
            TextArea = textArea ?? new ElementTemplate[0];
            FillMode = fillMode;
            Id = id;
        }

        public string Id { get; set; }

        public ElementTemplate[] Outline { get; private set; }

        public ElementTemplate[] Decorations { get; private set; }

        public ElementTemplate[] TextArea { get; private set; }

        public FillMode FillMode { get; private set; }

        /// <summary>
        /// Joins the elements into a path over the rectangle. An element that starts where the previous one
        /// ended continues its figure; any other starts a new figure.
        /// </summary>
        internal GraphicsPath CreatePath(ElementTemplate[] elements, RectangleF rect) {
            GraphicsPath path = new GraphicsPath(FillMode);
            float tolerance = 0.001f * Math.Max(rect.Width, rect.Height) + 0.0001f;
            foreach (ElementTemplate element in elements) {
                using (GraphicsPath part = new GraphicsPath()) {
                    element.AddTo(part, rect);
                    if (part.PointCount == 0) {
                        continue;
                    }
                    bool connect = false;
                    if (path.PointCount > 0) {
                        PointF last = path.GetLastPoint(), first = part.PathPoints[0];
                        connect = Math.Abs(last.X - first.X) <= tolerance && Math.Abs(last.Y - first.Y) <= tolerance;
                    }
                    path.AddPath(part, connect);
                }
            }
            return path;
        }
    }
}
