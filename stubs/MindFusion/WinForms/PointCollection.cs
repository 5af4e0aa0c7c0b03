// Stand-in for the MindFusion diagram component (old FlowChart API): the control points of an arrow.
namespace MindFusion.Diagramming.WinForms {
    using System.Collections.Generic;
    using System.Drawing;

    public class PointCollection : List<PointF> {
        public PointF GetAt(int index) {
            return this[index];
        }
    }
}
