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

        public SvgCircle()
        {

        }

        /// <summary>
        /// This is a single elliptical arc from the center back to the same point. By the SVG arc
        /// rules, identical endpoints draw nothing, so the resulting path is empty.
        /// </summary>
        protected override string GetPathData()
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();
            result.Append("M ");
            result.Append(CenterX + " ");
            result.Append(CenterY + " ");
            result.Append("A ");
            result.Append(Radius + " ");
            result.Append(Radius + " ");
            result.Append("0 1 0 ");
            result.Append(CenterX + " ");
            result.Append(CenterY + " Z");

            return result.ToString();
        }
    }
}
