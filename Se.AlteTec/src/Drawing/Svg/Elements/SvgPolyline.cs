using System.Drawing;
using System.Xml.Serialization;

namespace Se.AlteTec.Drawing.Svg.Elements
{
    /// <summary>
    /// This is an open path built from the point list.
    /// </summary>
    public class SvgPolyline : SvgPath
    {
        PointF[] _points;

        [XmlAttribute("points")]
        public string Points
        {
            get { return ImageUtil.PointToString(_points); }
            set { _points = ImageUtil.ParsePointF(value); }
        }

        public PointF[] GetPoints
        {
            get { return _points; }
        }


        PointF[] _scaledPoints;

        float oldScaleX = 1, oldScaleY = 1;

        public SvgPolyline()
        {

        }

        protected override string GetPathData()
        {
            // Points are written straight after the M command. The later pairs are treated by SVG
            // as implied line-to commands, and the shape is left open.
            return "M " + this.Points;
        }





    }
}
