// Stand-in for the MindFusion diagram component (old FlowChart API): arrow routing settings (stored only; arrows are not routed).
namespace MindFusion.Diagramming.WinForms {
    public class RoutingOptions {
        public float GridSize { get; set; }

        public float NodeVicinitySize { get; set; }
    }
}
