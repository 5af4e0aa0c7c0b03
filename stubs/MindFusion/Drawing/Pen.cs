// Stand-in for the MindFusion diagram component (old FlowChart API): the pen that frames diagram items.
namespace MindFusion.Drawing {
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class Pen {
        public Pen(Color color) : this(color, 0) {
        }

        /// <summary>A width of 0 draws the thinnest line the device can show.</summary>
        public Pen(Color color, float width) {
            Color = color;
            Width = width;
            DashStyle = DashStyle.Solid;
        }

        public Color Color { get; set; }

        public float Width { get; set; }

        public DashStyle DashStyle { get; set; }

        /// <summary>Creates the GDI+ pen for this pen. The caller disposes it.</summary>
        public System.Drawing.Pen CreateGdiPen() {
            System.Drawing.Pen pen = new System.Drawing.Pen(Color, Width);
            pen.DashStyle = DashStyle;
            return pen;
        }
    }
}
