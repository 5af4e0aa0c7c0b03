// Stand-in for the MindFusion diagram component (old FlowChart API): a table node, drawn as a framed rectangle (callers only copy tables; they are not saved to XML).
namespace MindFusion.Diagramming.WinForms {
    using System.Drawing;

    public class Table : Node {
        /// <summary>Copies the bounds, look and tag of a table. The copy is on no chart.</summary>
        public Table(Table source) {
            CopyProperties(source);
        }

        public Color FillColor { get; set; }
        public Color FrameColor { get; set; }

        internal override void Draw(Graphics g) {
            RectangleF r = BoundingRect;
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            ApplyRotation(g);
            using (System.Drawing.SolidBrush fill = new System.Drawing.SolidBrush(FillColor))
            using (System.Drawing.Pen pen = new System.Drawing.Pen(FrameColor, 0)) {
                g.FillRectangle(fill, r);
                g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
            }
            g.Restore(state);
        }

        internal override void DrawSelection(Graphics g, float handleSize) {
            DrawHandles(g, handleSize, HandlesStyle.SquareHandles);
        }
    }
}
