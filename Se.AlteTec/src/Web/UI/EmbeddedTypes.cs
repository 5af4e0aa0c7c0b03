using System;

namespace Se.AlteTec.Web.UI
{
	#region EmbeddedTypes enumeration.
	/// <summary>
	/// Enumeration for type of embedded file.
	/// </summary>
	public enum EmbeddedTypes
	{
		/// <summary>
		/// The file is a JavaScript file.
		/// </summary>
		JavaScript,
		/// <summary>
		/// The file is an object embedded inside the EmbeddedFileTypeAttribute attribute.
		/// </summary>
		Object
	}
	#endregion
}
