/*
 * Keeps process-wide static state for the process map extension: folder paths, the editor
 * configuration, the template list and the log file. Virtual and physical folder paths are
 * computed on first read from config settings or defaults and then cached. When XMLDataPath or
 * SvgImagePath is set, a FileSystemWatcher is started that clears the cached configuration or
 * template list when files change, so the next read reloads them. Process map XML files are read
 * and written only directly inside a given folder. A file name that points elsewhere, or a save
 * that would overwrite an existing file without permission, gets a generated GUID name. Callers
 * must set XMLDataPath before reading Configuration or the process map methods, and SvgImagePath
 * before reading Templates.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;
using System.Configuration;
using ProcessMap.Server.Common;
using ProcessMap.Server.Configuration;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V3;

namespace ProcessMap.EPiServerX.Common.Extensions.ProcessMapExtension
{
	/// <summary>
	///		Contains some utility functions
	/// </summary>
	public abstract class BaseEPiUtil
	{
		#region Members

		private static string _applicationVirtualDir;
		private static string _processMapExtensionVirtualDir;
		private static string _publishedVirtualDir;
		private static string _pendingVirtualDir;
		private static string _applicationPath;
		private static string _publishedPath;
		private static string _pendingPath;
		private static string _xmlDataPath = null;
		private static string _svgImagePath = null;
		private static string _webConfigXMLDataPath = null;
		private static string _webConfigPendingPath = null;
		private static string _webConfigPublishedPath = null;
		private static string _webConfigPublishedVirtualDir = null;
		private static string _webConfigPendingVirtualDir = null;

		private static FileInfo _logFile = null;
		private static bool _logFilePathRead = false;
		private static readonly object _logLock = new object();

		private static EditorConfiguration _configuration = null;
		private static ProcessMapItemTemplateList _templates = null;

		private static FileSystemWatcher TemplateWatcher = null;
		private static FileSystemWatcher ConfigurationWatcher = null;

		#endregion

		public static string ContextLanguage
		{
			// Upper-cased two-letter code of the current UI culture, e.g. "sv" becomes "SV".
			get { return System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper(); }
		}

		private static KeyValueConfigurationCollection Config
		{
			get { return ProcessMapConfigurationSection.Instance.AppSettings; }
		}

		private static FileInfo LogFile
		{
			get
			{
				if (!_logFilePathRead)
				{
					// Set before the read so a missing or failing setting is tried only once; a
					// null log file then turns logging off for good.
					_logFilePathRead = true;
					try
					{
						if (Config[ProcessMapConfiguration.APPLICATION_SETTINGS_LOGFILEPATH] != null)
						{
							string path = Config[ProcessMapConfiguration.APPLICATION_SETTINGS_LOGFILEPATH].Value;
							if (path != null)
							{
								_logFile = new FileInfo(path);
							}
						}
					}
					catch
					{
					}
				}
				return _logFile;
			}
		}

		#region Public

		public static string ApplicationVirtualDir
		{
			get { return _applicationVirtualDir; }
			// A new application dir clears the cached virtual dirs that are built from it so they
			// are rebuilt on next read. The physical paths are left as they are.
			set {
				if (_applicationVirtualDir != value)
				{
					_applicationVirtualDir = value;
					_publishedVirtualDir = null;
					_pendingVirtualDir = null;
					_processMapExtensionVirtualDir = null;
				}
			}
		}

		public static string ProcessMapExtensionVirtualDir
		{
			get
			{
				if (_processMapExtensionVirtualDir == null)
				{
					// With ApplicationVirtualDir "/", this gives
					// "/Extensions/ProcessMapExtension/".
					_processMapExtensionVirtualDir = ApplicationVirtualDir + @"Extensions/ProcessMapExtension/";
				}
				return _processMapExtensionVirtualDir;
			}
		}

		public static string PublishedVirtualDir
		{
			get
			{
				// Cached variable
				if (_publishedVirtualDir != null)
					return _publishedVirtualDir;

				// Config path is not set, just select default path below epi virtual dir folder
				if (WebConfigPublishedVirtualDir == null)
				{
					_publishedVirtualDir = ProcessMapExtensionVirtualDir + ProcessMapConfiguration.PUBLISHED_FOLDER;
					return _publishedVirtualDir;
				}

				// Path is set and is valid. Simply use the path
				try
				{
					// Throws if not absolute path
					HttpContext.Current.Server.MapPath(WebConfigPublishedVirtualDir);
					// The configured value is used only when MapPath accepted it; any exception
					// falls back to the default below the extension dir.
					_publishedVirtualDir = WebConfigPublishedVirtualDir;
					return _publishedVirtualDir;
				}
				catch
				{
					// Default, path is not valid
					_publishedVirtualDir = ProcessMapExtensionVirtualDir + ProcessMapConfiguration.PUBLISHED_FOLDER;
					return _publishedVirtualDir;
				}
			}
		}

		public static string PendingVirtualDir
		{
			get
			{
				// Cached variable
				if (_pendingVirtualDir != null)
					return _pendingVirtualDir;

				// Config path is not set, just select default path below epi virtual dir folder
				if (WebConfigPendingVirtualDir == null)
				{
					_pendingVirtualDir = ProcessMapExtensionVirtualDir + ProcessMapConfiguration.PENDING_FOLDER;
					return _pendingVirtualDir;
				}

				// Path is set and is valid. Simply use the path
				try
				{
					// Throws if not absolute path
					HttpContext.Current.Server.MapPath(WebConfigPendingVirtualDir);
					_pendingVirtualDir = WebConfigPendingVirtualDir;
					return _pendingVirtualDir;
				}
				catch (Exception)
				{
					// Default, path is not valid
					_pendingVirtualDir = ProcessMapExtensionVirtualDir + ProcessMapConfiguration.PENDING_FOLDER;
					return _pendingVirtualDir;
				}
			}
		}

		public static string ApplicationPath
		{
			get { return _applicationPath; }
			set { _applicationPath = value; }
		}

		public static string PublishedPath
		{
			get
			{
				if (_publishedPath == null)
				{
					// Just replace default value with actual physical folder
					_publishedPath = System.Web.HttpContext.Current.Server.MapPath(PublishedVirtualDir);
				}

				return _publishedPath;
			}
			set { _publishedPath = value; }
		}

		public static string PendingPath
		{
			get
			{
				if (_pendingPath == null)
				{
					// Just replace default value with actual physical folder
					_pendingPath = System.Web.HttpContext.Current.Server.MapPath(PendingVirtualDir);
				}

				return _pendingPath;
			}
			set { _pendingPath = value; }
		}

		public static string XMLDataPath
		{
			get { return _xmlDataPath; }
			set
			{
				if (_xmlDataPath != value)
				{
					// Changing the path stops and disposes the old watcher, ensures the new folder
					// exists, and starts a watcher on the configuration file only. The cached
					// configuration is then dropped so it is reloaded from the new folder.
					_xmlDataPath = value;
					if (ConfigurationWatcher != null)
					{
						ConfigurationWatcher.EnableRaisingEvents = false;
						ConfigurationWatcher.Dispose();
						ConfigurationWatcher = null;
					}
					if (_xmlDataPath != null)
					{
						// Verify that the source path exists
						DirectoryInfo dir = new DirectoryInfo(_xmlDataPath);
						if (!dir.Exists)
						{
							dir.Create();
						}

						// Initialize file watcher to monitor changes to files
						ConfigurationWatcher = new FileSystemWatcher(XMLDataPath);
						ConfigurationWatcher.Filter = EditorConfiguration.ConfigurationFileName;
						ConfigurationWatcher.Changed += new FileSystemEventHandler(Configuration_Changed);
						ConfigurationWatcher.Deleted += new FileSystemEventHandler(Configuration_Changed);
						ConfigurationWatcher.Created += new FileSystemEventHandler(Configuration_Changed);
						ConfigurationWatcher.Renamed += new RenamedEventHandler(Configuration_Renamed);
						ConfigurationWatcher.EnableRaisingEvents = true;
					}
					_configuration = null;
				}
			}
		}

		public static string SvgImagePath
		{
			get { return _svgImagePath; }
			set
			{
				if (_svgImagePath != value)
				{
					// The template folder is not created here; it must already exist for the
					// watcher and for LoadTemplates.
					_svgImagePath = value;
					if (TemplateWatcher != null)
					{
						TemplateWatcher.EnableRaisingEvents = false;
						TemplateWatcher.Dispose();
						TemplateWatcher = null;
					}
					if (_svgImagePath != null)
					{
						// Initialize file watcher to monitor changes to files
						TemplateWatcher = new FileSystemWatcher(SvgImagePath);
						TemplateWatcher.Changed += new FileSystemEventHandler(TemplateWatcher_Changed);
						TemplateWatcher.Deleted += new FileSystemEventHandler(TemplateWatcher_Changed);
						TemplateWatcher.Created += new FileSystemEventHandler(TemplateWatcher_Changed);
						TemplateWatcher.Renamed += new RenamedEventHandler(TemplateWatcher_Renamed);
						TemplateWatcher.EnableRaisingEvents = true;
					}
				}
			}
		}

		public static string ConfigurationFilePath { get { return Path.Combine(XMLDataPath, EditorConfiguration.ConfigurationFileName); } }

		public static string WebConfigXMLDataPath
		{
			get {
				if (_webConfigXMLDataPath != null)
					return _webConfigXMLDataPath;
				// Only a non-null value is cached, so while the key is missing the config is
				// looked up again on every read. The four getters below work the same way.
				if (Config["XMLDataPath"] != null)
				{
					_webConfigXMLDataPath = Config["XMLDataPath"].Value;
				}
				return _webConfigXMLDataPath;
			}
		}

		public static string WebConfigPendingPath
		{
			get
			{
				if (_webConfigPendingPath != null)
					return _webConfigPendingPath;
				if (Config["PendingPath"] != null)
				{
					_webConfigPendingPath = Config["PendingPath"].Value;
				}
				return _webConfigPendingPath;
			}
		}

		public static string WebConfigPublishedPath
		{
			get
			{
				if (_webConfigPublishedPath != null)
					return _webConfigPublishedPath;
				if (Config["PublishedPath"] != null)
				{
					_webConfigPublishedPath = Config["PublishedPath"].Value;
				}
				return _webConfigPublishedPath;
			}
		}

		public static string WebConfigPublishedVirtualDir
		{
			get
			{
				if (_webConfigPublishedVirtualDir != null)
					return _webConfigPublishedVirtualDir;
				if (Config["PublishedVirtualDir"] != null)
				{
					_webConfigPublishedVirtualDir = Config["PublishedVirtualDir"].Value;
				}
				return _webConfigPublishedVirtualDir;
			}
		}

		public static string WebConfigPendingVirtualDir
		{
			get
			{
				if (_webConfigPendingVirtualDir != null)
					return _webConfigPendingVirtualDir;
				if (Config["PendingVirtualDir"] != null)
				{
					_webConfigPendingVirtualDir = Config["PendingVirtualDir"].Value;
				}
				return _webConfigPendingVirtualDir;
			}
		}

		public static EditorConfiguration Configuration
		{
			get
			{
				// Read into a local so that a watcher thread resetting the field to null cannot
				// make this getter return null.
				EditorConfiguration configuration = _configuration;
				if (configuration == null)
				{
					if (File.Exists(ConfigurationFilePath))
					{
						try
						{
							configuration = EditorConfiguration.GetFromXmlFile(ConfigurationFilePath);
						}
						catch
						{
							// An unreadable file yields defaults, which are cached but not written
							// back, so the bad file stays on disk.
							configuration = new EditorConfiguration();
						}
					}
					else
					{
						configuration = new EditorConfiguration();
						// A missing file is created with defaults and then read back, so the
						// cached object is what was saved to disk.
						SaveConfiguration(configuration);
						configuration = EditorConfiguration.GetFromXmlFile(ConfigurationFilePath);
					}
					_configuration = configuration;
				}

				return configuration;
			}
		}

		public static void SaveConfiguration(EditorConfiguration configuration)
		{
			try
			{
				configuration.SaveToXmlFile(ConfigurationFilePath);
			}
			catch (Exception ex)
			{
				// Wraps any failure with the target path so the caller sees which file could not
				// be written.
				throw new ApplicationException("Unable to save configuration " + ConfigurationFilePath + ". " + ex.Message, ex);
			}
		}

		public static ProcessMapItemTemplateList Templates
		{
			get
			{
				ProcessMapItemTemplateList templates = _templates;
				if (templates == null)
				{
					// Read into a local for the same reason as Configuration; a template file
					// change clears the field and the next read reloads from SvgImagePath.
					templates = LoadTemplates();
					_templates = templates;
				}
				return templates;
			}
		}

		#endregion

		#region Event handlers

		private static void TemplateWatcher_Changed(object sender, FileSystemEventArgs e)
		{
			_templates = null;
		}

		private static void TemplateWatcher_Renamed(object sender, RenamedEventArgs e)
		{
			_templates = null;
		}

		private static void Configuration_Changed(object sender, FileSystemEventArgs e)
		{
			_configuration = null;
		}

		private static void Configuration_Renamed(object sender, RenamedEventArgs e)
		{
			_configuration = null;
		}

		#endregion
		#region protected

		public static string LoadProcessMap(string filename)
		{
			return LoadProcessMap(XMLDataPath, filename);
		}

		protected static string LoadProcessMap(string folder, string filename)
		{
			string result = null;
			DirectoryInfo dirInfo = new DirectoryInfo(folder);
			FileInfo fileInfo = new FileInfo(dirInfo.FullName + "/" + filename);
			// Reads only a file that sits directly in the folder. A name such as "../x.xml" or
			// "sub/x.xml" resolves elsewhere and returns null, as does a file that does not exist.
			if (fileInfo.DirectoryName == dirInfo.FullName && fileInfo.Exists)
			{
				StreamReader sr = fileInfo.OpenText();
				result = sr.ReadToEnd();
				sr.Close();
			}
			return result;
		}

		public static string SaveProcessMap(string filename, string xmlDefinition, bool overwrite)
		{
			return SaveProcessMap(XMLDataPath, filename, xmlDefinition, overwrite);
		}

		protected static string SaveProcessMap(string folder, string filename, string xmlDefinition, bool overwrite)
		{
			// A null name or one not ending in ".xml" is replaced by a new GUID name, and
			// overwriting is turned off.
			if (filename == null || !filename.EndsWith(".xml"))
			{
				filename = GenerateFileName();
				overwrite = false;
			}

			DirectoryInfo dirInfo = new DirectoryInfo(folder);
			FileInfo fileInfo = new FileInfo(dirInfo.FullName + "/" + filename);

			// The second comparison allows for a folder given with a trailing separator, e.g.
			// "D:\maps\" against DirectoryName "D:\maps". A name outside the folder, or an
			// existing file with overwrite off, restarts with a null name and so gets a generated
			// one.
			if ((fileInfo.DirectoryName != dirInfo.FullName && fileInfo.DirectoryName != dirInfo.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)) || (fileInfo.Exists && !overwrite))
				return SaveProcessMap(folder, null, xmlDefinition, overwrite);

			// FileMode.Create truncates an existing file, so an allowed overwrite replaces the
			// whole content.
			using (StreamWriter sw = new StreamWriter(fileInfo.Open(FileMode.Create, FileAccess.Write, FileShare.None), System.Text.Encoding.UTF8))
			{
				sw.Write(xmlDefinition);
				sw.Close();
			}

			// Callers must use the returned name, as it may differ from the one passed in.
			return filename;
		}

		static private string GenerateFileName()
		{
			return System.Guid.NewGuid().ToString() + ".xml";
		}

		#endregion
		#region protected

		public static string GetImageUrl(DocumentTypes type)
		{
			throw new NotImplementedException("GetImageUrl in EPiUtil is not implemented");
		}

		public static void WriteToLog(string message)
		{
			if (LogFile != null)
			{
				string callerInfo = null;
				try
				{
					StackTrace stackTrace = new StackTrace();
					// Frame 1 is the method that called WriteToLog, which is recorded as
					// "Namespace.Type.Method".
					StackFrame stackFrame = stackTrace.GetFrame(1);
					MethodBase methodBase = stackFrame.GetMethod();
					callerInfo = methodBase.DeclaringType.FullName + "." + methodBase.Name;
				}
				catch
				{
					callerInfo = "No caller info available";
				}
				// The lock keeps appends from different threads in this process from interleaving.
				// Each line is written as "yyyy-MM-dd HH:mm:ss", caller and message, separated by
				// tabs.
				lock (_logLock)
				{
					StreamWriter sw = new StreamWriter(LogFile.FullName, true);
					sw.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + callerInfo + "\t" + message);
					sw.Close();
				}
			}
		}

		
		#endregion

		#region Helpers

		private static ProcessMapItemTemplateList LoadTemplates()
		{
			ProcessMapItemTemplateList templateList = new ProcessMapItemTemplateList();

			DirectoryInfo dirInfo = new DirectoryInfo(SvgImagePath);
			FileInfo[] files = dirInfo.GetFiles("*.xml");

			foreach (FileInfo fileInfo in files)
			{
				try
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ProcessMapItemTemplate));
					using (StreamReader sr = fileInfo.OpenText())
					{
						ProcessMapItemTemplate template = (ProcessMapItemTemplate)serializer.Deserialize(sr);
						// Files that fail to deserialize are left out without notice.
						templateList.Add(template);
					}
				}
				catch
				{
				}
			}

			return templateList;
		}


		#endregion
	}
}
