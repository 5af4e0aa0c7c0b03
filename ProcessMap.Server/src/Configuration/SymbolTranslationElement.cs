/*
 * Configuration element for symbol translation, whose defaultTemplateId attribute reads as -1 when
 * it is absent.
 */
namespace ProcessMap.Server.Configuration
{
    using System.Configuration;

    public class SymbolTranslationElement : ConfigurationElement
    {
        [ConfigurationProperty("defaultTemplateId", DefaultValue = -1)]
		public int DefaultTemplateId
		{
			get { return (int)this["defaultTemplateId"]; }
			set { this["defaultTemplateId"] = value; }
		}
    }
}
