// Stand-in for the MindFusion diagram component (old FlowChart API): an item with bounds that arrows connect and groups attach.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;

    public abstract class Node : ChartObject {
        private RectangleF _bounds;
        private float _rotationAngle;

        /// <summary>Setting it moves the items attached to the node's group and the ends of its arrows along.</summary>
        public RectangleF BoundingRect {
            get { return _bounds; }
            set {
                _bounds = value;
                if (SubordinateGroup != null) {
                    SubordinateGroup.UpdateAttached();
                }
                if (chart != null) {
                    chart.UpdateArrows(this);
                }
                Invalidate();
            }
        }

        /// <summary>Degrees clockwise around the centre.</summary>
        public float RotationAngle {
            get { return _rotationAngle; }
            set {
                _rotationAngle = value;
                if (chart != null) {
                    chart.UpdateArrows(this);
                }
                Invalidate();
            }
        }

        public bool Obstacle { get; set; }

        /// <summary>A locked node is not moved with the mouse.</summary>
        public bool Locked { get; set; }
        public AnchorPattern AnchorPattern { get; set; }

        /// <summary>The group whose main object this node is.</summary>
        public Group SubordinateGroup { get; internal set; }

        /// <summary>The group this node is attached to.</summary>
        public Group MasterGroup { get; internal set; }

        public void Resize(float width, float height) {
            BoundingRect = new RectangleF(_bounds.X, _bounds.Y, width, height);
        }

        public void Detach() {
            if (MasterGroup != null) {
                MasterGroup.Detach(this);
            }
        }

        /// <summary>
        /// Attaches this node to the master's group (made if needed), spanning left..right and top..bottom
        /// in percent of the master's bounds.
        /// </summary>
        public void AttachTo(Node master, int left, int top, int right, int bottom) {
            Group group = master.SubordinateGroup;
            if (group == null) {
                FlowChart owner = master.chart ?? chart;
                group = owner != null ? owner.CreateGroup(master) : new Group(master);
            }
            group.AttachProportional(this, left, top, right, bottom);
        }

        internal PointF Center {
            get { return new PointF(_bounds.X + _bounds.Width / 2, _bounds.Y + _bounds.Height / 2); }
        }

        /// <summary>Turns a point by the node's rotation (or back, with a negative sign) around its centre.</summary>
        internal PointF Rotate(PointF point, float sign) {
            if (_rotationAngle == 0) {
                return point;
            }
            using (Matrix m = new Matrix()) {
                m.RotateAt(sign * _rotationAngle, Center);
                PointF[] pts = { point };
                m.TransformPoints(pts);
                return pts[0];
            }
        }

        internal void ApplyRotation(Graphics g) {
            if (_rotationAngle != 0) {
                PointF c = Center;
                g.TranslateTransform(c.X, c.Y);
                g.RotateTransform(_rotationAngle);
                g.TranslateTransform(-c.X, -c.Y);
            }
        }

        internal PointF AnchorPosition(int index) {
            AnchorPoint a = AnchorPattern.Points[index];
            return Rotate(new PointF(_bounds.X + a.X * _bounds.Width / 100, _bounds.Y + a.Y * _bounds.Height / 100), 1);
        }

        /// <summary>
        /// Where an arrow end meets the node: its anchor point when the index is valid, else the border of the
        /// bounds on the line from the centre towards the given point.
        /// </summary>
        internal PointF EndPoint(int anchor, PointF toward) {
            if (AnchorPattern != null && anchor >= 0 && anchor < AnchorPattern.Points.Count) {
                return AnchorPosition(anchor);
            }
            PointF c = Center;
            float dx = toward.X - c.X, dy = toward.Y - c.Y;
            float sx = dx == 0 ? float.MaxValue : _bounds.Width / 2 / Math.Abs(dx);
            float sy = dy == 0 ? float.MaxValue : _bounds.Height / 2 / Math.Abs(dy);
            float s = Math.Min(sx, sy);
            if (s >= 1) {
                return c;
            }
            return new PointF(c.X + dx * s, c.Y + dy * s);
        }

        /// <summary>The nearest anchor point that allows the direction, or -1.</summary>
        internal int NearestAnchor(PointF point, bool outgoing) {
            int best = -1;
            double bestDistance = double.MaxValue;
            for (int i = 0; AnchorPattern != null && i < AnchorPattern.Points.Count; i++) {
                AnchorPoint a = AnchorPattern.Points[i];
                if (outgoing ? !a.AllowOutgoing : !a.AllowIncoming) {
                    continue;
                }
                PointF p = AnchorPosition(i);
                double d = Math.Pow(p.X - point.X, 2) + Math.Pow(p.Y - point.Y, 2);
                if (d < bestDistance) {
                    bestDistance = d;
                    best = i;
                }
            }
            return best;
        }

        internal override bool HitTest(PointF point, float tolerance) {
            RectangleF r = _bounds;
            r.Inflate(tolerance, tolerance);
            return r.Contains(Rotate(point, -1));
        }

        /// <summary>The corners of the bounds, turned with the node, clockwise from the top left.</summary>
        internal PointF[] Corners() {
            PointF[] corners = {
                _bounds.Location, new PointF(_bounds.Right, _bounds.Top), new PointF(_bounds.Right, _bounds.Bottom), new PointF(_bounds.Left, _bounds.Bottom)
            };
            return corners.Select(p => Rotate(p, 1)).ToArray();
        }

        internal override RectangleF GetBounds() {
            return BoundsOf(Corners());
        }

        internal void DrawAnchors(Graphics g, float size) {
            for (int i = 0; AnchorPattern != null && i < AnchorPattern.Points.Count; i++) {
                if (AnchorPattern.Points[i].MarkStyle == MarkStyle.Rectangle) {
                    PointF p = AnchorPosition(i);
                    g.DrawRectangle(Pens.Blue, p.X - size / 2, p.Y - size / 2, size, size);
                }
            }
        }

        /// <summary>A frame with eight square handles, a dashed frame or nothing, after the handles style.</summary>
        internal void DrawHandles(Graphics g, float size, HandlesStyle style) {
            if (style == HandlesStyle.Invisible || style == HandlesStyle.InvisibleMove) {
                return;
            }
            GraphicsState state = g.Save();
            ApplyRotation(g);
            RectangleF r = _bounds;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.Black, 0)) {
                if (style == HandlesStyle.DashFrame) {
                    pen.DashStyle = DashStyle.Dash;
                }
                g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                if (style != HandlesStyle.DashFrame) {
                    for (int i = 0; i < 9; i++) {
                        if (i != 4) {
                            float x = r.X + (i % 3) * r.Width / 2, y = r.Y + (i / 3) * r.Height / 2;
                            g.FillRectangle(Brushes.White, x - size / 2, y - size / 2, size, size);
                            g.DrawRectangle(pen, x - size / 2, y - size / 2, size, size);
                        }
                    }
                }
            }
            g.Restore(state);
        }
    }
}
