// Stand-in for the MindFusion diagram component (old FlowChart API): arguments of the FlowChart.DrawBox custom-draw event.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;

    public delegate void BoxCustomDraw(object sender, BoxDrawArgs e);

    public class BoxDrawArgs : EventArgs {
        public BoxDrawArgs(Graphics graphics, Box box) {
            Graphics = graphics;
            Box = box;
        }

        /// <summary>Draws in document units.</summary>
        public Graphics Graphics { get; private set; }

        public Box Box { get; private set; }
    }
}
