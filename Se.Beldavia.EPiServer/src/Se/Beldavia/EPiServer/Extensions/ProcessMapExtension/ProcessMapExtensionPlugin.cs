/*
 * Registers ProcessMapExtension.aspx as the "ProcessMap" entry in the EPiServer admin menu through
 * the GuiPlugIn attribute. The control itself does nothing, because its Load handler is empty.
 */
using System;
using EPiServer.PlugIn;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
	[GuiPlugIn(DisplayName = "ProcessMap", Description = "Beldavia ProcessMap", Area = PlugInArea.AdminMenu, Url = "~/Extensions/ProcessMapExtension/ProcessMapExtension.aspx", LanguagePath = "/lang")]
	
	public abstract class ProcessMapExtensionPlugin : System.Web.UI.UserControl
	{
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		private void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
