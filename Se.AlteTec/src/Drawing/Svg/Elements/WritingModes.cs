namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// Codifies the writing directions of text.
	/// </summary>
	public enum WritingModes
	{
		/// <summary>
		/// The default mode.
		/// </summary>
		Default,
		/// <summary>
		/// The text is written in the normal direction.
		/// </summary>
		Normal,
		/// <summary>
		/// The text is written from top to bottom.
		/// </summary>
		TopToBottom
	}
}
