// Stand-in for the MindFusion diagram component (old FlowChart API): undo settings (stored only; there is no undo history).
namespace MindFusion.Diagramming.WinForms {
    public class UndoManager {
        public bool UndoEnabled { get; set; }
    }
}
