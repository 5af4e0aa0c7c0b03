/*
 * Runs an installer that filters the IIS web servers and their folders through each installation
 * step, lists the sites that remain, and installs into the selected one. The steps are built in
 * Main, kept in _steps, and their three events write to the log box. On Install, every step first
 * validates the site, then every step runs for each procedure value. An exception from any step
 * stops the run and is logged.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using Se.AlteTec.DirectoryServices.IIs;
using Se.AlteTec.Installation;

namespace Installer
{
	/// <summary>
	/// The installer program: lists the web sites that the steps accept, validates the chosen one
	/// and runs each step at each InstallationProcedureSteps value in order, logging what the
	/// steps report.
	/// </summary>
	public class InstallerForm : System.Windows.Forms.Form
	{
		private InstallationBaseClass[] _steps;
		private System.Windows.Forms.ListBox listSites;
		private System.Windows.Forms.Button buttonInstall;
		private System.Windows.Forms.TextBox textLog;

		/// <summary>
		/// The argument names the web servers file; by default WebServers.xml beside the program.
		/// </summary>
		[STAThread]
		public static void Main(string[] args)
		{
			// Only the first argument is read; without one, WebServers.xml is looked for in the
			// program folder.
			string webServersFile = args.Length > 0 ? args[0] : Path.Combine(Application.StartupPath, "WebServers.xml");
			InstallationBaseClass[] steps = new InstallationBaseClass[] {
				new EPiServer.Installation.Installation(),
				new ProcessMap.Installation.Installation() };
			Application.EnableVisualStyles();
			Application.Run(new InstallerForm(steps, IIsWebServer.GetWebServers(webServersFile)));
		}

		public InstallerForm(InstallationBaseClass[] steps, IIsWebServer[] servers)
		{
			InitializeComponent();
			_steps = steps;
			foreach (InstallationBaseClass step in steps)
			{
				step.InstallationStepStarted += delegate(object sender, InstallationStepEventArgs e) { Log("Started: " + e.Title); };
				step.InstallationStepDone += delegate(object sender, InstallationStepEventArgs e) { Log((e.Success ? "Done: " : "Done, not successful: ") + e.Title); };
				step.ErrorOccuredInInstallation += delegate(object sender, InstallationStepEventArgs e) { Log(e.Title + ": " + e.Message); };
				// Each step filters what the previous step left, so a server is listed only when
				// every step keeps it.
				servers = step.FilterWebServers(servers);
			}
			foreach (IIsWebServer server in servers)
			{
				// The root folder of each kept server is listed without filtering; only its
				// sub-folders go through FilterWebFolders.
				listSites.Items.Add(new Site(server, server.RootVirtualDir));
				IIsWebFolder[] folders = server.RootVirtualDir.WebFolders;
				foreach (InstallationBaseClass step in steps)
					folders = step.FilterWebFolders(folders);
				foreach (IIsWebFolder folder in folders)
					listSites.Items.Add(new Site(server, folder));
			}
		}

		private void InitializeComponent()
		{
			this.listSites = new System.Windows.Forms.ListBox();
			this.buttonInstall = new System.Windows.Forms.Button();
			this.textLog = new System.Windows.Forms.TextBox();
			this.SuspendLayout();

			this.listSites.Location = new System.Drawing.Point(12, 12);
			this.listSites.Size = new System.Drawing.Size(480, 96);
			this.listSites.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			this.buttonInstall.Location = new System.Drawing.Point(502, 12);
			this.buttonInstall.Size = new System.Drawing.Size(90, 24);
			this.buttonInstall.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonInstall.Text = "Install";
			this.buttonInstall.Click += new System.EventHandler(this.buttonInstall_Click);

			this.textLog.Location = new System.Drawing.Point(12, 118);
			this.textLog.Size = new System.Drawing.Size(580, 300);
			this.textLog.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.textLog.Multiline = true;
			this.textLog.ReadOnly = true;
			this.textLog.ScrollBars = ScrollBars.Vertical;

			this.ClientSize = new System.Drawing.Size(604, 430);
			this.Controls.Add(this.listSites);
			this.Controls.Add(this.buttonInstall);
			this.Controls.Add(this.textLog);
			this.Text = "Process map installation";
			this.ResumeLayout(false);
		}

		private void buttonInstall_Click(object sender, System.EventArgs e)
		{
			Site site = (Site)listSites.SelectedItem;
			if (site == null)
				return;
			Log("Installing into " + site);
			try
			{
				foreach (InstallationBaseClass step in _steps)
					step.ValidateSelectedWebServer(site.Server, site.Folder);
				// This is set only after every step has validated the site, so a validation that
				// throws leaves it unchanged and no step runs.
				InstallationHelper.SelectedWebFolder = site.Folder;
				// Procedure values form the outer loop and steps the inner one. With two steps and
				// values A and B, the order is step1 A, step2 A, step1 B, step2 B.
				foreach (InstallationProcedureSteps value in Enum.GetValues(typeof(InstallationProcedureSteps)))
				{
					foreach (InstallationBaseClass step in _steps)
						step.PerformInstallationStep(value);
				}
				Log("Installation finished.");
			}
			catch (Exception exception)
			{
				// The catch only logs the exception, so steps that already ran are not rolled
				// back.
				Log("Installation stopped: " + exception.Message);
			}
		}

		private void Log(string text)
		{
			textLog.AppendText(text.Replace("\n", Environment.NewLine) + Environment.NewLine);
		}

		/// <summary>
		/// A web folder of a web server, as listed.
		/// </summary>
		private class Site
		{
			public readonly IIsWebServer Server;
			public readonly IIsWebFolder Folder;

			public Site(IIsWebServer server, IIsWebFolder folder)
			{
				Server = server;
				Folder = folder;
			}

			public override string ToString()
			{
				// The list box shows this text for each entry, for example the server name, then
				// the virtual path, then the physical path in parentheses.
				return Server.Name + " " + Folder.VirtualPath + " (" + Folder.PhysicalPath + ")";
			}
		}
	}
}
