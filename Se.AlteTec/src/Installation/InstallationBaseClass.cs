using System;
using System.Collections.Specialized;
using System.Configuration;

using Se.AlteTec.DirectoryServices.IIs;

namespace Se.AlteTec.Installation
{
	/// <summary>
	/// An installation step. The installer calls PerformInstallationStep for each
	/// InstallationProcedureSteps value in order, after the chosen web folder has passed
	/// ValidateSelectedWebServer; the step reports its progress through the three events.
	/// </summary>
	public abstract class InstallationBaseClass
	{
		private NameValueCollection _installationConfiguration = ConfigurationManager.AppSettings;

		public event EventHandler<InstallationStepEventArgs> InstallationStepStarted;
		public event EventHandler<InstallationStepEventArgs> InstallationStepDone;
		public event EventHandler<InstallationStepEventArgs> ErrorOccuredInInstallation;

		/// <summary>
		/// The installer's settings, by default the appSettings of its own configuration file.
		/// An absent setting reads as null.
		/// </summary>
		public NameValueCollection InstallationConfiguration
		{
			get { return _installationConfiguration; }
			set { _installationConfiguration = value; }
		}

		public virtual void PerformInstallationStep(InstallationProcedureSteps step)
		{
		}

		/// <summary>
		/// Throws to reject the chosen web folder; the message is shown to the user.
		/// </summary>
		public virtual void ValidateSelectedWebServer(IIsWebServer server, IIsWebFolder folder)
		{
		}

		/// <summary>
		/// Returns the web servers the installer offers. All by default.
		/// </summary>
		public virtual IIsWebServer[] FilterWebServers(IIsWebServer[] servers)
		{
			return servers;
		}

		/// <summary>
		/// Returns the web folders the installer offers. All by default.
		/// </summary>
		public virtual IIsWebFolder[] FilterWebFolders(IIsWebFolder[] folders)
		{
			return folders;
		}

		protected void OnInstallationStepStarted(InstallationStepEventArgs e)
		{
			if (InstallationStepStarted != null)
				InstallationStepStarted(this, e);
		}

		protected void OnInstallationStepDone(InstallationStepEventArgs e)
		{
			if (InstallationStepDone != null)
				InstallationStepDone(this, e);
		}

		protected void OnErrorOccuredInInstallation(InstallationStepEventArgs e)
		{
			if (ErrorOccuredInInstallation != null)
				ErrorOccuredInInstallation(this, e);
		}
	}
}
