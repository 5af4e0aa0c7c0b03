/*
 * Builds the admin client application URL and redirects the browser to it. When a "Debug" request
 * value is present, the page shows the URL instead of redirecting.
 */
using System;
using System.Web.UI;
using ProcessMap.Server;
using System.Web.UI.WebControls;

namespace ProcessMap.EpiserverX.Common.Extensions.ProcessMapExtension.Client
{
	public class OpenAdminClientPage : System.Web.UI.Page
	{
		#region Event handlers

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			string url = ClientUtil.GetClientApplicationUrl(null, ClientApplication.Admin, null, null);
			if (!string.IsNullOrEmpty(Request["Debug"]))
			{
				Literal lit = new Literal();
				lit.Text = "Url: " + url;
				Controls.Add(lit);
			}
			else
				Response.Redirect(url);
		}

		#endregion
	}
}
