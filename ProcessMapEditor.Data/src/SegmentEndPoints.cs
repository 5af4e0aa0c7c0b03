namespace ProcessMapEditor.Data
{
	/// <summary>
	/// Specifies where the endpoints of the <see cref="ConnectorLine"/> should be drawn. 
	/// </summary>
	public enum SegmentEndPoints
	{
		/// <summary>
		/// A regular endpoint. Not an arrow or anything else.
		/// </summary>
		End,
		/// <summary>
		/// The endpoint is an arrow heading left. 
		/// </summary>
		TurnLeft,
		/// <summary>
		/// The endpoint is an arrow heading right. 
		/// </summary>
		TurnRight,
		/// <summary>
		/// The endpoint is an upsidedown ice cream cone.
		/// </summary>
		Arrow
	}
}
