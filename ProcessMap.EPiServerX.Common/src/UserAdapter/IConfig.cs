namespace ProcessMap.EPiServerX.Common.UserAdapter
{
	/// <summary>
	/// Host-specific settings and services the plugin needs from the content management system.
	/// </summary>
	public interface IConfig
	{
		/// <summary>
		/// The root directory for the plugin
		/// </summary>
		string RootDir();
		/// <summary>
		/// The StartPageId in the editmode
		/// </summary>
		int StartPageId();
		/// <summary>
		/// The absolute hosti-url (http://domain)
		/// </summary>
		string HostUrl();

		/// <summary>
		/// The absolute edit url
		/// </summary>
		string AbsoluteEditUrl();

		/// <summary>
		/// The relative edit url
		/// </summary>
		string EditUrl();

		/// <summary>
		/// Inits the smtp server settings
		/// </summary>
		void InitSmtpServer();

		/// <summary>
		/// Translates the key with the current context language.
		/// </summary>
		/// <param name="key">The key.</param>
		string Translate(string key, string fallback);

		/// <summary>
		/// Translates the key with the specified langauge
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="language">The language.</param>
		string Translate(string key, string fallback, string language);

		/// <summary>
		/// Gets the version of Episerver
		/// </summary>
		string EPiVersion();

		/// <summary>
		/// Gets the relative path to the global stylesheet
		/// </summary>
		string EPiStylePath();

		/// <summary>
		/// Notifies any listeners about changes made to the processmap
		/// </summary>
		/// <param name="type">the IUrlListener.TYPE</param>
		/// <param name="id">the id of the modified resource</param>
		void NotifyListeners(int type, int id);
	}
}
