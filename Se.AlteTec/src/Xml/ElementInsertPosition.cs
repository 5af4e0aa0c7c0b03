namespace Se.AlteTec.Xml
{
	#region ElementInsertPosition
	/// <summary>
	/// Enumeration that specifies where to insert elements.
	/// </summary>
	public enum ElementInsertPosition 
	{
		/// <summary>
		/// Insertion position not specified.
		/// </summary>
		NotParsed = 0,
		/// <summary>
		/// Requests insertion at the first possible location.
		/// </summary>
		First = 1,
		/// <summary>
		/// Requests insertion at the last possible location.
		/// </summary>
		Last = 2,
		/// <summary>
		/// Indicates that default insertion behaviour should be applied. As default insertion behaviour
		/// generaly should be specific to the node, interface don't contain directive as how default
		/// insertion behaviour should be performed.
		/// </summary>
		Default = Last
	}
	#endregion
}
