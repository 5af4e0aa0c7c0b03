namespace ProcessMapEditor.Data.WebServices
{
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.beldavia.se/ProcessMap/")]
	public enum PropertyDataType {
    
		/// <remarks/>
		Boolean,
    
		/// <remarks/>
		Number,
    
		/// <remarks/>
		FloatNumber,
    
		/// <remarks/>
		PageType,
    
		/// <remarks/>
		PageReference,
    
		/// <remarks/>
		Date,
    
		/// <remarks/>
		String,
    
		/// <remarks/>
		LongString,
    
		/// <remarks/>
		Category,
    
		/// <remarks/>
		Form,
	}
}
