namespace ProcessMapEditor.Data
{
	using System;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using ProcessMapEditor.Data.V2.Conversion;

	/// <summary>
	/// Field indexes within the '|'-separated link data string; NumberOfParameters is the field
	/// count, not a field.
	/// </summary>
	public enum PageDataParameterPositions
	{
		Version = 0,
		Target = 1,
		PageLink = 2,
		ContentLink = 3,
		PageVersion = 4,
		LinkText = 5,
		Title = 6,
		Url = 7,
		NumberOfParameters = 8
	}

	public enum ProcessMapItemStates
	{
		/// <summary>
		/// ProcessMapItem is content linked. 
		/// </summary>
		ContentLinked,
		/// <summary>
		/// ProcessMapItem has multiple content links. 
		/// </summary>
		MultipleContentLinks,
		/// <summary>
		/// ProcessMapItem is a process map. 
		/// </summary>
		ContentIsProcessMap,
		/// <summary>
		/// ProcessMapItem is an internal link. 
		/// </summary>
		ContentIsInternalLink,
		/// <summary>
		/// ProcessMapItem is an external link. 
		/// </summary>
		ContentIsExternalLink
	}

	/// <summary>
	/// Values start at 1, so 0 is not a valid side.
	/// </summary>
	public enum ProcessMapItemConnectorTypes
	{
		Up = 1,
		Down = 2,
		Left = 3,
		Right = 4
	}
}
