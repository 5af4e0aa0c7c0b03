// Stand-in for the MindFusion diagram component (old FlowChart API): nodes attached to a main node that follow it when it moves or resizes.
namespace MindFusion.Diagramming.WinForms {
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public class Group {
        /// <summary>
        /// How one node follows the main node. Proportional: Values are left, top, right, bottom in percent of
        /// the main node's bounds. SideMiddle: Values are the side (0 top, 1 right, 2 bottom, 3 left) and the
        /// offset of the node's centre from the middle of that side.
        /// </summary>
        internal class Attachment {
            public Node Node;
            public bool Proportional;
            public float[] Values;
        }

        private readonly List<Attachment> _attachments = new List<Attachment>();

        internal Group(Node mainObject) {
            MainObject = mainObject;
            mainObject.SubordinateGroup = this;
        }

        public Node MainObject { get; private set; }
        public object Tag { get; set; }

        /// <summary>When true, deleting the main node deletes the attached nodes too.</summary>
        public bool AutoDeleteItems { get; set; }

        /// <summary>Stored only: attached nodes keep their own rotation.</summary>
        public bool FollowMasterRotation { get; set; }

        /// <summary>A snapshot of the attached nodes, in the order they were attached.</summary>
        public ChartObjectCollection AttachedObjects {
            get { return new ChartObjectCollection(_attachments.Select(a => (ChartObject)a.Node)); }
        }

        internal List<Attachment> Attachments {
            get { return _attachments; }
        }

        public void AttachProportional(Node node, float left, float top, float right, float bottom) {
            Attach(node, true, new[] { left, top, right, bottom });
        }

        /// <summary>The node keeps its size and its offset from the middle of the given side.</summary>
        public void AttachToSideMiddle(Node node, int side) {
            PointF middle = SideMiddle(side), c = node.Center;
            Attach(node, false, new[] { side, c.X - middle.X, c.Y - middle.Y });
        }

        internal void Attach(Node node, bool proportional, float[] values) {
            node.Detach();
            node.MasterGroup = this;
            Attachment a = new Attachment { Node = node, Proportional = proportional, Values = values };
            _attachments.Add(a);
            Place(a);
        }

        internal void Detach(Node node) {
            _attachments.RemoveAll(a => a.Node == node);
            node.MasterGroup = null;
        }

        internal void UpdateAttached() {
            foreach (Attachment a in _attachments.ToArray()) {
                Place(a);
            }
        }

        private void Place(Attachment a) {
            RectangleF m = MainObject.BoundingRect;
            float[] v = a.Values;
            if (a.Proportional) {
                a.Node.BoundingRect = RectangleF.FromLTRB(m.X + v[0] * m.Width / 100, m.Y + v[1] * m.Height / 100,
                                                          m.X + v[2] * m.Width / 100, m.Y + v[3] * m.Height / 100);
            } else {
                RectangleF r = a.Node.BoundingRect;
                PointF middle = SideMiddle((int)v[0]);
                a.Node.BoundingRect = new RectangleF(middle.X + v[1] - r.Width / 2, middle.Y + v[2] - r.Height / 2, r.Width, r.Height);
            }
        }

        private PointF SideMiddle(int side) {
            RectangleF m = MainObject.BoundingRect;
            switch (side) {
                case 0:
                    return new PointF(m.X + m.Width / 2, m.Top);
                case 1:
                    return new PointF(m.Right, m.Y + m.Height / 2);
                case 2:
                    return new PointF(m.X + m.Width / 2, m.Bottom);
                default:
                    return new PointF(m.Left, m.Y + m.Height / 2);
            }
        }
    }
}
