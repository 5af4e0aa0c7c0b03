namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// Codifies the scale adjustment modes.
	/// </summary>
	public enum SvgGroupScaleTypes
	{
		/// <summary>
		/// The horizontal and vertical scale are both adjusted
		/// with any given scaling factor.
		/// </summary>
		Normal,
		/// <summary>
		/// They keep the relative proportionality, but the proportional
		/// parameter is passed through the square root function. So the
		/// values will not keep the equality in the final result.
		/// </summary>
		Proportional,
		/// <summary>
		/// They keep the original scaling factor.
		/// </summary>
		None
	}
}
