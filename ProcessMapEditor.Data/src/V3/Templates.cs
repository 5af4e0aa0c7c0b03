/*
 * Builds the default process map item template: a 100 by 100 square outlined in gray dashed lines,
 * named in Swedish and English, with no shadow, a transparent solid brush and z-layer 9999.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MindFusion.Diagramming;
using MindFusion.Drawing;

namespace ProcessMapEditor.Data.V3
{
    public static class Templates
    {
        /// <summary>
        /// A new template is built on every read, so callers can change the result without
        /// affecting later reads.
        /// </summary>
        public static ProcessMapItemTemplate DefaultTemplate
        {
            get
            {

                ProcessMapItemTemplate defaultTemplate = new ProcessMapItemTemplate();

                // The four lines run through corners (0,0), (0,100), (100,100) and (100,0) and
                // back, each 0.2 wide.
                ElementTemplate[] elements = new ElementTemplate[] {
                    new LineTemplate(0, 0, 0, 100, Color.Gray, DashStyle.Dash, 0.2f),
                    new LineTemplate(0, 100, 100, 100, Color.Gray, DashStyle.Dash, 0.2f),
                    new LineTemplate(100, 100, 100, 0, Color.Gray, DashStyle.Dash, 0.2f),
                    new LineTemplate(100, 0, 0, 0, Color.Gray, DashStyle.Dash, 0.2f)
                };
                defaultTemplate.ShapePlaceholder.Shape = new Shape(elements, FillMode.Alternate);
                defaultTemplate.NameDictionary.Add("sv", "Standardmall");
                defaultTemplate.NameDictionary.Add("en", "Default template");


                defaultTemplate.Shadow = false;
                defaultTemplate.Brush = new MindFusion.Drawing.SolidBrush(Color.Transparent);
                defaultTemplate.ZLayer = 9999;

                return defaultTemplate;
            }
        }
    }
}
