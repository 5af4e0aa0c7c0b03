/*
 * Adds nothing to SvgSymbolTemplate except a parameterless constructor marked obsolete for XML
 * deserialization.
 */
using System;
using System.Xml.Serialization;
using ProcessMapEditor.Data.Templates;

namespace ProcessMapEditor.Data.Templates
{
    public class SvgBackgroundSymbolTemplate: SvgSymbolTemplate
    {
        [Obsolete("This constructor is only used by serialization", false)]
        public SvgBackgroundSymbolTemplate() {}
    }
}
