// Stand-in for the MindFusion diagram component (old FlowChart API): the points of a node where arrows attach.
namespace MindFusion.Diagramming.WinForms {
    using System.Collections.Generic;

    public class AnchorPattern {
        private readonly List<AnchorPoint> _points = new List<AnchorPoint>();

        public List<AnchorPoint> Points {
            get { return _points; }
        }
    }
}
