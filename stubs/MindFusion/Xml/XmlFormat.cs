// Stand-in for the MindFusion diagram component (old FlowChart API): the attributes the XML writer and reader share, and their text forms.
namespace MindFusion.Diagramming.Xml {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Globalization;
    using System.Linq;
    using MindFusion.Diagramming.WinForms;

    internal static class XmlFormat {
        /// <summary>An attribute: its name, how to write it from an item and how to set it on one.</summary>
        internal class Property<T> {
            public string Name;
            public Func<T, string> Get;
            public Action<T, string> Set;
        }

        private static Property<T> P<T>(string name, Func<T, string> get, Action<T, string> set) {
            return new Property<T> { Name = name, Get = get, Set = set };
        }

        internal static readonly Property<Node>[] NodeProperties = {
            P<Node>("Bounds", n => Numbers(n.BoundingRect.X, n.BoundingRect.Y, n.BoundingRect.Width, n.BoundingRect.Height),
                    (n, s) => { float[] v = ParseNumbers(s); n.BoundingRect = new RectangleF(v[0], v[1], v[2], v[3]); }),
            P<Node>("RotationAngle", n => Number(n.RotationAngle), (n, s) => n.RotationAngle = ParseNumber(s)),
            P<Node>("Obstacle", n => n.Obstacle.ToString(), (n, s) => n.Obstacle = bool.Parse(s)),
            P<Node>("Locked", n => n.Locked.ToString(), (n, s) => n.Locked = bool.Parse(s)),
            P<Node>("Visible", n => n.Visible.ToString(), (n, s) => n.Visible = bool.Parse(s))
        };

        internal static readonly Property<Box>[] BoxProperties = {
            P<Box>("Style", b => b.Style.ToString(), (b, s) => b.Style = Parse<BoxStyle>(s)),
            P<Box>("Font", b => FontText(b.Font), (b, s) => b.Font = ParseFont(s)),
            P<Box>("TextColor", b => ColorText(b.TextColor), (b, s) => b.TextColor = ParseColor(s)),
            P<Box>("TextAlignment", b => b.TextFormat.Alignment.ToString(), (b, s) => b.TextFormat.Alignment = Parse<StringAlignment>(s)),
            P<Box>("TextLineAlignment", b => b.TextFormat.LineAlignment.ToString(), (b, s) => b.TextFormat.LineAlignment = Parse<StringAlignment>(s)),
            P<Box>("FillColor", b => ColorText(b.FillColor), (b, s) => b.FillColor = ParseColor(s)),
            P<Box>("FrameColor", b => ColorText(b.FrameColor), (b, s) => b.FrameColor = ParseColor(s)),
            P<Box>("PenWidth", b => Number(b.PenWidth), (b, s) => b.PenWidth = ParseNumber(s)),
            P<Box>("PenDashStyle", b => b.PenDashStyle.ToString(), (b, s) => b.PenDashStyle = Parse<DashStyle>(s)),
            P<Box>("ShadowColor", b => ColorText(b.ShadowColor), (b, s) => b.ShadowColor = ParseColor(s)),
            P<Box>("ShadowOffsetX", b => Number(b.ShadowOffsetX), (b, s) => b.ShadowOffsetX = ParseNumber(s)),
            P<Box>("ShadowOffsetY", b => Number(b.ShadowOffsetY), (b, s) => b.ShadowOffsetY = ParseNumber(s)),
            P<Box>("Transparent", b => b.Transparent.ToString(), (b, s) => b.Transparent = bool.Parse(s)),
            P<Box>("RotateContents", b => b.RotateContents.ToString(), (b, s) => b.RotateContents = bool.Parse(s)),
            P<Box>("PolyTextLayout", b => b.PolyTextLayout.ToString(), (b, s) => b.PolyTextLayout = bool.Parse(s)),
            P<Box>("HandlesStyle", b => b.HandlesStyle.ToString(), (b, s) => b.HandlesStyle = Parse<HandlesStyle>(s)),
            P<Box>("EnabledHandles", b => ((int)b.EnabledHandles).ToString(CultureInfo.InvariantCulture), (b, s) => b.EnabledHandles = (Handles)int.Parse(s, CultureInfo.InvariantCulture)),
            P<Box>("HyperLink", b => b.HyperLink, (b, s) => b.HyperLink = s),
            P<Box>("ToolTip", b => b.ToolTip, (b, s) => b.ToolTip = s),
            P<Box>("ImageAlign", b => b.ImageAlign.ToString(), (b, s) => b.ImageAlign = Parse<ImageAlign>(s)),
            P<Box>("Expanded", b => b.Expanded.ToString(), (b, s) => b.Expanded = bool.Parse(s)),
            P<Box>("Printable", b => b.Printable.ToString(), (b, s) => b.Printable = bool.Parse(s)),
            P<Box>("ShapeOrientation", b => Number(b.ShapeOrientation), (b, s) => b.ShapeOrientation = ParseNumber(s)),
            P<Box>("Weight", b => Number(b.Weight), (b, s) => b.Weight = ParseNumber(s))
        };

        /// <summary>Style comes first: setting it lays out new control points, which the reader then replaces.</summary>
        internal static readonly Property<Arrow>[] ArrowProperties = {
            P<Arrow>("Style", a => a.Style.ToString(), (a, s) => a.Style = Parse<ArrowStyle>(s)),
            P<Arrow>("AutoRoute", a => a.AutoRoute.ToString(), (a, s) => a.AutoRoute = bool.Parse(s)),
            P<Arrow>("ArrowHead", a => a.ArrowHead.ToString(), (a, s) => a.ArrowHead = Parse<ArrowHead>(s)),
            P<Arrow>("ArrowBase", a => a.ArrowBase.ToString(), (a, s) => a.ArrowBase = Parse<ArrowHead>(s)),
            P<Arrow>("ArrowHeadSize", a => Number(a.ArrowHeadSize), (a, s) => a.ArrowHeadSize = ParseNumber(s)),
            P<Arrow>("ArrowBaseSize", a => Number(a.ArrowBaseSize), (a, s) => a.ArrowBaseSize = ParseNumber(s)),
            P<Arrow>("PenWidth", a => Number(a.PenWidth), (a, s) => a.PenWidth = ParseNumber(s)),
            P<Arrow>("PenColor", a => ColorText(a.PenColor), (a, s) => a.PenColor = ParseColor(s)),
            P<Arrow>("FillColor", a => ColorText(a.FillColor), (a, s) => a.FillColor = ParseColor(s)),
            P<Arrow>("HeadPenColor", a => ColorText(a.HeadPen.Color), (a, s) => a.HeadPen.Color = ParseColor(s)),
            P<Arrow>("HeadPenWidth", a => Number(a.HeadPen.Width), (a, s) => a.HeadPen.Width = ParseNumber(s)),
            P<Arrow>("Font", a => FontText(a.Font), (a, s) => a.Font = ParseFont(s)),
            P<Arrow>("TextColor", a => ColorText(a.TextColor), (a, s) => a.TextColor = ParseColor(s)),
            P<Arrow>("TextStyle", a => a.TextStyle.ToString(), (a, s) => a.TextStyle = Parse<ArrowTextStyle>(s)),
            P<Arrow>("Visible", a => a.Visible.ToString(), (a, s) => a.Visible = bool.Parse(s))
        };

        internal static string Number(float value) {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        internal static float ParseNumber(string text) {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        internal static string Numbers(params float[] values) {
            return string.Join(" ", values.Select(Number));
        }

        internal static float[] ParseNumbers(string text) {
            return text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(ParseNumber).ToArray();
        }

        /// <summary>#AARRGGBB, or an empty string for Color.Empty.</summary>
        internal static string ColorText(Color color) {
            return color.IsEmpty ? "" : "#" + color.ToArgb().ToString("X8");
        }

        internal static Color ParseColor(string text) {
            return text.Length == 0 ? Color.Empty : Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber));
        }

        /// <summary>family;size;style;unit</summary>
        internal static string FontText(Font font) {
            return font.FontFamily.Name + ";" + Number(font.Size) + ";" + font.Style + ";" + font.Unit;
        }

        internal static Font ParseFont(string text) {
            string[] parts = text.Split(';');
            return new Font(parts[0], ParseNumber(parts[1]), Parse<FontStyle>(parts[2]), Parse<GraphicsUnit>(parts[3]));
        }

        internal static T Parse<T>(string text) {
            return (T)Enum.Parse(typeof(T), text);
        }
    }
}
