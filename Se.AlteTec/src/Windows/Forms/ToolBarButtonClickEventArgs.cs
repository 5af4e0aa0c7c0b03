/*
 * Event data carrying one ToolBarButton, stored by the constructor in the public Button field.
 */
using System;

namespace Se.AlteTec.Windows.Forms
{
	#region ToolBarButtonClickEventArgs
	public class ToolBarButtonClickEventArgs : EventArgs
	{
		public ToolBarButton Button;

		public ToolBarButtonClickEventArgs(ToolBarButton button)
		{
			Button = button;
		}
	}
	#endregion
}
