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
        /// The arc starts and ends at the center, and SVG draws nothing between identical
        /// endpoints, so the resulting path is empty.
        /// </summary>
        protected override string GetPathData()
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            result.Append("M ");
            result.Append(CenterX + " ");
            result.Append(CenterY + " ");
            result.Append("A ");
            result.Append(RadiusX + " ");
            result.Append(RadiusY + " ");
            result.Append("0 1 0 ");
            result.Append(CenterX + " ");
            result.Append(CenterY + " Z");

            return result.ToString();
        }
    }
}
