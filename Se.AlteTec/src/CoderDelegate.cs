namespace Se.AlteTec
{
	/// <summary>
	/// Signature for a method that encodes or decodes a string.
	/// </summary>
	public delegate string CoderDelegate(string value);
}
