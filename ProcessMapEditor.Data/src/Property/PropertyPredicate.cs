/*
 * Lists six comparison predicates, each tagged with its operator symbol as a string.
 */
using Se.AlteTec.ComponentModel;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// Values follow declaration order, so Equal is zero and GreaterOrEqual is five.
    /// </summary>
    public enum PropertyPredicate
    {
        [EnumDisplayNameAttribute("==")]
        Equal,
        [EnumDisplayNameAttribute("!=")]
        NotEqual,
        [EnumDisplayNameAttribute(">")]
        Greater,
        [EnumDisplayNameAttribute("<")]
        Less,
        [EnumDisplayNameAttribute("<=")]
        LessOrEqual,
        [EnumDisplayNameAttribute(">=")]
        GreaterOrEqual
    }
}
