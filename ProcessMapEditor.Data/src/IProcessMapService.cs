/*
 * Declares the service operations the editor data layer calls. They cover configuration, symbol
 * translation, templates and language data; fetching pages and their children by PageReference;
 * loading and saving process map XML by filename; saving a page with a SaveAction; and querying
 * the current user. PageTreeNode reaches GetPage, GetChildren and Url through
 * DataFactory.Instance.ProcessMapService.
 */
namespace ProcessMapEditor.Data
{
	using System.Windows.Forms;
	using ProcessMapEditor.Data.Configuration;
	using ProcessMapEditor.Data.V2.Conversion;

	/// <summary>
	/// Summary description for IProcessMapService.
	/// </summary>
	public interface IProcessMapService
	{
		string Url { get; }
		System.Net.CookieContainer CookieContainer { get; }
		ProcessMapConfiguration GetConfiguration();
		SymbolTranslation GetSymbolTranslation();
		string GetEditURL();

		ProcessMapItemTemplate GetTemplate(int templateId);
		WebServices.RawPage GetPage(WebServices.PageReference pageLink);
		string GetLinkURL(WebServices.PageReference pageLink);
		WebServices.RawPage[] GetChildren(WebServices.PageReference pageLink);

		string GetContextLanguage();
		string GetLanguageData(string language);

		string LoadProcessMap(string filename);
		string SaveProcessMap(string filename, string xmlDefinition, bool overwrite);

		WebServices.PageReference Save(WebServices.RawPage page, WebServices.SaveAction action);

		bool IsCurrentUserAuthenticated();
		string GetCurrentUserName();
		string GetAuthenticationType();

	}
}
