namespace Se.Beldavia.EPiServer.Extensions
{
	public delegate void ViewEventHandler(string pageLink, string languageId);

	/// <summary>
	/// Tells listeners that a page's process map has been viewed, for example to keep track of the
	/// users active in a structure.
	/// </summary>
	public static class EventFunctions
	{
		public static event ViewEventHandler View;

		/// <summary>
		/// A view of the master language version.
		/// </summary>
		public static void OnView(string pageLink)
		{
			OnView(pageLink, null);
		}

		public static void OnView(string pageLink, string languageId)
		{
			ViewEventHandler handler = View;
			if (handler != null)
			{
				handler(pageLink, languageId);
			}
		}
	}
}
