/*
 * Holds one colour for a brush template and creates a MindFusion solid brush from it, with
 * ColorString carrying the colour through XML as text.
 */
using Drawing = System.Drawing;
using Se.AlteTec.Drawing;


namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// Defines the properties of a SolidBrush.
    /// </summary>
    public class SolidBrushTemplate : BrushTemplate
    {
        private System.Drawing.Color _color;



        /// <summary>
        /// XmlIgnore keeps this property out of the XML; ColorString writes the same _color field,
        /// so either setter changes both views.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color Color
        {
            get
            {
                return _color;
            }
            set
            {
                _color = value;
            }
        }//eof property



        public string ColorString
        {
            get
            {
                return ImageUtil.ColorToArgbString(_color);
            }
            set
            {
                _color = ImageUtil.ParseColor(value);
            }
        }// eof property



        /// <summary>
        /// Each call returns a new brush built from the current colour.
        /// </summary>
        public override MindFusion.Drawing.Brush CreateBrush()
        {
            return new MindFusion.Drawing.SolidBrush(_color);
        }//eof method
    }//eof class
}//eof namespace
