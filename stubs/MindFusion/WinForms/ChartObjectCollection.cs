// Stand-in for the MindFusion diagram component (old FlowChart API): the lists of chart items and of arrow control points.
namespace MindFusion.Diagramming.WinForms {
    using System.Collections.Generic;
    using System.Drawing;

    public class ChartObjectCollection : List<ChartObject> {
        public ChartObjectCollection() {
        }

        public ChartObjectCollection(IEnumerable<ChartObject> items) : base(items) {
        }
    }

    public class PointCollection : List<PointF> {
        public PointF GetAt(int index) {
            return this[index];
        }
    }
}
