// Stand-in for the MindFusion diagram component (old FlowChart API): the selected items of a chart.
namespace MindFusion.Diagramming.WinForms {
    using System.Linq;

    public class Selection {
        private readonly FlowChart _chart;
        private readonly ChartObjectCollection _objects = new ChartObjectCollection();

        internal Selection(FlowChart chart) {
            _chart = chart;
            AllowMultiSel = true;
        }

        /// <summary>When false, a mouse click selects one item only. Items added in code are always kept.</summary>
        public bool AllowMultiSel { get; set; }

        public ChartObjectCollection Objects {
            get { return _objects; }
        }

        public Box[] Boxes {
            get { return _objects.OfType<Box>().ToArray(); }
        }

        public Table[] Tables {
            get { return _objects.OfType<Table>().ToArray(); }
        }

        public Arrow[] Arrows {
            get { return _objects.OfType<Arrow>().ToArray(); }
        }

        public void Clear() {
            _objects.Clear();
            _chart.Invalidate();
        }

        public void AddObject(ChartObject item) {
            if (!_objects.Contains(item)) {
                _objects.Add(item);
                _chart.Invalidate();
            }
        }

        internal void RemoveObject(ChartObject item) {
            if (_objects.Remove(item)) {
                _chart.Invalidate();
            }
        }
    }
}
