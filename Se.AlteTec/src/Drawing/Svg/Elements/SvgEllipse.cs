/*
 * Describes an SVG ellipse by its cx, cy, rx and ry attributes, read and written by XmlSerializer,
 * and hands it to the SvgPath base as path data made of two arcs.
 */
using System.Xml.Serialization;

namespace Se.AlteTec.Drawing.Svg.Elements
{
    public class SvgEllipse : SvgPath
    {
        [XmlAttribute("cx")]
        public float CenterX;

        [XmlAttribute("cy")]
        public float CenterY;

        [XmlAttribute("rx")]
        public float RadiusX;

        [XmlAttribute("ry")]
        public float RadiusY;

        public SvgEllipse()
        {

        }

        /// <summary>
        /// The ellipse is drawn as two half arcs between the left and right ends
        /// of its horizontal axis.
        /// </summary>
        protected override string GetPathData()
        {
            System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InvariantCulture;
            // For cx=0, cy=0, rx=4, ry=2 the result is "M -4 0 A 4 2 0 1 0 4 0 A 4 2 0 1 0 -4 0
            // Z".
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            result.Append("M ");
            result.Append((CenterX - RadiusX).ToString(ci) + " ");
            result.Append(CenterY.ToString(ci) + " ");
            result.Append("A ");
            result.Append(RadiusX.ToString(ci) + " ");
            result.Append(RadiusY.ToString(ci) + " ");
            // With rotation 0 the rx radius lies along the x axis, so the endpoints at cx minus rx
            // and cx plus rx are the ends of the horizontal axis.
            result.Append("0 1 0 ");
            result.Append((CenterX + RadiusX).ToString(ci) + " ");
            result.Append(CenterY.ToString(ci) + " ");
            result.Append("A ");
            result.Append(RadiusX.ToString(ci) + " ");
            result.Append(RadiusY.ToString(ci) + " ");
            result.Append("0 1 0 ");
            result.Append((CenterX - RadiusX).ToString(ci) + " ");
            result.Append(CenterY.ToString(ci) + " Z");

            return result.ToString();
        }
    }
}
