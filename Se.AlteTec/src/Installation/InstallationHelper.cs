using System;
using System.Configuration;
using System.IO;

using Se.AlteTec.DirectoryServices.IIs;
using Se.AlteTec.Web.Configuration;

namespace Se.AlteTec.Installation
{
	/// <summary>
	/// The web folder the installation goes into, and its web.config.
	/// </summary>
	public static class InstallationHelper
	{
		private static IIsWebFolder _selectedWebFolder;
		private static WebConfigurationUtil _webConfigurationUtil;

		/// <summary>
		/// Setting the folder points WebConfigurationUtil and WebConfiguration at its web.config.
		/// </summary>
		public static IIsWebFolder SelectedWebFolder
		{
			get { return _selectedWebFolder; }
			set
			{
				_selectedWebFolder = value;
				_webConfigurationUtil = value == null ? null : new WebConfigurationUtil(WebConfigPath);
			}
		}

		public static WebConfigurationUtil WebConfigurationUtil
		{
			get { return _webConfigurationUtil; }
		}

		/// <summary>
		/// The selected folder's web.config, read afresh on each call.
		/// </summary>
		public static System.Configuration.Configuration WebConfiguration
		{
			get
			{
				ExeConfigurationFileMap map = new ExeConfigurationFileMap();
				map.ExeConfigFilename = WebConfigPath;
				return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
			}
		}

		private static string WebConfigPath
		{
			get { return Path.Combine(_selectedWebFolder.PhysicalPath, "web.config"); }
		}
	}
}
