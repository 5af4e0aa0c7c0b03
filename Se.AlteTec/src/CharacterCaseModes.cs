namespace Se.AlteTec
{
	/// <summary>
	/// Codifies the modes for the use of the letter case
	/// of the characters.
	/// </summary>
	public enum CharacterCaseModes
	{
		/// <summary>
		/// The characters are used as-is.
		/// </summary>
		None,
		/// <summary>
		/// The characters are converted to upper case.
		/// </summary>
		Upper,
		/// <summary>
		/// The characters are converted to lower case.
		/// </summary>
		Lower,
		/// <summary>
		/// The characters are converted to mixed case.
		/// </summary>
		Mixed
	}
}
