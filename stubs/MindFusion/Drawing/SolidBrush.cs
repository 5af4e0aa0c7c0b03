// Stand-in for the MindFusion diagram component (old FlowChart API): a brush of one colour.
namespace MindFusion.Drawing {
    using System.Drawing;

    public class SolidBrush : Brush {
        public SolidBrush(Color color) {
            Color = color;
        }

        public Color Color { get; set; }

        public override System.Drawing.Brush CreateGdiBrush(RectangleF bounds) {
            return new System.Drawing.SolidBrush(Color);
        }
    }
}
