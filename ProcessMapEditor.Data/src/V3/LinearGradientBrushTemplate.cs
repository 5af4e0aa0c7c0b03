using Se.AlteTec.Drawing;


namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// Defines the properties of a LinearGradientBrush: two colours and the angle of the gradient
    /// in degrees. The colours are stored as ARGB strings, like SolidBrushTemplate.ColorString.
    /// </summary>
    public class LinearGradientBrushTemplate : BrushTemplate
    {
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color Color1 { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color Color2 { get; set; }

        public float Angle { get; set; }



        public string Color1String
        {
            get { return ImageUtil.ColorToArgbString(Color1); }
            set { Color1 = ImageUtil.ParseColor(value); }
        }// eof property



        public string Color2String
        {
            get { return ImageUtil.ColorToArgbString(Color2); }
            set { Color2 = ImageUtil.ParseColor(value); }
        }// eof property
    }//eof class
}//eof namespace
