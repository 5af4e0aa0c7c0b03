// Stand-in for the MindFusion diagram component (old FlowChart API): the points of a node where arrows attach, in percent of its bounds.
namespace MindFusion.Diagramming.WinForms {
    using System.Collections.Generic;

    public class AnchorPattern {
        private readonly List<AnchorPoint> _points = new List<AnchorPoint>();

        public List<AnchorPoint> Points {
            get { return _points; }
        }
    }

    public class AnchorPoint {
        /// <summary>x and y run from 0 (left, top) to 100 (right, bottom) of the node.</summary>
        public AnchorPoint(short x, short y) {
            X = x;
            Y = y;
            AllowIncoming = true;
            AllowOutgoing = true;
        }

        public short X { get; set; }
        public short Y { get; set; }
        public MarkStyle MarkStyle { get; set; }
        public bool AllowIncoming { get; set; }
        public bool AllowOutgoing { get; set; }
    }
}
