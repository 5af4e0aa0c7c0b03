using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using ProcessMap.EPiServerX.Common.Extensions.ProcessMapExtension;
using ProcessMapCMS.EPiServer5;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
	/// <summary>
	/// The paths, templates and settings of the plug-in. The virtual paths are BaseEPiUtil's; the
	/// data and template folders are the plug-in's own, which PluginStartup sets from the first
	/// request, since the server's data service (ProcessMap.EPiServerX.Common) points BaseEPiUtil's at its folders when both
	/// run in one site. The settings are the editor and viewer settings of this plug-in
	/// (ProcessMapConfiguration) and its web.config section processMapExtension.
	/// </summary>
	public abstract class EPiUtil : BaseEPiUtil
	{
		public const string ConfigurationSectionName = "se.beldavia.epiServer.extensions/processMapExtension";

		private static string _xmlDataPath;
		private static string _svgImagePath;
		private static ProcessMapItemTemplateList _templates;
		private static string _templatesPath;
		private static DateTime _templatesWriteTime;
		private static ProcessMapConfiguration _configuration;
		private static string _configurationPath;
		private static DateTime _configurationWriteTime;

		/// <summary>
		/// The keys of the processMapExtension section; empty without the section.
		/// </summary>
		private static NameValueCollection Settings
		{
			get { return ConfigurationManager.GetSection(ConfigurationSectionName) as NameValueCollection ?? new NameValueCollection(); }
		}

		public new static string XMLDataPath
		{
			get { return _xmlDataPath; }
			set { _xmlDataPath = value; }
		}

		public new static string SvgImagePath
		{
			get { return _svgImagePath; }
			set { _svgImagePath = value; }
		}

		public new static string LoadProcessMap(string filename)
		{
			return LoadProcessMap(XMLDataPath, filename);
		}

		public new static string SaveProcessMap(string filename, string xmlDefinition, bool overwrite)
		{
			return SaveProcessMap(XMLDataPath, filename, xmlDefinition, overwrite);
		}

		/// <summary>
		/// The data folder that web.config names (key XMLDataPath); PluginStartup uses it when the
		/// folder exists.
		/// </summary>
		public new static string WebConfigXMLDataPath
		{
			get { return Settings["XMLDataPath"]; }
		}

		/// <summary>
		/// The template folder that web.config names (key SvgImagePath); PluginStartup uses it when
		/// the folder exists.
		/// </summary>
		public static string WebConfigSvgImagePath
		{
			get { return Settings["SvgImagePath"]; }
		}

		/// <summary>
		/// Configuration.xml in XMLDataPath, read again when the file or the folder changes. Without
		/// the file these are the defaults, which SaveToXmlFile() writes there.
		/// </summary>
		public new static ProcessMapConfiguration Configuration
		{
			get
			{
				string path = Path.Combine(XMLDataPath, ProcessMapConfiguration.ConfigurationFileName);
				DateTime writeTime = File.Exists(path) ? File.GetLastWriteTimeUtc(path) : DateTime.MinValue;
				if (_configuration == null || path != _configurationPath || writeTime != _configurationWriteTime)
				{
					_configuration = writeTime == DateTime.MinValue ? new ProcessMapConfiguration(path) : ProcessMapConfiguration.GetFromXmlFile(path);
					_configurationPath = path;
					_configurationWriteTime = writeTime;
				}
				return _configuration;
			}
		}

		/// <summary>
		/// The templates in SvgImagePath, each read as the template class its file names (the symbol
		/// templates of this generation); read again when files come or go. A file that cannot be
		/// read is left out.
		/// </summary>
		public new static ProcessMapItemTemplateList Templates
		{
			get
			{
				DateTime writeTime = Directory.GetLastWriteTimeUtc(SvgImagePath);
				if (_templates == null || SvgImagePath != _templatesPath || writeTime != _templatesWriteTime)
				{
					ProcessMapItemTemplateList templates = new ProcessMapItemTemplateList();
					foreach (string file in Directory.GetFiles(SvgImagePath, "*.xml"))
					{
						try
						{
							templates.Add(ProcessMapItemTemplate.Load(file));
						}
						catch
						{
						}
					}
					_templates = templates;
					_templatesPath = SvgImagePath;
					_templatesWriteTime = writeTime;
				}
				return _templates;
			}
		}

		public static string Translate(string key)
		{
			return Translate(key, key);
		}

		public static string Translate(string key, string fallback)
		{
			return new ConfigImpl().Translate(key, fallback);
		}

		/// <summary>
		/// "" when every folder the viewer uses is there, else the text that names the missing ones.
		/// </summary>
		public static string CheckFilePaths()
		{
			string missing = "";
			foreach (string path in new string[] { XMLDataPath, SvgImagePath, PublishedPath, PendingPath })
			{
				if (path == null || !Directory.Exists(path))
				{
					missing += Translate("/ProcessMapExtension/Errors/MissingFolder", "ProcessMap folder is missing:") + " " + path + "<br>";
				}
			}
			return missing;
		}

		/// <summary>
		/// The menu icon of a link's document type, in the Images folder of the extension; "" when
		/// the settings name no icon for it.
		/// </summary>
		public new static string GetImageUrl(DocumentTypes type)
		{
			string icon;
			switch (type)
			{
				case DocumentTypes.EPiPage: icon = Configuration.MenuEPiPageIcon; break;
				case DocumentTypes.ProcessMap: icon = Configuration.MenuProcessMapIcon; break;
				case DocumentTypes.ExternalLink: icon = Configuration.MenuExternalLinkIcon; break;
				case DocumentTypes.Word: icon = Configuration.MenuWordIcon; break;
				case DocumentTypes.Excel: icon = Configuration.MenuExcelIcon; break;
				case DocumentTypes.Folder: icon = Configuration.MenuFolderIcon; break;
				case DocumentTypes.Pdf: icon = Configuration.MenuPdfIcon; break;
				case DocumentTypes.Powerpoint: icon = Configuration.MenuPowerpointIcon; break;
				default: icon = Configuration.MenuOtherIcon; break;
			}
			return string.IsNullOrEmpty(icon) ? "" : ProcessMapExtensionVirtualDir + "Images/" + icon;
		}
	}
}
