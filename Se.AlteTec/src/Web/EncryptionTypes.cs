namespace Se.AlteTec.Web
{
	/// <summary>
	/// Encryption level for cookie transport.
	/// </summary>
	public enum EncryptionTypes
	{
		/// <summary>
		/// No encryption.
		/// </summary>
		None,
		/// <summary>
		/// Default encryption.
		/// </summary>
		Standard
	}
}
