namespace Se.AlteTec.Windows.Forms
{
	/// <summary>
	/// Signature for a method that handles an event from a toolbar button.
	/// </summary>
	public delegate void ToolBarButtonClickEventHandler(object sender, ToolBarButtonClickEventArgs e);
}
