namespace Se.AlteTec.Event
{
	#region MessageEventHandler and enumeration
	/// <summary>
	/// Event handling a message event.
	/// </summary>
	public delegate void MessageEventHandler(object sender, MessageEventArgs e);

	/// <summary>
	/// Event argument indicating the importance of a message.
	/// </summary>
	/// <remarks>Here follows how to interpret the values as importance: 
	/// <list type="bullet">
	///		<item> As importance integer value if positive, or 0, the values indicates 
	///		the significance of the message. A higher value indicates a higher importance.
	///		</item>
	///		<item> As importance integer value if negative, the values indicates
	///		how plausable is a certain message significance for a certain application.</item>
	///	</list>
	///	</remarks>
	public enum MessageImportance : int
	{
		/// <summary>
		/// A normal message.
		/// </summary>
		Normal				=	0,
		/// <summary>
		/// Warning message.
		/// </summary>
		Warning				=	1,
		/// <summary>
		/// Extra information regarding the application.
		/// </summary>
		Information			=	-1,
		/// <summary>
		/// Critical message.
		/// </summary>
		Critical			=	2,
		/// <summary>
		/// Extra information about the execution of the module.
		/// </summary>
		Supplemental		=	-2
	}
	#endregion
}
