// Stand-in for the MindFusion diagram component (old FlowChart API): an HTML image map of the boxes that have hyperlinks.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Text;

    public class HtmlBuilder {
        private readonly FlowChart _chart;

        public HtmlBuilder(FlowChart chart) {
            _chart = chart;
        }

        /// <summary>
        /// A MAP element with an AREA for each visible box that has a HyperLink, the topmost box first. The
        /// coordinates are pixels of FlowChart.CreateImage; a rotated box gets a polygon.
        /// </summary>
        public string CreateImageMap(string mapName) {
            RectangleF doc = _chart.GetDocRect();
            float ppu = _chart.PixelsPerUnit;
            StringBuilder html = new StringBuilder();
            html.Append("<MAP NAME=\"").Append(Encode(mapName)).Append("\">\n");
            foreach (Box box in _chart.ZOrder.OfType<Box>().Reverse()) {
                if (!box.Visible || string.IsNullOrEmpty(box.HyperLink)) {
                    continue;
                }
                PointF[] corners = box.Corners();
                if (box.RotationAngle == 0) {
                    corners = new[] { corners[0], corners[2] };
                }
                string coords = string.Join(",", corners.Select(p =>
                    ((int)Math.Round((p.X - doc.X) * ppu)).ToString(CultureInfo.InvariantCulture) + "," +
                    ((int)Math.Round((p.Y - doc.Y) * ppu)).ToString(CultureInfo.InvariantCulture)));
                html.Append("<AREA SHAPE=\"").Append(corners.Length == 2 ? "RECT" : "POLY").Append("\" COORDS=\"").Append(coords)
                    .Append("\" HREF=\"").Append(Encode(box.HyperLink)).Append("\"");
                if (!string.IsNullOrEmpty(box.ToolTip)) {
                    html.Append(" TITLE=\"").Append(Encode(box.ToolTip)).Append("\"");
                }
                html.Append(">\n");
            }
            html.Append("</MAP>\n");
            return html.ToString();
        }

        private static string Encode(string text) {
            return text.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;").Replace(">", "&gt;");
        }
    }
}
