using System.Xml.Serialization;

namespace ProcessMapEditor.Data.V3
{
    /// <summary>
    /// XmlInclude lets the serializer write and read the derived brush templates through this base
    /// type.
    /// </summary>
    [XmlInclude(typeof(LinearGradientBrushTemplate))]
    [XmlInclude(typeof(SolidBrushTemplate))]
    [XmlRoot(Namespace = "")]
    public class BrushTemplate
    {
        /// <summary>
        /// The MindFusion brush this template describes; null where the stand-in has no such brush.
        /// </summary>
        public virtual MindFusion.Drawing.Brush CreateBrush()
        {
            return null;
        }

        /// <summary>
        /// The template describing <paramref name="brush"/>; null for null and for brushes without
        /// a template.
        /// </summary>
        public static BrushTemplate FromBrush(MindFusion.Drawing.Brush brush)
        {
            MindFusion.Drawing.SolidBrush solidBrush = brush as MindFusion.Drawing.SolidBrush;
            if (solidBrush != null)
            {
                return new SolidBrushTemplate { Color = solidBrush.Color };
            }
            return null;
        }
    }
}
