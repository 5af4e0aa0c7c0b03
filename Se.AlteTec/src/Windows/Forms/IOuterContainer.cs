namespace Se.AlteTec.Windows.Forms
{
	/// <summary>
	/// Marks a control that drop-down wells (colour palettes) are shown on, like a Form.
	/// </summary>
	public interface IOuterContainer
	{
	}
}
