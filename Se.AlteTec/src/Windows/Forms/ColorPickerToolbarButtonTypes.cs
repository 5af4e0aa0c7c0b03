using System.Windows.Forms;

namespace Se.AlteTec.Windows.Forms
{
	/// <summary>
	/// Codifies the modes of toolbar buttons for color selection.
	/// </summary>
	public enum ColorPickerToolbarButtonTypes
	{
		/// <summary>
		/// A button for selecting the text color.
		/// </summary>
		Text,
		/// <summary>
		/// A button for selecting the back or surface color.
		/// </summary>
		Background
	}
}
