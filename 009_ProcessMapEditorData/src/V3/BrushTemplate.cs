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
    }
}
