namespace ProcessMap.Server.Configuration
{
    using System.Configuration;

    public class SymbolTranslationElement : ConfigurationElement
    {
        /// <summary>
        /// -1 is used when the defaultTemplateId attribute is absent.
        /// </summary>
        private int _defaultTemplateId = -1;
        
        [ConfigurationProperty("defaultTemplateId")]
		public int DefaultTemplateId
		{
			get { return _defaultTemplateId; }
			set { _defaultTemplateId = value; }
		}
    }
}
