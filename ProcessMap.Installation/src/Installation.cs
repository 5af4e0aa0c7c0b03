/*
 * Moves process map editor settings from application settings in a web.config section into an XML
 * configuration file, then deletes those settings from web.config. PerformInstallationStep handles
 * two steps. UpdateConfiguration reads each setting through GetAppSettingsValue, applies the ones
 * present to a loaded or new configuration, saves it, and records the keys in
 * RemoveConfigurationData. CleanWebConfig deletes every recorded key, so it removes something only
 * if the update step ran earlier on the same instance and found XMLDataPath.
 */
using System; 
using System.Collections; 
using System.Drawing; 
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Se.AlteTec;
using Se.AlteTec.Drawing; 
using Se.AlteTec.Installation;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration; 

namespace ProcessMap.Installation
{
	public class Installation : InstallationBaseClass
	{
		public Installation()
		{
		}

		/// <summary>
		/// XPath of the extension's section; reads and removals append an add element filtered on
		/// its key attribute.
		/// </summary>
		private const string WebConfigSectionBasePath = @"configuration/se.meridium.epi" +
			"Server.extensions/processMapExtension"; 

		/// <summary>
		/// Keys queued by UpdateConfiguration for CleanWebConfig; it is never cleared, so repeated
		/// update runs queue each key again.
		/// </summary>
		private readonly ArrayList RemoveConfigurationData = new ArrayList(); 

		public override void  PerformInstallationStep(InstallationProcedureSteps step)
		{
			InstallationStepEventArgs args = new InstallationStepEventArgs(); 
			switch(step)
			{
				case InstallationProcedureSteps.UpdateConfiguration:
					args.Title = "Update configuration"; 
					// Success is set to true at the end even when XMLDataPath is missing and
					// nothing was migrated.
					args.Success = false; 
					OnInstallationStepStarted(args); 

					// Update configuration file
					{ 
						string xmlDataPath = GetAppSettingsValue("XMLDataPath");
						if(xmlDataPath != null)
						{
							string configurationFile = xmlDataPath + @"\Configuration.xml"; 
							ProcessMapConfiguration cfg; 
							// An existing file keeps its settings; only values present in
							// web.config overwrite them.
							if (File.Exists(configurationFile))
								cfg = ProcessMapConfiguration.GetFromXmlFile(configurationFile);
							else
								cfg = new ProcessMapConfiguration(configurationFile); 
							string val; 
							// Background colors
							val = GetAppSettingsValue("EditorBackgroundColors"); 
							if(val != null) 
								cfg.EditorBackgroundColors = GetColors(val); 
							// Text colors
							val = GetAppSettingsValue("EditorTextColors"); 
							if(val != null) 
								cfg.EditorTextColors = GetColors(val); 
							// Size
							int height = StringUtil.ToInt(GetAppSettingsValue("EditorHeight"), -1);
							if(height > 0) 
								cfg.EditorSize = new Size(cfg.EditorSize.Width, height); 
							int width = StringUtil.ToInt(GetAppSettingsValue("EditorWidth"), -1); 
							if(width > 0) 
								cfg.EditorSize = new Size(width, cfg.EditorSize.Height); 
							// Grid mode
							val = GetAppSettingsValue("GridMode");
							if(val != null) 
								cfg.GridMode = GridModeFactory.Parse(val);
							// Grid size
							int gridSize = StringUtil.ToInt(GetAppSettingsValue("GridSize"), -1); 
							if(gridSize > 0) 
								cfg.GridSize = gridSize; 
							// Image format
							val = GetAppSettingsValue("ProcessMapImageFormat"); 
							if(val != null) 
								cfg.ProcessMapImageFormatExtension = val; 
							// Vertical line
							val = GetAppSettingsValue("VerticalLineXPos");	
							if(val != null) 
							{
								// -2 is the fallback so that -1 and other negative positions are
								// accepted; a literal -2 cannot be told apart from the fallback
								// and is ignored too.
								int pos = StringUtil.ToInt(val, -2); 
								if(pos != -2) 
									cfg.VerticalLineXPos = pos; 
							}
							// Template
							val = GetAppSettingsValue("Templates"); 
							if(val != null) 
							{
								string[] names = val.Split(new char[] {','}); 
								ArrayList res = new ArrayList(); 
								string path = GetAppSettingsValue("SvgImagePath"); 
								foreach(string name in names)
								{
									// Each name maps to SvgImagePath\name.xml without trimming,
									// and templates that fail to load are skipped, so "a,b" with b
									// missing yields one id.
									ProcessMapItemTemplate tmpl = ProcessMapItemTemplate.Load(
										path + @"\" + name + ".xml"); 
									if(tmpl == null) 
										continue; 
									res.Add(tmpl.Id); 
								}
								cfg.SelectedTemplates = (int[])res.ToArray(typeof(int)); 
							}
							// Saved before any key is queued, so web.config entries are marked for
							// removal only after the file is written.
							cfg.SaveToXmlFile(); 

							// Add to the list of config data to remove from web.config
							RemoveConfigurationData.Add("EditorBackgroundColors"); 
							RemoveConfigurationData.Add("EditorTextColors"); 
							RemoveConfigurationData.Add("EditorHeight"); 
							RemoveConfigurationData.Add("EditorWidth"); 
							RemoveConfigurationData.Add("GridMode"); 
							RemoveConfigurationData.Add("GridSize"); 
							RemoveConfigurationData.Add("ProcessMapImageFormat"); 
							RemoveConfigurationData.Add("VerticalLineXPos"); 
							RemoveConfigurationData.Add("Templates"); 
							// Queued for removal although this step never reads it.
							RemoveConfigurationData.Add("EPiWebServicesBasePath"); 
						} 
					}
					
					args.Success = true; 
					OnInstallationStepDone(args); 
					break; 
				case InstallationProcedureSteps.CleanWebConfig:
					args.Title = "Clean up web.config"; 
					args.Success = false; 
					OnInstallationStepStarted(args); 

					// Remove list of configuration registered in RemoveConfigurationData
					// from web.config
					foreach(object o in RemoveConfigurationData)
					{
						string key = o.ToString(); 
						Se.AlteTec.Installation.InstallationHelper.WebConfigurationUtil.RemoveApplicationSettings(
							WebConfigSectionBasePath + "/add[@key='" + key + "']"); 
					}

					args.Success = true; 
					OnInstallationStepDone(args); 
					try
					{
						// Path is relative to the installer's startup folder; WaitForExit blocks
						// until the opened program exits, and any exception is swallowed after the
						// step has already been reported done.
						RunProgram(Application.StartupPath +
							@"\Files\www\Extensions\ProcessMapExtension\whatsNew.txt", null,
							ProcessWindowStyle.Normal);
					}
					catch (Exception) 
					{
					}
					break; 
			}
		}

		private static string[] GetColors(string val)
		{
			// Return null if the value is not set
			if(val == null || val.Length == 0) 
				return null; 
			// Known colours keep their name; others become text without alpha, e.g. R 10, G 20, B
			// 30 gives "RGB(10, 20, 30)".
			Color[] colors = ImageUtil.ParseColors(val);
			string[] res = new string[colors.Length]; 
			for(int i = 0; i < colors.Length; i++)
			{
				Color color = colors[i]; 
				if(color.IsKnownColor) 
					res[i] = color.ToKnownColor().ToString(); 
				else
					res[i] = "RGB(" + color.R + ", " + color.G + ", " + color.B + ")"; 
			}
			return res; 
		}

		private static string GetAppSettingsValue(string key)
		{
			// A null result is treated by callers as a missing setting, leaving the configuration
			// value unchanged.
			return Se.AlteTec.Installation.InstallationHelper.WebConfigurationUtil.GetApplicationSetting(
				WebConfigSectionBasePath + "/add[@key='" + key + "']/@value");
		}

		private static void RunProgram(string filename, string arg, ProcessWindowStyle style)
		{
			Process proc = new Process(); 
			proc.StartInfo.FileName = filename; 
			if(arg != null)
				proc.StartInfo.Arguments = arg; 
			proc.StartInfo.WindowStyle = style; 
			proc.Start(); 
			proc.WaitForExit(); 
		}
	}
}
