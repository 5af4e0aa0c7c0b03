/*
 * Extends the base installer with handling for an EPiServer site. FilterWebServers and
 * FilterWebFolders keep only the IIS servers and folders whose installed EPiServer version lies
 * within the optional minimum and maximum read from the installation configuration, and
 * ValidateSelectedWebServer applies the same check to the chosen folder. PerformInstallationStep
 * then reacts to the steps the base class reports. After verification it reads the site's version
 * and merges assembly binding redirects into the web configuration. When files are copied it runs
 * bundled SQL scripts against the site database, using the connection string from DataFactory, and
 * after assemblies are copied it puts admin, edit and theme files into folders the user confirms.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Se.AlteTec.DirectoryServices.IIs;
using Se.AlteTec.Installation;
using Se.AlteTec.IO;

namespace EPiServer.Installation
{
	public class Installation : InstallationBaseClass
	{
		#region Constants
		public const string CONFIGURATION_EPISERVERMINVERSION = "EPiServerMinVersion";
		public const string CONFIGURATION_EPISERVERMAXVERSION = "EPiServerMaxVersion";
		#endregion
		#region Attributes
		/// <summary>
		/// Created in the VERIFICATION_COMPLETED step for the selected web folder and read by
		/// GetVersionCompabilityString, so it stays null until that step has run.
		/// </summary>
		private Se.Beldavia.EPiServer.Data.EPiUtil	EPiUtil;
		#endregion
		#region Properties
		private System.Version _minVersion;
		/// <summary>
		/// The flag records that the lookup has been made, so a missing key is read only once and
		/// leaves _minVersion null, which means no lower bound.
		/// </summary>
		private bool _minVersionChecked=false;
		private System.Version MinVersion
		{
			get
			{
				if (!_minVersionChecked)
				{
					// The flag is set before parsing, so if the configured text cannot be parsed
					// the first read throws and later reads return null.
					_minVersionChecked=true;
					string version = this.InstallationConfiguration[CONFIGURATION_EPISERVERMINVERSION];
					if (version!=null)
						_minVersion = new System.Version(version);
				}
				return _minVersion;
			}
		}
		private System.Version _maxVersion;
		/// <summary>
		/// Works like the minimum: a missing key leaves _maxVersion null, which means no upper
		/// bound.
		/// </summary>
		private bool _maxVersionChecked=false;
		private System.Version MaxVersion
		{
			get
			{
				if (!_maxVersionChecked)
				{
					_maxVersionChecked=true;
					string version = this.InstallationConfiguration[CONFIGURATION_EPISERVERMAXVERSION];
					if (version!=null)
						_maxVersion = new System.Version(version);
				}
				return _maxVersion;
			}
		}
		#endregion
		#region Public members
		/// <summary>
		/// Steps not named in the switch do nothing. The file-copy and assembly steps raise the
		/// base started event with Success false, raise the error event on failure, and always
		/// finish with the done event.
		/// </summary>
		public override void PerformInstallationStep( InstallationProcedureSteps step)
		{
			InstallationStepEventArgs stepEvent = new InstallationStepEventArgs();

			switch (step)
			{
				case (InstallationProcedureSteps.VERIFICATION_COMPLETED): // Now the installation has been verified
					// EPiUtil must be set before GetVersionCompabilityString, which reads its
					// EPiVersion.
					EPiUtil = new Se.Beldavia.EPiServer.Data.EPiUtil(InstallationHelper.SelectedWebFolder.PhysicalPath);
					string config = GetVersionCompabilityString();
					InstallationHelper.WebConfigurationUtil.MergeXmlData(config);
					break;
				case (InstallationProcedureSteps.COPY_FILES):
					// The scripts come from a "Files\Database EPi" folder beside the installer
					// executable; if it is missing, the step raises no events at all.
					System.IO.DirectoryInfo dbFilesDir = new DirectoryInfo(Application.StartupPath + @"\Files\Database EPi");
					if (!dbFilesDir.Exists)
					{
						// dont do anything if the "Database EPi" dir doesnt exist
						break;
					}

					// need to count our files for all scripts, 
					// because if there are no sql files then we dont have to

					int fileCount=0;
					// .sql files are counted in the folder itself and in its procedures and tables
					// subfolders; for example 0 + 3 + 2 gives 5 and the scripts run, while a total
					// of 0 skips the step silently.
					string[] fi = System.IO.Directory.GetFiles(dbFilesDir.FullName, "*.sql");
					if (fi != null)
						fileCount += fi.Length;

					// are there any file in the "procedures" folder?
					if ( System.IO.Directory.Exists( dbFilesDir.FullName + "/procedures" ) )
					{
						fi = System.IO.Directory.GetFiles( dbFilesDir.FullName + "/procedures", "*.sql");
						if (fi != null)
							fileCount += fi.Length;
					}

					// are there any file in the "tables" folder?
					if ( System.IO.Directory.Exists( dbFilesDir.FullName + "/tables" ) )
					{
						fi = System.IO.Directory.GetFiles( dbFilesDir.FullName + "/tables", "*.sql");
						if (fi != null)
							fileCount += fi.Length;
					}

					// no sql files found, return;
					if (fileCount==0)
						break;

					stepEvent.Title = "Add data to EPiServer database";
					// Success starts false, so every path that leaves through a catch reports the
					// step as failed.
					stepEvent.Success = false;
					base.OnInstallationStepStarted(stepEvent);
					try
					{
						System.Data.SqlClient.SqlConnection epiConn;
						string connStr;
						// The inner catch handles only WebConfigEncryptedException, raised when
						// the user cancels the connection-string dialog. Any other failure, such
						// as a missing connection string or a false result from the scripts,
						// reaches the outer catch with its message and stack trace.
						try
						{
							// This can show a modal dialog when the configured string begins with
							// ENCRYPTED.
							connStr = DataFactory.Instance.GetEPiConnection();
							epiConn = new System.Data.SqlClient.SqlConnection(connStr);

							// A false result from RunInstallationScript is turned into an
							// exception so that the outer catch reports it.
							if (!Se.AlteTec.Data.SqlUtil.RunInstallationScript(epiConn, dbFilesDir))
								throw new Exception("Failed to run EPiDB Installation scripts.");
							stepEvent.Success = true;
						}
						catch (WebConfigEncryptedException)
						{
							stepEvent.Message = "Error : Failed to run EPiDB Installation scripts since connection string is encrypted.";
							base.OnErrorOccuredInInstallation(stepEvent);
						}				
					}
					catch (System.Exception exception)
					{
						stepEvent.Message = "Error : " + exception.Message + "\n\n" + exception.StackTrace;
						base.OnErrorOccuredInInstallation(stepEvent);
					}

					// Raised whether or not an error event came first, so the done event closes
					// every started step.
					base.OnInstallationStepDone(stepEvent);
					break;
				case (InstallationProcedureSteps.COPY_ASSEMBLIES): // Now all assemblies has been copied to the installation folders
					// One list collects copy failures from the admin, edit and theme copies;
					// CopyDirectory adds failed paths to it instead of stopping.
					List<String>	filesFailed = new List<string>();

					stepEvent.Title = "Copy files for epi";
					stepEvent.Success = false;
					base.OnInstallationStepStarted(stepEvent);
					try
					{
						// ADMIN
						if ( System.IO.Directory.Exists( Application.StartupPath + @"\Files\EPsAdminDir" ) )
						{
							// get parameterized name for epserver admin folder
							string adminFolderName = Se.AlteTec.Installation.InstallationHelper.WebConfigurationUtil.GetApplicationSetting( "EPsAdminDir" );
							
							// no record of setting, hardcode a name option
							if ( adminFolderName == null || adminFolderName.Length == 0 )
							{
								// hardcode
								adminFolderName = "admin";
							}

							// remove leading "/"
							if ( adminFolderName.StartsWith( "/" ) )
							{
								// A missing or empty EPsAdminDir setting falls back to "admin".
								// One leading slash is removed here and one trailing slash below,
								// and the name is then lowercased, so "/EPiUI/Admin/" becomes
								// "epiui/admin".
								adminFolderName = adminFolderName.Substring( 1 );
							}

							// remove trailing "/"
							if ( adminFolderName.EndsWith( "/" ) )
							{
								adminFolderName = adminFolderName.Substring( 0, adminFolderName.Length - 1 );
							}

							// make lower case
							adminFolderName = adminFolderName.ToLower();
							// check for existing directory
							string folderTarget = new DirectoryInfo(Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.PhysicalPath).FullName + "\\" + adminFolderName;
							// The default target is the site's physical path plus the folder name.
							// A virtual folder whose path, with one leading slash removed and
							// lowercased, equals that name replaces it, and the break makes the
							// first match win.
							if ( Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.WebFolders != null )
								foreach (IIsWebFolder folder in Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.WebFolders)
								{
									// get virtual path
									string virtualPath = folder.VirtualPath;

									// Folders without a virtual path are skipped, not compared.
									if ( virtualPath != null )
									{
										// remove leading "/"
										if ( virtualPath.StartsWith( "/" ) )
										{
											virtualPath = virtualPath.Substring( 1 );
										}

										// test if virtual path matches admin folder name
										if ( virtualPath.ToLower().Equals( adminFolderName ) )
										{
											// this is the physical path for "admin"
											folderTarget = folder.PhysicalPath;
											break ;
										}
									}
								}
							
							// dialog header
							EPiServer.Installation.Controls.VerifyFolderLocationDialogControl adminDlg  = new EPiServer.Installation.Controls.VerifyFolderLocationDialogControl();
							adminDlg.DialogTitle = "Verify admin location";
							adminDlg.ConfirmationText = "Some files need to be added to the \"admin\" path of EPiServer." + System.Environment.NewLine +
									"Please verify that the location below is correct." + System.Environment.NewLine +
									"If not, please enter the correct path to the admin-folder.";
							// The dialog opens with the guessed path, and whatever path it holds
							// when it closes becomes the copy target.
							adminDlg.SelectedPath = folderTarget;
							adminDlg.ShowDialog();
							folderTarget = adminDlg.SelectedPath;
										
							IOUtil.CopyDirectory( Application.StartupPath + @"\Files\EPsAdminDir", folderTarget, true, true, filesFailed);
						}
						
						// EDIT
						if ( System.IO.Directory.Exists( Application.StartupPath + @"\Files\EPsEditDir" ) )
						{
							// get parameterized name for epserver edit folder
							string editFolderName = Se.AlteTec.Installation.InstallationHelper.WebConfigurationUtil.GetApplicationSetting( "EPsEditDir" );
							
							// no record of setting, hardcode a name option
							if ( editFolderName == null || editFolderName.Length == 0 )
							{
								// hardcode
								editFolderName = "edit";
							}

							// remove leading "/"
							if ( editFolderName.StartsWith( "/" ) )
							{
								// Same normalisation as for the admin folder, with EPsEditDir as
								// the setting and "edit" as the fallback name.
								editFolderName = editFolderName.Substring( 1 );
							}

							// remove trailing "/"
							if ( editFolderName.EndsWith( "/" ) )
							{
								editFolderName = editFolderName.Substring( 0, editFolderName.Length - 1 );
							}

							// make lower case
							editFolderName = editFolderName.ToLower();
							// check for existing directory
							string folderTarget = new DirectoryInfo(Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.PhysicalPath).FullName + "\\" + editFolderName;
							// The edit target is chosen from the virtual folders in the same way
							// as the admin target.
							if ( Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.WebFolders != null )
								foreach (IIsWebFolder folder in Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.WebFolders)
								{
									// get virtual path
									string virtualPath = folder.VirtualPath;

									if ( virtualPath != null )
									{
										// remove leading "/"
										if ( virtualPath.StartsWith( "/" ) )
										{
											virtualPath = virtualPath.Substring( 1 );
										}

										// test if virtual path matches edit folder name
										if ( virtualPath.ToLower().Equals( editFolderName ) )
										{
											// this is the physical path for "edit"
											folderTarget = folder.PhysicalPath;
											break ;
										}
									}
								}
							
							// dialog header
							EPiServer.Installation.Controls.VerifyFolderLocationDialogControl adminDlg  = new EPiServer.Installation.Controls.VerifyFolderLocationDialogControl();
							adminDlg.DialogTitle = "Verify edit location";
							adminDlg.ConfirmationText = "Some files need to be added to the \"edit\" path of EPiServer." + System.Environment.NewLine +
								"Please verify that the location below is correct." + System.Environment.NewLine +
								"If not, please enter the correct path to the edit-folder.";
							// As for admin, the path left in the dialog after it closes is used as
							// the target.
							adminDlg.SelectedPath = folderTarget;
							adminDlg.ShowDialog();
							folderTarget = adminDlg.SelectedPath;
										
							IOUtil.CopyDirectory( Application.StartupPath + @"\Files\EPsEditDir", folderTarget, true, true, filesFailed);
						}
						
						if (filesFailed.Count > 0)
						{
							// The message gives the count and then one path per line, for example
							// "2 files failed to copy:" followed by two paths. Throwing here stops
							// the step before the lang and theme work.
							string fileFailedMessage = filesFailed.Count + " files failed to copy:";
							for (int i = 0; i < filesFailed.Count; i++)
								fileFailedMessage += System.Environment.NewLine + filesFailed[i];

							throw new Exception(fileFailedMessage);
						}
						
						// change last modified date on a file in the "lang" folder to ensure control/module languages works the first time
						System.IO.DirectoryInfo LangDirInfo = new DirectoryInfo(new DirectoryInfo(Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.PhysicalPath).FullName + @"\lang");
						// Only the first .xml file that GetFiles returns is touched, and a failure
						// to set its time does not fail the step.
						if ( LangDirInfo.Exists )
						{
							// get array of xml files
							System.IO.FileInfo[]	FileInfoArray = LangDirInfo.GetFiles( "*.xml" );
							if ( FileInfoArray != null && FileInfoArray.Length > 0 )
							{
								// change file timestamp
								try
								{
									FileInfoArray[0].LastWriteTime = System.DateTime.Now ;
								}
								catch // just eat it if we can not change the timestamp
								{

								}
							}
						}

						// Copy the App_Theme folder
						if ( System.IO.Directory.Exists( Application.StartupPath + @"\Files\App_ThemesDir" ) )
						{
							// Theme files go into App_Themes under the site's physical path.
							string folderTarget = Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.PhysicalPath + "/App_Themes";
										
							IOUtil.CopyDirectory( Application.StartupPath + @"\Files\App_ThemesDir", folderTarget, true, true, filesFailed);
						}
						
						// Any earlier failures have already thrown, so entries found here can only
						// come from the theme copy.
						if (filesFailed.Count > 0)
						{
							string fileFailedMessage = filesFailed.Count + " files failed to copy:";
							for (int i = 0; i < filesFailed.Count; i++)
								fileFailedMessage += System.Environment.NewLine + filesFailed[i];

							throw new Exception(fileFailedMessage);
						}

						// Reached only when no copy or script work threw.
						stepEvent.Success = true;
					}
					catch (System.Exception exception)
					{
						stepEvent.Message = "Error : " + exception.Message + "\n\n" + exception.StackTrace;
						base.OnErrorOccuredInInstallation(stepEvent);
					}

					base.OnInstallationStepDone(stepEvent);
					break;
			}
		}

		/// <summary>
		/// Turns any exception from ValidateWebFolder into false, so the filters can drop a folder
		/// without stopping the scan.
		/// </summary>
		private bool IsWebFolderCompatible(Se.AlteTec.DirectoryServices.IIs.IIsWebFolder folder)
		{
			try
			{
				this.ValidateWebFolder(folder.PhysicalPath);
				return true;
			}
			catch
			{}
			return false;
		}

		/// <summary>
		/// Throws ApplicationException with a user-facing message when the folder is not acceptable
		/// and returns normally otherwise.
		/// </summary>
		private void ValidateWebFolder(string folder)
		{
			System.Version episerverVersion;
			try
			{
				Se.Beldavia.EPiServer.Data.EPiUtil	epi = new Se.Beldavia.EPiServer.Data.EPiUtil(folder);
				// Any failure to create EPiUtil or to parse its version is reported as EPiServer
				// not being installed.
				episerverVersion = new System.Version(epi.EPiVersion);
			}
			catch
			{
				throw new ApplicationException("EPiServer is not installed on this website");
			}
			if (MinVersion!=null && MinVersion>episerverVersion)
				throw new ApplicationException("This installation is restricted to EPiServer version " + MinVersion + " or greater.\nThis webserver has EPiServer version " + episerverVersion + " installed.");
			if (MaxVersion!=null && MaxVersion<episerverVersion)
				throw new ApplicationException("This installation is restricted to EPiServer version " + MaxVersion + " or lower.\nThis webserver has EPiServer version " + episerverVersion + " installed.");
		}
		#endregion
		/// <summary>
		/// The server argument is not used; only the folder's physical path is validated, and the
		/// exception message reaches the caller.
		/// </summary>
		public override void ValidateSelectedWebServer(Se.AlteTec.DirectoryServices.IIs.IIsWebServer server, Se.AlteTec.DirectoryServices.IIs.IIsWebFolder folder)
		{
			ValidateWebFolder(folder.PhysicalPath);
		}

		/// <summary>
		/// Will scan the list of web servers and remove element that dont have a valid
		/// combination of web servers
		/// </summary>
		/// <param name="servers">All existing servers</param>
		/// <returns>A set of servers where at least one web folder consistst of comatible web servers</returns>
		public override IIsWebServer[] FilterWebServers(IIsWebServer[] servers)
		{
			// A server is kept if its root virtual folder passes the version check, or otherwise
			// if at least one folder directly under the root passes.
			ArrayList filteredList = new ArrayList();
			foreach (IIsWebServer server in servers)
			{
				IIsWebFolder root = (IIsWebFolder)server.RootVirtualDir;
				if (this.IsWebFolderCompatible(root))
				{
					filteredList.Add(server);
					continue;
				}
				IIsWebFolder[] folders = FilterWebFolders(root.WebFolders);
				if (folders!=null && folders.Length>0)
					filteredList.Add(server);
			}
			return (IIsWebServer[])filteredList.ToArray( typeof(IIsWebServer) );
		}

		/// <summary>
		/// Will scan the list of web folders and remove element that dont have a valid
		/// combination of web folders
		/// </summary>
		/// <param name="folders">All existing folders</param>
		/// <returns>A set of folders where at least one web folder consistst of comatible web servers</returns>
		public override IIsWebFolder[] FilterWebFolders(IIsWebFolder[] folders)
		{
			ArrayList filteredList = new ArrayList();
			foreach (IIsWebFolder folder in folders)
			{
				if (IsWebFolderCompatible(folder))
					filteredList.Add(folder);
			}
			return (IIsWebFolder[])filteredList.ToArray( typeof(IIsWebFolder) );
		}

		/// <summary>
		/// Builds XML for MergeXmlData that redirects any 4.x reference to the EPiServer and
		/// EPiServer.Scheduler assemblies to the version EPiUtil reads from the site, so EPiUtil
		/// must already be set.
		/// </summary>
		private string GetVersionCompabilityString()
		{
			string config = @"
				<configuration>			
					<runtime>
						<assemblyBinding xmlns=""urn:schemas-microsoft-com:asm.v1"">
							<dependentAssembly>
								<assemblyIdentity name=""EPiServer"" publicKeyToken=""8fe83dea738b45b7"" culture=""neutral"" _uniqueElementInParent=""""/>
								<bindingRedirect oldVersion=""4.0.0.0-4.65535.65535.65535"" newVersion=""" + this.EPiUtil.EPiVersion + @""" />
							</dependentAssembly>
							<dependentAssembly>
								<assemblyIdentity name=""EPiServer.Scheduler"" publicKeyToken=""8fe83dea738b45b7"" culture=""neutral"" _uniqueElementInParent=""""/>
								<bindingRedirect oldVersion=""4.0.0.0-4.65535.65535.65535"" newVersion=""" + this.EPiUtil.EPiVersion + @""" />
							</dependentAssembly>
						</assemblyBinding> 
					</runtime>
				</configuration>
";
			return config;
		}

		/// <summary>
		/// Returns "" when either argument is null or empty. Otherwise every occurrence of siteUrl
		/// is removed from uiUrl and the rest is appended to the site's physical path after a "/",
		/// so "site/" and "site/ui" give the physical path plus "/ui".
		/// </summary>
		private static string GetPhysicalPath(string siteUrl, string uiUrl)
		{
			if (string.IsNullOrEmpty(uiUrl)||string.IsNullOrEmpty(siteUrl))
			{
				return "";
			}
			string path = uiUrl;
			if (path.Contains(siteUrl))
			{
				path = uiUrl.Replace(siteUrl, "");
			}
							
			return Se.AlteTec.Installation.InstallationHelper.SelectedWebFolder.PhysicalPath + "/" + path;
		}
	}
}
