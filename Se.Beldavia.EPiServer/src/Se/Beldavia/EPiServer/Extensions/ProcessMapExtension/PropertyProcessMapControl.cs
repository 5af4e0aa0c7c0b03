using System;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;

using EPiServer;
using EPiServer.Core;
using Se.AlteTec.License;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
    /// <summary>
    /// The control of a ProcessMap property. In view mode it shows the map through ProcessViewer,
    /// after Drawer has written the image and image-map files that the page version lacks (page
    /// events delete them), once the licence is valid. In edit mode it writes the map editor with its parameters, the field
    /// that holds the property value, and the button of the copy pop-up, which calls back
    /// &lt;ClientID&gt;SetMap.
    /// </summary>
    public class PropertyProcessMapControl : Control, IPropertyControl, INamingContainer
    {
        private readonly int _pageId;
        private readonly int _workPageId;
        private readonly int _pageFolderId;
        private readonly int _parentPageId;

        /// <summary>
        /// Ids of -1 are unknown (a page without a link).
        /// </summary>
        public PropertyProcessMapControl(int pageId, int workPageId, int pageFolderId, int parentPageId)
        {
            _pageId = pageId;
            _workPageId = workPageId;
            _pageFolderId = pageFolderId;
            _parentPageId = parentPageId;
        }

        public PropertyData PropertyData { get; set; }

        public RenderType RenderType { get; set; }

        /// <summary>
        /// The map's XML file in XMLDataPath: the first field of the value "file.xml|...", null
        /// without a value.
        /// </summary>
        private string MapFile
        {
            get { return PropertyData.Value == null ? null : PropertyData.Value.ToString().Split('|')[0]; }
        }

        /// <summary>
        /// The page version this property belongs to, in the language of the request.
        /// </summary>
        private PageData PageVersion
        {
            get { return _pageId < 0 ? null : DataFactory.Instance.GetPage(new PageReference(_pageId, Math.Max(_workPageId, 0))); }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (RenderType == RenderType.Edit)
            {
                // The field that SetMap fills is posted back with the page.
                string posted = Page.Request.Form[UniqueID];
                if (posted != null)
                {
                    PropertyData.Value = posted.Length == 0 ? null : posted;
                }
            }
            else
            {
                try
                {
                    PluginStartup.ValidateLicense();
                    DrawMissingFiles();
                }
                catch (LicenseException)
                {
                    // Without a licence nothing is drawn; the viewer shows the licence message.
                }
                catch (Exception ex)
                {
                    // Shown like the viewer's own errors, so the page and the viewer still come up.
                    Controls.Add(new LiteralControl("Could not draw processmap. Message: " + HttpUtility.HtmlEncode(ex.Message) + "<br>"));
                }
                Controls.Add(Page.LoadControl(EPiUtil.ProcessMapExtensionVirtualDir + "ProcessViewer.ascx"));
            }
        }

        /// <summary>
        /// Writes the files under the names ProcessViewer reads: "12" in the published folder,
        /// "12_5" in the pending one, with "_sv" added for a language other than the master.
        /// </summary>
        private void DrawMissingFiles()
        {
            PageData page = PageVersion;
            string xml = MapFile == null || page == null ? null : EPiUtil.LoadProcessMap(MapFile);
            if (xml == null)
            {
                return;
            }
            bool published = page.PageLink.WorkID == 0;
            string folder = published ? EPiUtil.PublishedPath : EPiUtil.PendingPath;
            string language = page.IsMasterLanguageBranch ? null : page.LanguageBranch;
            string name = page.PageLink + (language == null ? "" : "_" + language);
            if (!File.Exists(Path.Combine(folder, name + ".html")) || !File.Exists(Path.Combine(folder, name + EPiUtil.Configuration.ProcessMapImageFormatExtension)))
            {
                new Drawer(xml).DrawProcessMap(folder, _pageId.ToString(), published ? null : page.PageLink.WorkID.ToString(), language);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (RenderType != RenderType.Edit)
            {
                base.Render(writer);
                return;
            }
            PageData page = PageVersion;
            string language = page == null ? "" : page.LanguageBranch;
            HttpCookie cookie = Page.Request.Cookies[FormsAuthentication.FormsCookieName];

            writer.Write("<input type=\"hidden\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(PropertyData.ToString()) + "\" />");
            writer.Write("<object id=\"" + ClientID + "_Editor\" width=\"" + EPiUtil.Configuration.EditorSize.Width + "\" height=\"" + EPiUtil.Configuration.EditorSize.Height + "\">");
            WriteParam(writer, "StartPageId", _pageId.ToString());
            WriteParam(writer, "StartWorkPageId", _workPageId.ToString());
            WriteParam(writer, "ProcessMapOriginalFilename", MapFile);
            WriteParam(writer, "ProcessMapNewFilename", "");
            WriteParam(writer, "Language", language);
            WriteParam(writer, "LoadingMessage", EPiUtil.Translate("/ProcessMapExtension/Editor/Loading", "Loading..."));
            WriteParam(writer, "FormsAuthenticateCookieName", FormsAuthentication.FormsCookieName);
            WriteParam(writer, "FormsAuthenticateCookieValue", cookie == null ? "" : cookie.Value);
            WriteParam(writer, "FormsAuthenticateCookiePath", FormsAuthentication.FormsCookiePath);
            WriteParam(writer, "FormsAuthenticateCookieDomain", FormsAuthentication.CookieDomain);
            writer.Write("</object>");

            writer.Write("<script type=\"text/javascript\">function " + ClientID + "SetMap(value) { document.getElementById('" + ClientID + "').value = value; }</script>");
            string popUp = EPiUtil.ProcessMapExtensionVirtualDir + "CopyPopUp.aspx?pageid=" + _pageId + "&clientid=" + ClientID
                + "&lang=" + HttpUtility.UrlEncode(language) + "&uilang=" + HttpUtility.UrlEncode(System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
            writer.Write("<input type=\"button\" value=\"" + HttpUtility.HtmlAttributeEncode(EPiUtil.Translate("/ProcessMapExtension/Copy/Copy", "Copy")) + "\" onclick=\""
                + HttpUtility.HtmlAttributeEncode("window.open('" + HttpUtility.JavaScriptStringEncode(popUp) + "', 'CopyPopUp', 'width=400,height=200');") + "\" />");
        }

        private static void WriteParam(HtmlTextWriter writer, string name, string value)
        {
            writer.Write("<param name=\"" + name + "\" value=\"" + HttpUtility.HtmlAttributeEncode(value ?? "") + "\" />");
        }
    }
}
