// Stand-in for the MindFusion diagram component (old FlowChart API): routing and undo settings (stored only; arrows are not routed and there is no undo history).
namespace MindFusion.Diagramming.WinForms {


    public class RoutingOptions {
        public float GridSize { get; set; }

        public float NodeVicinitySize { get; set; }
    }

    public class UndoManager {
        public bool UndoEnabled { get; set; }
    }
}
