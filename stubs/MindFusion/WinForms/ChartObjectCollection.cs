// Stand-in for the MindFusion diagram component (old FlowChart API): a list of chart items.
namespace MindFusion.Diagramming.WinForms {
    using System.Collections.Generic;

    public class ChartObjectCollection : List<ChartObject> {
        public ChartObjectCollection() {
        }

        public ChartObjectCollection(IEnumerable<ChartObject> items) : base(items) {
        }
    }
}
