using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Configuration;
using System.Web.Hosting;
using System.Web.Services;
using System.Xml.Serialization;
using EPiServer.Core;
using ProcessMapCMS.EPiServer5;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V2.Conversion;
using Raw = ProcessMapEditor.Data.WebServices;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
	/// <summary>
	/// The web service that the map editor, its diagnostics and the converter job call through
	/// ProcessMapEditor.Data.DataFactory (the SOAP client ProcessMapEditor.Data.WebServices
	/// .ProcessMapService): the maps in XMLDataPath, the plug-in's settings and templates, the
	/// symbol translation and the editor's texts in App_Data, and the CMS's pages and user.
	/// </summary>
	[WebService(Namespace = ProcessMapService.Namespace)]
	[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
	public class ProcessMapService : WebService
	{
		public const string Namespace = "http://www.processmap.example/ProcessMap/";

		/// <summary>
		/// The editor's texts for one language: App_Data/ProcessMapEditor_EN.xml for "en".
		/// </summary>
		public const string LanguageFileFormat = "~/App_Data/ProcessMapEditor_{0}.xml";

		#region Maps, settings and templates

		/// <summary>
		/// The map file's XML text; null for a name outside XMLDataPath or a missing file.
		/// </summary>
		[WebMethod]
		public string LoadProcessMap(string filename)
		{
			return EPiUtil.LoadProcessMap(filename);
		}

		/// <summary>
		/// Returns the name saved under: a new one when the file exists and overwrite is false.
		/// </summary>
		[WebMethod]
		public string SaveProcessMap(string filename, string xmlDefinition, bool overwrite)
		{
			return EPiUtil.SaveProcessMap(filename, xmlDefinition, overwrite);
		}

		[WebMethod]
		public ProcessMapConfiguration GetConfiguration()
		{
			return EPiUtil.Configuration;
		}

		[WebMethod]
		public SymbolTranslation GetSymbolTranslation()
		{
			using (StreamReader reader = File.OpenText(HostingEnvironment.MapPath("~/App_Data/" + ProcessMapConfiguration.SymbolTranslationFileName)))
			{
				return (SymbolTranslation)new XmlSerializer(typeof(SymbolTranslation)).Deserialize(reader);
			}
		}

		/// <summary>
		/// The XML text of the template file in SvgImagePath with that id; null when there is none.
		/// </summary>
		[WebMethod]
		public string GetTemplate(int templateId)
		{
			foreach (string file in Directory.GetFiles(EPiUtil.SvgImagePath, "*.xml"))
			{
				try
				{
					if (ProcessMapEditor.Data.ProcessMapItemTemplate.Load(file).Id != templateId)
					{
						continue;
					}
				}
				catch
				{
					// Not a template.
					continue;
				}
				return File.ReadAllText(file);
			}
			return null;
		}

		#endregion

		#region Languages

		/// <summary>
		/// The text of the editor's language file (a &lt;languages&gt; document whose language
		/// ids are upper case, as the editor asks for them); null when there is none.
		/// </summary>
		[WebMethod]
		public string GetLanguageData(string language)
		{
			if (language == null || !Regex.IsMatch(language, "^[A-Za-z-]+$"))
			{
				return null;
			}
			string path = HostingEnvironment.MapPath(string.Format(LanguageFileFormat, language.ToUpperInvariant()));
			return File.Exists(path) ? File.ReadAllText(path) : null;
		}

		/// <summary>
		/// The user interface language of the request, such as "en".
		/// </summary>
		[WebMethod]
		public string GetContextLanguage()
		{
			return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
		}

		#endregion

		#region Pages

		/// <summary>
		/// The page or work version in the request's language; the properties carry their values
		/// as text, and PageLanguageBranch names the language version for Save.
		/// </summary>
		[WebMethod]
		public Raw.RawPage GetPage(Raw.PageReference pageLink)
		{
			return ToRawPage(global::EPiServer.DataFactory.Instance.GetPage(ToPageReference(pageLink)));
		}

		[WebMethod]
		public Raw.RawPage[] GetChildren(Raw.PageReference pageLink)
		{
			List<Raw.RawPage> children = new List<Raw.RawPage>();
			foreach (PageData child in global::EPiServer.DataFactory.Instance.GetChildren(ToPageReference(pageLink)))
			{
				children.Add(ToRawPage(child));
			}
			return children.ToArray();
		}

		[WebMethod]
		public string GetLinkURL(Raw.PageReference pageLink)
		{
			return global::EPiServer.DataFactory.Instance.GetPage(ToPageReference(pageLink)).LinkURL;
		}

		/// <summary>
		/// The absolute address of the edit mode, to which the page follows ("default.aspx?id=").
		/// </summary>
		[WebMethod]
		public string GetEditURL()
		{
			return new ConfigImpl().AbsoluteEditUrl();
		}

		/// <summary>
		/// Stores the modified properties in the language version that the raw page names;
		/// Publish publishes it, any other action saves it as a work version.
		/// </summary>
		[WebMethod]
		public Raw.PageReference Save(Raw.RawPage page, Raw.SaveAction action)
		{
			PageReference pageLink = PageReference.Parse(ProcessMapEditor.Data.DataFactory.GetPropertyValue(page.Property, "PageLink"));
			string language = ProcessMapEditor.Data.DataFactory.GetPropertyValue(page.Property, "PageLanguageBranch");
			PageData data = language == null
				? global::EPiServer.DataFactory.Instance.GetPage(pageLink)
				: global::EPiServer.DataFactory.Instance.GetPage(pageLink, new LanguageSelector(language));
			foreach (Raw.RawProperty property in page.Property)
			{
				PropertyData target = data.Property[property.Name];
				if (property.IsModified && target != null)
				{
					target.ParseText(property.IsNull ? null : property.Value);
				}
			}
			PageReference saved = global::EPiServer.DataFactory.Instance.Save(data, action == Raw.SaveAction.Publish ? global::EPiServer.SaveAction.Publish : global::EPiServer.SaveAction.Save);
			Raw.PageReference result = new Raw.PageReference();
			result.ID = saved.ID;
			result.WorkID = saved.WorkID;
			return result;
		}

		private static PageReference ToPageReference(Raw.PageReference pageLink)
		{
			return new PageReference(pageLink.ID, pageLink.WorkID);
		}

		private static Raw.RawPage ToRawPage(PageData page)
		{
			List<Raw.RawProperty> properties = new List<Raw.RawProperty>();
			foreach (PropertyData property in page.Property)
			{
				properties.Add(ToRawProperty(property.Name, property.Value == null ? null : property.ToString(), property));
			}
			if (page.Property["PageLanguageBranch"] == null)
			{
				properties.Add(ToRawProperty("PageLanguageBranch", page.LanguageBranch, null));
			}
			Raw.RawPage raw = new Raw.RawPage();
			raw.Property = properties.ToArray();
			// The stand-in keeps no access lists.
			raw.ACL = new Raw.RawACE[0];
			return raw;
		}

		private static Raw.RawProperty ToRawProperty(string name, string value, PropertyData property)
		{
			Raw.RawProperty raw = new Raw.RawProperty();
			raw.Name = name;
			raw.DisplayName = name;
			raw.Value = value;
			raw.IsNull = value == null;
			raw.IsPropertyData = property != null;
			raw.Type = property is PropertyNumber ? Raw.PropertyDataType.Number
				: property is PropertyPageReference ? Raw.PropertyDataType.PageReference
				: property is PropertyLongString ? Raw.PropertyDataType.LongString
				: Raw.PropertyDataType.String;
			if (property != null)
			{
				raw.TypeName = property.GetType().FullName;
				raw.AssemblyName = property.GetType().Assembly.GetName().Name;
			}
			return raw;
		}

		#endregion

		#region User

		[WebMethod]
		public bool IsCurrentUserAuthenticated()
		{
			return new SecurityImpl().IsCurrentUserAuthenticated();
		}

		/// <summary>
		/// "" for an anonymous request.
		/// </summary>
		[WebMethod]
		public string GetCurrentUserName()
		{
			return new SecurityImpl().CurrentUser().Name;
		}

		/// <summary>
		/// The site's authentication mode: "Forms", "Windows", "Passport" or "None".
		/// </summary>
		[WebMethod]
		public string GetAuthenticationType()
		{
			return ((AuthenticationSection)WebConfigurationManager.GetSection("system.web/authentication")).Mode.ToString();
		}

		#endregion
	}
}
