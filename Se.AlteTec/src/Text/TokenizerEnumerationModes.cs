using System;

namespace Se.AlteTec.Text
{
	/// <summary>
	/// Codifies the modes for retrieving items from the Tokenizer
	/// enumerator.
	/// </summary>
	[Flags]
	public enum TokenizerEnumerationModes
	{
		/// <summary>
		/// Only the plain text is returned.
		/// </summary>
		ReturnText = 0x0,
		/// <summary>
		/// Only the tokens are returned.
		/// </summary>
		ReturnTokens = 0x1,
		/// <summary>
		/// The tokens and the text between them are returned.
		/// </summary>
		IncludeTokens = 0x2,
		/// <summary>
		/// The delimiters are included with the plain text.
		/// </summary>
		IncludeDelimiters = 0x4,
		/// <summary>
		/// The tokens are grouped.
		/// </summary>
		IncludeGroups = 0x8,
		/// <summary>
		/// The modes active by default.
		/// </summary>
		DefaultText = IncludeTokens,
		/// <summary>
		/// The modes for returning tokens, groups and delimiters.
		/// </summary>
		DefaultTokens = IncludeDelimiters | IncludeGroups | IncludeTokens | ReturnTokens
	}
}
