namespace ProcessMapEditor.Data.WebServices
{
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.beldavia.se/ProcessMap/")]
	[System.Flags]
	public enum AccessLevel {
    
		/// <remarks/>
		Read = 1,
    
		/// <remarks/>
		Create = 2,
    
		/// <remarks/>
		Edit = 4,
    
		/// <remarks/>
		Delete = 8,
    
		/// <remarks/>
		Publish = 16,
    
		/// <remarks/>
		Administer = 32,
	}
}
