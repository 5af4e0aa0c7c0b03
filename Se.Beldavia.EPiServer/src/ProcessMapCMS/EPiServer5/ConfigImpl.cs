/*
 * Adapts EPiServer 5's site settings to IConfig, giving the site root, start page, host and edit
 * URLs, mail server setup, translations and the EPiServer version. Each value is read from
 * Settings.Instance on every call; only the version is cached. The scheduled converter uses one
 * instance for its search start page, the mail's content base and SMTP setup.
 */
using System;
using System.Net.Configuration;
using System.Web.Configuration;

using EPiServer.Core;
using Se.Beldavia.EPiServer.Extensions.ProcessMapExtension;
using ProcessMap.EPiServerX.Common.UserAdapter;
using System.Reflection;

namespace ProcessMapCMS.EPiServer5
{
	public class ConfigImpl : IConfig
	{
		private string _epiVersion; 

		#region IConfig Members

		public string RootDir()
		{
            return EPiServer.Configuration.Settings.Instance.SiteUrl.AbsolutePath;

		}

		public PageReference StartPage()
		{
			return new PageReference(EPiServer.Configuration.Settings.Instance.PageStartId);
		}

		public int StartPageId()
		{
			return EPiServer.Configuration.Settings.Instance.PageStartId;
		}

        public string HostUrl()
        {
            return EPiServer.Configuration.Settings.Instance.SiteUrl.GetLeftPart(UriPartial.Authority);
        }

		public string EditUrl()
		{
            // UIUrl plus "edit" with the leading "~" dropped, so "~/ui/" gives "~/ui/edit" and
            // then "/ui/edit".
            return RemoveTilde(EPiServer.Configuration.Settings.Instance.UIUrl + "edit");
		}

        /// <summary>
        /// Ends with a slash, since callers append the page, such as "default.aspx?id=12".
        /// </summary>
        public string AbsoluteEditUrl()
        {
            return new Uri(EPiServer.Configuration.Settings.Instance.SiteUrl, EditUrl()) + "/";
        }

		public void InitSmtpServer()
		{
			InitSmtpServer(null);
		}

		/// <summary>
		/// The jobs' mails (System.Web.Mail) go to the server that web.config names in
		/// system.net/mailSettings/smtp/network; its port goes on the message, the only place
		/// System.Web.Mail takes one from. Without a host the default server stays.
		/// </summary>
		public void InitSmtpServer(System.Web.Mail.MailMessage message)
		{
			SmtpSection smtp = WebConfigurationManager.GetSection("system.net/mailSettings/smtp") as SmtpSection;
			if (smtp != null && !string.IsNullOrEmpty(smtp.Network.Host))
			{
				System.Web.Mail.SmtpMail.SmtpServer = smtp.Network.Host;
				if (message != null)
				{
					message.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"] = smtp.Network.Port;
				}
			}
		}

		public string Translate(string key, string fallback)
		{
			return EPiServer.Global.EPLang.TranslateFallback(key, fallback); 
		}
		
		public string Translate(string key, string fallback, string language)
		{
			return EPiServer.Global.EPLang.TranslateFallback(key, fallback, language); 
		}

		public string EPiVersion()
		{
			// Cached after the first success; while the field is null the assembly lookup repeats
			// on each call.
			if(_epiVersion == null)
			{
				Assembly ass = Assembly.GetAssembly(typeof(EPiServer.DataFactory));
				if(ass != null)
				{
					_epiVersion = ass.GetName().Version.ToString(); 
				}
			}
			return _epiVersion;    
		}

		public string EPiStylePath()
		{
			// RootDir is the site URL's path, so a site URL ending in "/site/" gives
			// "/site/App_Themes/Default/Styles/".
			return this.RootDir() + "App_Themes/Default/Styles/";
		}
		#endregion

		#region IConfig Members
		public void NotifyListeners(int type, int id)
		{
		}

        private string RemoveTilde(string url)
        {
            // Only a "~/" prefix is cut, keeping its "/"; any other string is returned unchanged.
            if (url.StartsWith("~/")) { return url.Substring(1); }
            return url;
        }

        #endregion
    }
}
