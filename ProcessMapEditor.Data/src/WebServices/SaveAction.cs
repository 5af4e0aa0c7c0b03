namespace ProcessMapEditor.Data.WebServices
{
	/// <remarks/>
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.beldavia.se/ProcessMap/")]
	public enum SaveAction {
    
		/// <remarks/>
		None,
    
		/// <remarks/>
		Save,
    
		/// <remarks/>
		CheckIn,
    
		/// <remarks/>
		Publish,
    
		/// <remarks/>
		Reject,
    
		/// <remarks/>
		ForceNewVersion,
    
		/// <remarks/>
		ForceCurrentVersion,
	}
}
