// Stand-in for the MindFusion diagram component (old FlowChart API): a link between two nodes, drawn through its control points with a head at each end.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;

    public class Arrow : ChartObject {
        private readonly PointCollection _points = new PointCollection();
        private Node _origin, _destination;
        private int _orgnAnchor = -1, _destAnchor = -1;
        private ArrowStyle _style;

        /// <summary>Makes an arrow with the chart's defaults; FlowChart.CreateArrow and the XML reader connect it.</summary>
        internal Arrow(FlowChart flowChart) {
            ArrowHead = ArrowHead.Arrow;
            ArrowHeadSize = flowChart.ArrowHeadSize;
            ArrowBaseSize = flowChart.ArrowBaseSize;
            PenColor = flowChart.ArrowColor;
            FillColor = flowChart.ArrowFillColor;
            HeadPen = new MindFusion.Drawing.Pen(flowChart.ArrowColor);
            Font = Box.DefaultFont;
            TextColor = Color.Black;
        }

        /// <summary>Copies the look, text, tag and control points of an arrow and connects the copy to the given nodes.</summary>
        public Arrow(Arrow source, Node origin, Node destination) {
            CopyProperties(source);
            HeadPen = new MindFusion.Drawing.Pen(source.HeadPen.Color, source.HeadPen.Width) { DashStyle = source.HeadPen.DashStyle };
            _points.Clear();
            _points.AddRange(source._points);
            Connect(origin, source._orgnAnchor, destination, source._destAnchor);
        }

        public Node Origin {
            get { return _origin; }
        }

        public Node Destination {
            get { return _destination; }
        }

        /// <summary>The index of the origin's anchor point the arrow starts at, or -1 for the node's border.</summary>
        public int OrgnAnchor {
            get { return _orgnAnchor; }
            set {
                _orgnAnchor = value;
                UpdateEnds();
            }
        }

        public int DestAnchor {
            get { return _destAnchor; }
            set {
                _destAnchor = value;
                UpdateEnds();
            }
        }

        /// <summary>The first point is at the origin, the last at the destination. Call UpdateFromPoints after changing them.</summary>
        public PointCollection ControlPoints {
            get { return _points; }
        }

        /// <summary>Setting it lays the control points out anew between the two ends.</summary>
        public ArrowStyle Style {
            get { return _style; }
            set {
                _style = value;
                Reshape();
            }
        }

        /// <summary>Stored only: arrows are not routed around obstacles.</summary>
        public bool AutoRoute { get; set; }
        public ArrowHead ArrowHead { get; set; }
        public ArrowHead ArrowBase { get; set; }
        public float ArrowHeadSize { get; set; }
        public float ArrowBaseSize { get; set; }
        public float PenWidth { get; set; }
        public Color PenColor { get; set; }

        /// <summary>Fills the closed heads.</summary>
        public Color FillColor { get; set; }

        /// <summary>Outlines the heads.</summary>
        public MindFusion.Drawing.Pen HeadPen { get; set; }

        public ArrowTextStyle TextStyle { get; set; }

        /// <summary>Takes the control points as they are now, moving only the two ends onto their nodes.</summary>
        public void UpdateFromPoints() {
            UpdateEnds();
            Invalidate();
        }

        internal void Connect(Node origin, int orgnAnchor, Node destination, int destAnchor) {
            _origin = origin;
            _destination = destination;
            _orgnAnchor = orgnAnchor;
            _destAnchor = destAnchor;
            UpdateEnds();
        }

        /// <summary>
        /// Puts the first and last points on the nodes. A straight or cascading arrow aims at the other node's
        /// centre; one with inner points aims at its neighbouring point.
        /// </summary>
        internal void UpdateEnds() {
            if (_points.Count < 2) {
                _points.Clear();
                _points.Add(_origin != null ? _origin.Center : PointF.Empty);
                _points.Add(_destination != null ? _destination.Center : _points[0]);
            }
            int last = _points.Count - 1;
            bool straight = last == 1 || _style == ArrowStyle.Cascading;
            if (_origin != null) {
                PointF toward = straight ? (_destination != null ? _destination.Center : _points[last]) : _points[1];
                _points[0] = _origin.EndPoint(_orgnAnchor, toward);
            }
            if (_destination != null) {
                PointF toward = straight ? (_origin != null ? _origin.Center : _points[0]) : _points[last - 1];
                _points[last] = _destination.EndPoint(_destAnchor, toward);
            }
            if (_style == ArrowStyle.Cascading && _points.Count == 4) {
                float middle = (_points[0].X + _points[3].X) / 2;
                _points[1] = new PointF(middle, _points[0].Y);
                _points[2] = new PointF(middle, _points[3].Y);
            }
            Invalidate();
        }

        private void Reshape() {
            if (_points.Count < 2) {
                return;
            }
            PointF a = _points[0], b = _points[_points.Count - 1];
            _points.Clear();
            _points.Add(a);
            if (_style == ArrowStyle.Bezier) {
                _points.Add(new PointF(a.X + (b.X - a.X) / 3, a.Y + (b.Y - a.Y) / 3));
                _points.Add(new PointF(a.X + (b.X - a.X) * 2 / 3, a.Y + (b.Y - a.Y) * 2 / 3));
            } else if (_style == ArrowStyle.Cascading) {
                _points.Add(a);
                _points.Add(b);
            }
            _points.Add(b);
            UpdateEnds();
        }

        internal override void Draw(Graphics g) {
            if (_points.Count < 2) {
                return;
            }
            PointF[] pts = _points.ToArray();
            int n = pts.Length;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(PenColor, PenWidth)) {
                if (_style == ArrowStyle.Bezier && (n - 1) % 3 == 0) {
                    g.DrawBeziers(pen, pts);
                } else {
                    g.DrawLines(pen, pts);
                }
            }
            DrawHead(g, ArrowHead, pts[n - 1], pts[n - 2], ArrowHeadSize);
            DrawHead(g, ArrowBase, pts[0], pts[1], ArrowBaseSize);
            if (Text.Length > 0 && TextColor.A > 0) {
                DrawText(g, pts);
            }
        }

        private void DrawHead(Graphics g, ArrowHead head, PointF tip, PointF from, float size) {
            if (head == ArrowHead.None || size <= 0) {
                return;
            }
            using (GraphicsPath path = new GraphicsPath())
            using (Matrix m = new Matrix()) {
                bool filled = HeadShape(path, head);
                m.Translate(tip.X, tip.Y);
                m.Rotate((float)(Math.Atan2(tip.Y - from.Y, tip.X - from.X) * 180 / Math.PI));
                m.Scale(size, size);
                path.Transform(m);
                if (filled) {
                    using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(FillColor)) {
                        g.FillPath(brush, path);
                    }
                }
                using (System.Drawing.Pen pen = HeadPen.CreateGdiPen()) {
                    g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// The heads of size 1 as polygons (x, y pairs) with the tip at the origin, the arrow coming from the
        /// negative x side. The heads in OpenHeads are stroked open; the others are closed and filled.
        /// </summary>
        private static readonly Dictionary<ArrowHead, float[][]> Heads = new Dictionary<ArrowHead, float[][]> {
            { ArrowHead.Arrow, new[] { new[] { -1, -0.5f, 0, 0, -1, 0.5f } } },
            { ArrowHead.Triangle, new[] { new[] { 0, 0, -1, -0.5f, -1, 0.5f } } },
            { ArrowHead.Pointer, new[] { new[] { 0, 0, -1, -0.5f, -0.7f, 0, -1, 0.5f } } },
            { ArrowHead.DoubleArrow, new[] { new[] { 0, 0, -0.5f, -0.4f, -0.5f, 0.4f }, new[] { -0.5f, 0, -1, -0.4f, -1, 0.4f } } },
            { ArrowHead.BowArrow, new[] { new[] { 0, 0, -1, -0.6f, -0.4f, 0, -1, 0.6f } } },
            { ArrowHead.Quill, new[] { new[] { 0, 0, -0.4f, -0.5f, -1, -0.5f, -0.6f, 0, -1, 0.5f, -0.4f, 0.5f } } },
            { ArrowHead.Circle, new float[0][] },
            { ArrowHead.Rhombus, new[] { new[] { 0, 0, -0.5f, -0.4f, -1, 0, -0.5f, 0.4f } } },
            { ArrowHead.Tetragon, new[] { new[] { 0, -0.5f, -1, -0.5f, -1, 0.5f, 0, 0.5f } } },
            { ArrowHead.Pentagon, new[] { new[] { 0, 0, -0.4f, -0.5f, -1, -0.5f, -1, 0.5f, -0.4f, 0.5f } } },
            { ArrowHead.Reversed, new[] { new[] { 0, -0.5f, -1, 0, 0, 0.5f } } },
            { ArrowHead.ReversedTriangle, new[] { new[] { -1, 0, 0, -0.5f, 0, 0.5f } } },
            { ArrowHead.ReversedWithCircle, new[] { new[] { 0, -0.5f, -1, 0, 0, 0.5f } } },
            { ArrowHead.ReversedWithLine, new[] { new[] { 0, -0.5f, -1, 0, 0, 0.5f }, new[] { -1.2f, -0.5f, -1.2f, 0.5f } } },
            { ArrowHead.Slash, new[] { new[] { -0.2f, 0.5f, -0.8f, -0.5f } } },
            { ArrowHead.BackSlash, new[] { new[] { -0.2f, -0.5f, -0.8f, 0.5f } } }
        };

        private static readonly ArrowHead[] OpenHeads = {
            ArrowHead.Arrow, ArrowHead.Reversed, ArrowHead.ReversedWithCircle, ArrowHead.ReversedWithLine, ArrowHead.Slash, ArrowHead.BackSlash
        };

        /// <summary>Adds a head of size 1 to the path and returns whether it is filled.</summary>
        private static bool HeadShape(GraphicsPath path, ArrowHead head) {
            bool closed = !OpenHeads.Contains(head);
            foreach (float[] xy in Heads[head]) {
                PointF[] pts = new PointF[xy.Length / 2];
                for (int i = 0; i < pts.Length; i++) {
                    pts[i] = new PointF(xy[2 * i], xy[2 * i + 1]);
                }
                path.StartFigure();
                path.AddLines(pts);
                if (closed) {
                    path.CloseFigure();
                }
            }
            if (head == ArrowHead.Circle) {
                path.AddEllipse(-1, -0.5f, 1, 1);
            } else if (head == ArrowHead.ReversedWithCircle) {
                path.AddEllipse(-1.6f, -0.3f, 0.6f, 0.6f);
            }
            return closed;
        }

        /// <summary>Centre and Rotated use the middle segment, OverLongestSegment the longest; both of the latter turn the text along it.</summary>
        private void DrawText(Graphics g, PointF[] pts) {
            int segment = (pts.Length - 2) / 2;
            if (TextStyle == ArrowTextStyle.OverLongestSegment) {
                for (int i = 0; i < pts.Length - 1; i++) {
                    if (Length(pts[i], pts[i + 1]) > Length(pts[segment], pts[segment + 1])) {
                        segment = i;
                    }
                }
            }
            PointF a = pts[segment], b = pts[segment + 1];
            float angle = 0;
            if (TextStyle != ArrowTextStyle.Center) {
                angle = (float)(Math.Atan2(b.Y - a.Y, b.X - a.X) * 180 / Math.PI);
                if (angle > 90 || angle < -90) {
                    angle += 180;
                }
            }
            GraphicsState state = g.Save();
            g.TranslateTransform((a.X + b.X) / 2, (a.Y + b.Y) / 2);
            g.RotateTransform(angle);
            using (StringFormat format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Far }) {
                DrawText(g, Text, Font, TextColor, new RectangleF(-500, -500, 1000, 500), format);
            }
            g.Restore(state);
        }

        private static double Length(PointF a, PointF b) {
            return Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
        }

        internal override bool HitTest(PointF point, float tolerance) {
            for (int i = 0; i < _points.Count - 1; i++) {
                PointF a = _points[i], b = _points[i + 1];
                double len = Length(a, b);
                double t = len == 0 ? 0 : ((point.X - a.X) * (b.X - a.X) + (point.Y - a.Y) * (b.Y - a.Y)) / (len * len);
                t = Math.Max(0, Math.Min(1, t));
                if (Length(point, new PointF((float)(a.X + t * (b.X - a.X)), (float)(a.Y + t * (b.Y - a.Y)))) <= tolerance) {
                    return true;
                }
            }
            return false;
        }

        internal override RectangleF GetBounds() {
            RectangleF bounds = BoundsOf(_points);
            float head = Math.Max(ArrowHeadSize, ArrowBaseSize) / 2;
            bounds.Inflate(head, head);
            return bounds;
        }

        internal override void DrawSelection(Graphics g, float handleSize) {
            HandlesStyle style = chart.ArrowHandlesStyle;
            if (style == HandlesStyle.Invisible || style == HandlesStyle.InvisibleMove) {
                return;
            }
            using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.Black, 0)) {
                foreach (PointF p in _points) {
                    g.FillRectangle(Brushes.White, p.X - handleSize / 2, p.Y - handleSize / 2, handleSize, handleSize);
                    g.DrawRectangle(pen, p.X - handleSize / 2, p.Y - handleSize / 2, handleSize, handleSize);
                }
            }
        }
    }
}
