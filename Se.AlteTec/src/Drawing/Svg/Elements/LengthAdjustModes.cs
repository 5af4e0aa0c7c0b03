namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// Codifies the modes used for gradual adjustment of text for the textLength
	/// attribute.
	/// </summary>
	public enum LengthAdjustModes
	{
		/// <summary>
		/// No mode has been set.
		/// </summary>
		Undefined,
		/// <summary>
		/// The default mode.
		/// </summary>
		Default,
		/// <summary>
		/// The adjustment is done through the spacing between the characters.
		/// </summary>
		Spacing,
		/// <summary>
		/// The adjustment is done through the spacing between the characters
		/// and the glyphs.
		/// </summary>
		SpacingAndGlyphs
	}
}
