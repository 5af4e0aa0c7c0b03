// Stand-in for the MindFusion diagram component (new Diagram API): node and arrow-head shapes built from outline elements.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;

namespace MindFusion.Diagramming {
    /// <summary>
    /// An outline made of line, arc and Bezier elements in a 0..100 box. Node shapes are stretched
    /// over the node bounds; arrow heads have their tip at (50,0) and point up (towards -y).
    /// </summary>
    public class Shape {
        private static readonly Dictionary<string, Shape> Predefined = CreatePredefined();

        public Shape(ElementTemplate[] elements, FillMode fillMode) : this(elements, fillMode, null) {
        }

        private Shape(ElementTemplate[] elements, FillMode fillMode, string id) {
            Outline = elements ?? new ElementTemplate[0];
            FillMode = fillMode;
            Id = id;
        }

        public string Id { get; private set; }
        public ElementTemplate[] Outline { get; private set; }
        public FillMode FillMode { get; private set; }

        /// <summary>
        /// Returns the predefined shape with the given id; an unknown id throws ArgumentException.
        /// </summary>
        public static Shape FromId(string id) {
            Shape shape;
            if (id == null || !Predefined.TryGetValue(id, out shape)) {
                throw new ArgumentException("There is no shape with id '" + id + "'.", "id");
            }
            return shape;
        }

        internal bool IsPredefined {
            get { Shape shape; return Id != null && Predefined.TryGetValue(Id, out shape) && shape == this; }
        }

        /// <summary>
        /// Writes the id, fill mode and outline elements into the given element.
        /// </summary>
        public void SaveToXml(XmlElement element, XmlPersistContext context) {
            if (Id != null) {
                element.SetAttribute("Id", Id);
            }
            element.SetAttribute("FillMode", FillMode.ToString());
            foreach (ElementTemplate template in Outline) {
                XmlElement child = element.OwnerDocument.CreateElement(template.ElementName);
                template.Save(child);
                element.AppendChild(child);
            }
        }

        /// <summary>
        /// Replaces this shape's contents with those read from the given element.
        /// </summary>
        public void LoadFromXml(XmlElement element, XmlPersistContext context) {
            string id = element.GetAttribute("Id");
            Id = id.Length > 0 ? id : null;
            string fillMode = element.GetAttribute("FillMode");
            FillMode = fillMode.Length > 0 ? (FillMode)Enum.Parse(typeof(FillMode), fillMode) : FillMode.Winding;
            List<ElementTemplate> elements = new List<ElementTemplate>();
            foreach (XmlNode child in element.ChildNodes) {
                ElementTemplate template = ElementTemplate.Load(child as XmlElement);
                if (template != null) {
                    elements.Add(template);
                }
            }
            Outline = elements.ToArray();
        }

        /// <summary>
        /// Draws the outline mapped by the matrix: closed figures are filled with the brush, all
        /// figures are stroked with the pen (or with the pen of their first element when it has a
        /// colour of its own).
        /// </summary>
        internal void Draw(Graphics g, Matrix matrix, System.Drawing.Brush fill, System.Drawing.Pen pen) {
            using (GraphicsPath fillPath = new GraphicsPath(FillMode)) {
                List<GraphicsPath> figures = new List<GraphicsPath>();
                List<ElementTemplate> heads = new List<ElementTemplate>();
                GraphicsPath figure = null;
                PointF first = PointF.Empty, last = PointF.Empty;
                foreach (ElementTemplate template in Outline) {
                    if (figure == null || !Near(template.Start, last)) {
                        CloseFigure(figure, first, last, fillPath);
                        figure = new GraphicsPath();
                        figures.Add(figure);
                        heads.Add(template);
                        first = template.Start;
                    }
                    template.AddTo(figure);
                    last = template.End;
                }
                CloseFigure(figure, first, last, fillPath);
                fillPath.Transform(matrix);
                if (fill != null && fillPath.PointCount > 0) {
                    g.FillPath(fill, fillPath);
                }
                for (int i = 0; i < figures.Count; i++) {
                    figures[i].Transform(matrix);
                    if (heads[i].Color.IsEmpty) {
                        if (pen != null) {
                            g.DrawPath(pen, figures[i]);
                        }
                    } else {
                        using (System.Drawing.Pen own = new System.Drawing.Pen(heads[i].Color, heads[i].Width)) {
                            own.DashStyle = heads[i].DashStyle;
                            g.DrawPath(own, figures[i]);
                        }
                    }
                    figures[i].Dispose();
                }
            }
        }

        private static void CloseFigure(GraphicsPath figure, PointF first, PointF last, GraphicsPath fillPath) {
            if (figure != null && Near(first, last)) {
                figure.CloseFigure();
                fillPath.AddPath(figure, false);
            }
        }

        private static bool Near(PointF a, PointF b) {
            return Math.Abs(a.X - b.X) < 0.5f && Math.Abs(a.Y - b.Y) < 0.5f;
        }

        private static Dictionary<string, Shape> CreatePredefined() {
            Dictionary<string, Shape> shapes = new Dictionary<string, Shape>();
            Add(shapes, "Rectangle", Poly(0, 0, 100, 0, 100, 100, 0, 100, 0, 0));
            Add(shapes, "Ellipse", new ArcTemplate(0, 0, 100, 100, 0, 360));
            Add(shapes, "RoundRect",
                new ArcTemplate(0, 0, 20, 20, 180, 90), new LineTemplate(10, 0, 90, 0),
                new ArcTemplate(80, 0, 20, 20, 270, 90), new LineTemplate(100, 10, 100, 90),
                new ArcTemplate(80, 80, 20, 20, 0, 90), new LineTemplate(90, 100, 10, 100),
                new ArcTemplate(0, 80, 20, 20, 90, 90), new LineTemplate(0, 90, 0, 10));
            Add(shapes, "Decision", Poly(50, 0, 100, 50, 50, 100, 0, 50, 50, 0));
            // Arrow heads: tip at (50,0), the link comes in from below.
            Add(shapes, "None");
            Add(shapes, "Arrow", Poly(50, 0, 100, 100, 50, 70, 0, 100, 50, 0));
            Add(shapes, "Triangle", Poly(50, 0, 100, 100, 0, 100, 50, 0));
            Add(shapes, "RevTriangle", Poly(0, 0, 100, 0, 50, 100, 0, 0));
            Add(shapes, "PointerArrow", Poly(0, 100, 50, 0, 100, 100));
            Add(shapes, "Reversed", Poly(0, 0, 50, 100, 100, 0));
            Add(shapes, "Slash", new LineTemplate(0, 70, 100, 30));
            Add(shapes, "BackSlash", new LineTemplate(0, 30, 100, 70));
            Add(shapes, "DefaultFlow", new LineTemplate(10, 90, 90, 60));
            Add(shapes, "Circle", new ArcTemplate(0, 0, 100, 100, 0, 360));
            Add(shapes, "Rhombus", Poly(50, 0, 100, 50, 50, 100, 0, 50, 50, 0));
            Add(shapes, "Tetragon", Poly(0, 0, 100, 0, 100, 100, 0, 100, 0, 0));
            Add(shapes, "Pentagon", Poly(50, 0, 100, 35, 80, 100, 20, 100, 0, 35, 50, 0));
            Add(shapes, "DoubleArrow", Concat(Poly(50, 0, 100, 50, 0, 50, 50, 0), Poly(50, 50, 100, 100, 0, 100, 50, 50)));
            Add(shapes, "Quill", Poly(0, 0, 50, 30, 100, 0, 100, 70, 50, 100, 0, 70, 0, 0));
            Add(shapes, "BowArrow", new BezierTemplate(0, 100, 20, 60, 40, 20, 50, 0), new BezierTemplate(50, 0, 60, 20, 80, 60, 100, 100));
            Add(shapes, "RevWithCirc", Concat(Poly(0, 0, 50, 60, 100, 0), new ElementTemplate[] { new ArcTemplate(30, 60, 40, 40, 0, 360) }));
            Add(shapes, "RevWithLine", Concat(Poly(0, 0, 50, 70, 100, 0), new ElementTemplate[] { new LineTemplate(0, 90, 100, 90) }));
            return shapes;
        }

        private static void Add(Dictionary<string, Shape> shapes, string id, params ElementTemplate[] elements) {
            shapes.Add(id, new Shape(elements, FillMode.Winding, id));
        }

        private static ElementTemplate[] Poly(params float[] xy) {
            ElementTemplate[] lines = new ElementTemplate[xy.Length / 2 - 1];
            for (int i = 0; i < lines.Length; i++) {
                lines[i] = new LineTemplate(xy[2 * i], xy[2 * i + 1], xy[2 * i + 2], xy[2 * i + 3]);
            }
            return lines;
        }

        private static ElementTemplate[] Concat(ElementTemplate[] a, ElementTemplate[] b) {
            ElementTemplate[] all = new ElementTemplate[a.Length + b.Length];
            a.CopyTo(all, 0);
            b.CopyTo(all, a.Length);
            return all;
        }
    }

    /// <summary>
    /// One outline element; coordinates are in the shape's 0..100 box. An empty Color means the
    /// element is drawn with the pen of the item that uses the shape.
    /// </summary>
    public abstract class ElementTemplate {
        protected ElementTemplate() {
            Color = Color.Empty;
            DashStyle = DashStyle.Solid;
        }

        public Color Color { get; set; }
        public DashStyle DashStyle { get; set; }
        public float Width { get; set; }

        internal abstract PointF Start { get; }
        internal abstract PointF End { get; }
        internal abstract string ElementName { get; }
        internal abstract void AddTo(GraphicsPath path);
        protected abstract float[] Values { get; set; }

        internal void Save(XmlElement element) {
            element.SetAttribute("Values", XmlPersistContext.FloatsToString(Values));
            if (!Color.IsEmpty) {
                element.SetAttribute("Color", XmlPersistContext.ColorToString(Color));
                element.SetAttribute("DashStyle", DashStyle.ToString());
                element.SetAttribute("Width", XmlConvert.ToString(Width));
            }
        }

        internal static ElementTemplate Load(XmlElement element) {
            if (element == null) {
                return null;
            }
            ElementTemplate template;
            switch (element.Name) {
                case "Line": template = new LineTemplate(0, 0, 0, 0); break;
                case "Arc": template = new ArcTemplate(0, 0, 0, 0, 0, 0); break;
                case "Bezier": template = new BezierTemplate(0, 0, 0, 0, 0, 0, 0, 0); break;
                default: return null;
            }
            template.Values = XmlPersistContext.ParseFloats(element.GetAttribute("Values"));
            if (element.HasAttribute("Color")) {
                template.Color = XmlPersistContext.StringToColor(element.GetAttribute("Color"));
                template.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), element.GetAttribute("DashStyle"));
                template.Width = XmlConvert.ToSingle(element.GetAttribute("Width"));
            }
            return template;
        }
    }

    public class LineTemplate : ElementTemplate {
        private float _x1, _y1, _x2, _y2;

        public LineTemplate(float x1, float y1, float x2, float y2) {
            _x1 = x1; _y1 = y1; _x2 = x2; _y2 = y2;
        }

        public LineTemplate(float x1, float y1, float x2, float y2, Color color, DashStyle dashStyle, float width)
            : this(x1, y1, x2, y2) {
            Color = color;
            DashStyle = dashStyle;
            Width = width;
        }

        internal override PointF Start { get { return new PointF(_x1, _y1); } }
        internal override PointF End { get { return new PointF(_x2, _y2); } }
        internal override string ElementName { get { return "Line"; } }

        internal override void AddTo(GraphicsPath path) {
            path.AddLine(_x1, _y1, _x2, _y2);
        }

        protected override float[] Values {
            get { return new[] { _x1, _y1, _x2, _y2 }; }
            set { _x1 = value[0]; _y1 = value[1]; _x2 = value[2]; _y2 = value[3]; }
        }
    }

    /// <summary>
    /// An arc of the ellipse in (x, y, width, height); angles in degrees, clockwise from the x axis.
    /// </summary>
    public class ArcTemplate : ElementTemplate {
        private float _x, _y, _w, _h, _start, _sweep;

        public ArcTemplate(float x, float y, float width, float height, float startAngle, float sweepAngle) {
            _x = x; _y = y; _w = width; _h = height; _start = startAngle; _sweep = sweepAngle;
        }

        internal override PointF Start { get { return OnEllipse(_start); } }
        internal override PointF End { get { return OnEllipse(_start + _sweep); } }
        internal override string ElementName { get { return "Arc"; } }

        internal override void AddTo(GraphicsPath path) {
            if (_w > 0 && _h > 0) {
                path.AddArc(_x, _y, _w, _h, _start, _sweep);
            }
        }

        private PointF OnEllipse(float degrees) {
            double t = degrees * Math.PI / 180, a = _w / 2.0, b = _h / 2.0;
            double n = Math.Sqrt(Math.Pow(b * Math.Cos(t), 2) + Math.Pow(a * Math.Sin(t), 2));
            double r = n > 0 ? a * b / n : 0;
            return new PointF((float)(_x + a + r * Math.Cos(t)), (float)(_y + b + r * Math.Sin(t)));
        }

        protected override float[] Values {
            get { return new[] { _x, _y, _w, _h, _start, _sweep }; }
            set { _x = value[0]; _y = value[1]; _w = value[2]; _h = value[3]; _start = value[4]; _sweep = value[5]; }
        }
    }

    public class BezierTemplate : ElementTemplate {
        private float[] _v;

        public BezierTemplate(float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4) {
            _v = new[] { x1, y1, x2, y2, x3, y3, x4, y4 };
        }

        internal override PointF Start { get { return new PointF(_v[0], _v[1]); } }
        internal override PointF End { get { return new PointF(_v[6], _v[7]); } }
        internal override string ElementName { get { return "Bezier"; } }

        internal override void AddTo(GraphicsPath path) {
            path.AddBezier(_v[0], _v[1], _v[2], _v[3], _v[4], _v[5], _v[6], _v[7]);
        }

        protected override float[] Values {
            get { return (float[])_v.Clone(); }
            set { _v = (float[])value.Clone(); }
        }
    }
}
