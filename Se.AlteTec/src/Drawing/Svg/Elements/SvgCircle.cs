/*
 * Describes an SVG circle by its cx, cy and r attributes, which XmlSerializer reads and writes,
 * and passes it to the SvgPath base only as path data made of two arcs, through the GetPathData
 * override.
 */
using System.Globalization;
using System.Xml.Serialization;

namespace Se.AlteTec.Drawing.Svg.Elements
{
    public class SvgCircle : SvgPath
    {
        [XmlAttribute("cx")]
        public float CenterX;

        [XmlAttribute("cy")]
        public float CenterY;

        [XmlAttribute("r")]
        public float Radius;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the element before it
        /// fills the attribute fields.
        /// </summary>
        public SvgCircle()
        {

        }

        /// <summary>
        /// This is two elliptical arcs, from the leftmost point to the rightmost point and back,
        /// which together form the full circle.
        /// </summary>
        protected override string GetPathData()
        {
            // For cx=10, cy=5, r=3 this yields "M 7 5 A 3 3 0 1 0 13 5 A 3 3 0 1 0 7 5 Z"; the
            // invariant culture keeps the decimal point a dot on any locale.
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            result.Append("M ");
            result.Append((CenterX - Radius).ToString(CultureInfo.InvariantCulture) + " ");
            result.Append(CenterY.ToString(CultureInfo.InvariantCulture) + " ");
            result.Append("A ");
            result.Append(Radius.ToString(CultureInfo.InvariantCulture) + " ");
            result.Append(Radius.ToString(CultureInfo.InvariantCulture) + " ");
            // These are rotation 0, large-arc flag 1 and sweep flag 0. One arc would not do,
            // because SVG drops an arc whose start and end points are the same.
            result.Append("0 1 0 ");
            result.Append((CenterX + Radius).ToString(CultureInfo.InvariantCulture) + " ");
            result.Append(CenterY.ToString(CultureInfo.InvariantCulture) + " ");
            result.Append("A ");
            result.Append(Radius.ToString(CultureInfo.InvariantCulture) + " ");
            result.Append(Radius.ToString(CultureInfo.InvariantCulture) + " ");
            result.Append("0 1 0 ");
            result.Append((CenterX - Radius).ToString(CultureInfo.InvariantCulture) + " ");
            result.Append(CenterY.ToString(CultureInfo.InvariantCulture) + " Z");

            return result.ToString();
        }
    }
}
