// Stand-in for the MindFusion diagram component (new Diagram API): HTML image map of a diagram's hyperlinks.
using System;
using System.Drawing;
using System.Globalization;
using System.Text;

namespace MindFusion.Diagramming {
    /// <summary>
    /// Builds an image map for the image made by Diagram.CreateImage: one area for each visible
    /// node with a hyperlink (its bounds) and one for each segment of a linked diagram link.
    /// Topmost items come first, as the first matching area wins in a browser.
    /// </summary>
    public class HtmlBuilder {
        private const float LinkAreaHalfWidth = 3;
        private readonly Diagram _diagram;

        public HtmlBuilder(Diagram diagram) {
            _diagram = diagram;
            HyperLinkTarget = "_self";
        }

        public string HyperLinkTarget { get; set; }

        public string CreateImageMap(string mapName) {
            StringBuilder html = new StringBuilder();
            html.Append("<MAP NAME=\"").Append(Encode(mapName)).Append("\">").AppendLine();
            PointF origin = _diagram.Bounds.Location;
            for (int i = _diagram.Items.Count - 1; i >= 0; i--) {
                DiagramItem item = _diagram.Items[i];
                if (!item.Visible || string.IsNullOrEmpty(item.HyperLink)) {
                    continue;
                }
                if (item is DiagramNode) {
                    RectangleF b = ((DiagramNode)item).Bounds;
                    AppendArea(html, item, "RECT", origin, new PointF(b.Left, b.Top), new PointF(b.Right, b.Bottom));
                }
                DiagramLink link = item as DiagramLink;
                for (int k = 0; link != null && k + 1 < link.ControlPoints.Count; k++) {
                    PointF a = link.ControlPoints[k], b = link.ControlPoints[k + 1];
                    float length = (float)Math.Sqrt((b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y));
                    if (length > 0) {
                        float nx = -(b.Y - a.Y) / length * LinkAreaHalfWidth, ny = (b.X - a.X) / length * LinkAreaHalfWidth;
                        AppendArea(html, item, "POLY", origin, new PointF(a.X + nx, a.Y + ny), new PointF(b.X + nx, b.Y + ny),
                            new PointF(b.X - nx, b.Y - ny), new PointF(a.X - nx, a.Y - ny));
                    }
                }
            }
            html.Append("</MAP>");
            return html.ToString();
        }

        private void AppendArea(StringBuilder html, DiagramItem item, string shape, PointF origin, params PointF[] points) {
            string[] coords = new string[points.Length * 2];
            for (int i = 0; i < points.Length; i++) {
                coords[2 * i] = ((int)Math.Round(points[i].X - origin.X)).ToString(CultureInfo.InvariantCulture);
                coords[2 * i + 1] = ((int)Math.Round(points[i].Y - origin.Y)).ToString(CultureInfo.InvariantCulture);
            }
            html.Append("<AREA SHAPE=\"").Append(shape).Append("\" COORDS=\"").Append(string.Join(",", coords))
                .Append("\" HREF=\"").Append(Encode(item.HyperLink)).Append("\" TARGET=\"").Append(Encode(HyperLinkTarget)).Append('"');
            if (!string.IsNullOrEmpty(item.ToolTip)) {
                html.Append(" TITLE=\"").Append(Encode(item.ToolTip)).Append('"');
            }
            html.Append('>').AppendLine();
        }

        private static string Encode(string text) {
            return (text ?? string.Empty).Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;");
        }
    }
}
