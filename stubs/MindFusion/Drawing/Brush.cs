// Stand-in for the MindFusion diagram component (old FlowChart API): base of the brushes that fill diagram items.
namespace MindFusion.Drawing {
    using System.Drawing;

    public abstract class Brush {
        /// <summary>Creates a GDI+ brush that paints this brush over the given bounds. The caller disposes it.</summary>
        public abstract System.Drawing.Brush CreateGdiBrush(RectangleF bounds);
    }
}
