using System;

namespace Se.AlteTec.Installation
{
	/// <summary>
	/// What an installation step reports when it starts, is done or meets an error.
	/// </summary>
	public class InstallationStepEventArgs : EventArgs
	{
		private string _title;
		private bool _success;
		private string _message;

		public string Title
		{
			get { return _title; }
			set { _title = value; }
		}
		public bool Success
		{
			get { return _success; }
			set { _success = value; }
		}
		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
	}
}
