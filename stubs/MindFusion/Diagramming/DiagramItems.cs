// Stand-in for the MindFusion diagram component (new Diagram API): diagram items (nodes, links, groups) and their drawing.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MindFusion.Diagramming {
    /// <summary>
    /// Common part of nodes and links: tag, hyperlink, text, pens and brushes, shadow, group.
    /// </summary>
    public abstract class DiagramItem {
        protected DiagramItem() {
            Visible = true;
            TextColor = Color.Black;
            Font = new Font(FontFamily.GenericSansSerif, 8f);
        }

        public Diagram Parent { get; internal set; }
        public object Tag { get; set; }
        public string HyperLink { get; set; }
        public string ToolTip { get; set; }
        public string Text { get; set; }
        public Color TextColor { get; set; }
        public Font Font { get; set; }
        public bool Visible { get; set; }
        public MindFusion.Drawing.Pen Pen { get; set; }
        public MindFusion.Drawing.Brush Brush { get; set; }
        public MindFusion.Drawing.Brush ShadowBrush { get; set; }
        public float ShadowOffsetX { get; set; }
        public float ShadowOffsetY { get; set; }

        /// <summary>
        /// The group whose main item this item is (set by Factory.CreateGroup), or null.
        /// </summary>
        public Group SubordinateGroup { get; internal set; }

        /// <summary>
        /// The area the item covers, shadow included.
        /// </summary>
        public abstract RectangleF GetBounds();

        internal abstract void Draw(Graphics g);

        internal bool HasShadow {
            get { return ShadowBrush != null && (ShadowOffsetX != 0 || ShadowOffsetY != 0); }
        }

        internal System.Drawing.Pen CreatePen() {
            return Pen != null ? Pen.CreateGdiPen() : new System.Drawing.Pen(Color.Black, 0);
        }

        internal void DrawText(Graphics g, RectangleF bounds) {
            if (string.IsNullOrEmpty(Text)) {
                return;
            }
            using (StringFormat format = new StringFormat())
            using (SolidBrush brush = new SolidBrush(TextColor)) {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                g.DrawString(Text, Font, brush, bounds, format);
            }
        }
    }

    public abstract class DiagramNode : DiagramItem {
        private RectangleF _bounds;

        public RectangleF Bounds {
            get { return _bounds; }
            set {
                _bounds = value;
                if (Parent != null) {
                    Parent.GrowToFit(this);
                }
            }
        }

        /// <summary>
        /// A transparent node draws only its text: no fill, outline or shadow.
        /// </summary>
        public bool Transparent { get; set; }

        public override RectangleF GetBounds() {
            RectangleF bounds = Bounds;
            if (HasShadow) {
                bounds = RectangleF.Union(bounds, new RectangleF(bounds.X + ShadowOffsetX, bounds.Y + ShadowOffsetY, bounds.Width, bounds.Height));
            }
            return bounds;
        }
    }

    public class ShapeNode : DiagramNode {
        public ShapeNode() {
            Shape = Shape.FromId("Rectangle");
        }

        public Shape Shape { get; set; }
        /// <summary>
        /// RotateText is only stored and saved: Draw never reads it. In the library, a ShapeNode
        /// with RotateText set turns its text along with the node's rotation.
        /// </summary>
        public bool RotateText { get; set; }

        internal override void Draw(Graphics g) {
            RectangleF b = Bounds;
            if (!Transparent && Shape != null) {
                if (HasShadow) {
                    using (Matrix m = NodeMatrix(new RectangleF(b.X + ShadowOffsetX, b.Y + ShadowOffsetY, b.Width, b.Height)))
                    using (System.Drawing.Brush shadow = ShadowBrush.CreateGdiBrush(b)) {
                        Shape.Draw(g, m, shadow, null);
                    }
                }
                using (Matrix m = NodeMatrix(b))
                using (System.Drawing.Brush fill = Brush != null ? Brush.CreateGdiBrush(b) : new SolidBrush(Color.White))
                using (System.Drawing.Pen pen = CreatePen()) {
                    Shape.Draw(g, m, fill, pen);
                }
            }
            DrawText(g, b);
        }

        private static Matrix NodeMatrix(RectangleF b) {
            Matrix m = new Matrix();
            m.Translate(b.X, b.Y);
            m.Scale(b.Width / 100f, b.Height / 100f);
            return m;
        }
    }

    /// <summary>
    /// A polyline from its origin node to its destination node, with a head shape at the last
    /// point and a base shape at the first.
    /// </summary>
    public class DiagramLink : DiagramItem {
        public DiagramLink() {
            ControlPoints = new List<PointF>();
            HeadShape = Shape.FromId("Arrow");
            HeadShapeSize = 8;
            BaseShapeSize = 8;
        }

        /// <summary>
        /// A straight link between the two nodes, from edge to edge of their bounds.
        /// </summary>
        public DiagramLink(DiagramNode origin, DiagramNode destination) : this() {
            Origin = origin;
            Destination = destination;
            PointF from = Center(origin.Bounds), to = Center(destination.Bounds);
            ControlPoints.Add(EdgePoint(origin.Bounds, from, to));
            ControlPoints.Add(EdgePoint(destination.Bounds, to, from));
        }

        public DiagramNode Origin { get; set; }
        public DiagramNode Destination { get; set; }
        public List<PointF> ControlPoints { get; private set; }
        public Shape HeadShape { get; set; }
        public Shape BaseShape { get; set; }
        public float HeadShapeSize { get; set; }
        public float BaseShapeSize { get; set; }

        public override RectangleF GetBounds() {
            if (ControlPoints.Count == 0) {
                return RectangleF.Empty;
            }
            float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
            foreach (PointF p in ControlPoints) {
                left = Math.Min(left, p.X); top = Math.Min(top, p.Y);
                right = Math.Max(right, p.X); bottom = Math.Max(bottom, p.Y);
            }
            RectangleF bounds = RectangleF.FromLTRB(left, top, right, bottom);
            float size = Math.Max(HeadShape != null ? HeadShapeSize : 0, BaseShape != null ? BaseShapeSize : 0);
            bounds.Inflate(size / 2, size / 2);
            return bounds;
        }

        internal override void Draw(Graphics g) {
            if (ControlPoints.Count < 2) {
                return;
            }
            PointF[] points = ControlPoints.ToArray();
            int n = points.Length;
            using (System.Drawing.Pen pen = CreatePen())
            using (SolidBrush headFill = new SolidBrush(pen.Color)) {
                g.DrawLines(pen, points);
                DrawHead(g, HeadShape, HeadShapeSize, points[n - 2], points[n - 1], headFill, pen);
                DrawHead(g, BaseShape, BaseShapeSize, points[1], points[0], headFill, pen);
            }
            int middle = (n - 1) / 2;
            PointF a = points[middle], b = points[middle + 1];
            DrawText(g, new RectangleF((a.X + b.X) / 2 - 100, (a.Y + b.Y) / 2 - 50, 200, 100));
        }

        private static void DrawHead(Graphics g, Shape shape, float size, PointF from, PointF tip, System.Drawing.Brush fill, System.Drawing.Pen pen) {
            if (shape == null || size <= 0 || (from.X == tip.X && from.Y == tip.Y)) {
                return;
            }
            // The shape points up (-y); turn it to the direction of the segment.
            float angle = (float)(Math.Atan2(tip.Y - from.Y, tip.X - from.X) * 180 / Math.PI) + 90;
            using (Matrix m = new Matrix()) {
                m.Translate(tip.X, tip.Y);
                m.Rotate(angle);
                m.Scale(size / 100f, size / 100f);
                m.Translate(-50, 0);
                shape.Draw(g, m, fill, pen);
            }
        }

        private static PointF Center(RectangleF r) {
            return new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
        }

        /// <summary>
        /// Where the line from the centre of r towards the point leaves r.
        /// </summary>
        private static PointF EdgePoint(RectangleF r, PointF center, PointF toward) {
            float dx = toward.X - center.X, dy = toward.Y - center.Y;
            if (dx == 0 && dy == 0) {
                return center;
            }
            float tx = dx != 0 ? (r.Width / 2) / Math.Abs(dx) : float.MaxValue;
            float ty = dy != 0 ? (r.Height / 2) / Math.Abs(dy) : float.MaxValue;
            float t = Math.Min(1, Math.Min(tx, ty));
            return new PointF(center.X + dx * t, center.Y + dy * t);
        }
    }

    /// <summary>
    /// Ties attached nodes to a main item.
    /// </summary>
    public class Group {
        private readonly List<DiagramNode> _attachedNodes = new List<DiagramNode>();

        internal Group(DiagramItem mainItem) {
            MainItem = mainItem;
            mainItem.SubordinateGroup = this;
        }

        public DiagramItem MainItem { get; private set; }

        public IList<DiagramNode> AttachedNodes {
            get { return _attachedNodes.AsReadOnly(); }
        }

        public void AttachNode(DiagramNode node) {
            if (!_attachedNodes.Contains(node)) {
                _attachedNodes.Add(node);
            }
        }
    }
}
