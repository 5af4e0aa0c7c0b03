namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
    using System;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using System.IO;
    using Se.AlteTec.License;
    using global::EPiServer.DataAbstraction;
    using global::EPiServer.Core;
    using global::EPiServer;
    using Se.AlteTec;
    using Se.Beldavia.EPiServer.Extensions;

    /// <summary>
    /// Shows a saved process map image with its image map and link menus, resolving page
    /// placeholders in the stored HTML at view time.
    /// </summary>
    public class ProcessViewer : System.Web.UI.UserControl
    {
        protected System.Web.UI.WebControls.Image ProcessMapImage;
        protected System.Web.UI.WebControls.Literal LayersMap;
        protected System.Web.UI.WebControls.PlaceHolder ProcessMapLabel;
        public string ProcessID;
        protected global::EPiServer.Web.WebControls.Translate Translate1;
        protected global::EPiServer.Web.WebControls.Translate Translate2;
        protected global::EPiServer.Web.WebControls.Translate Translate3;

        /// <summary>
        /// Provides current process map page link.
        /// </summary>
        private PageReference CurrentProcessMap = new PageReference();
        /// <summary>
        /// These fields belong to this instance, and InitiateProcessMap
        /// sets them on each load.
        /// </summary>
        private string ProcessMapPath = "";
        private string ProcessMapVirtualDir = "";
        public int MenuOpacity
        {
            get { return EPiUtil.Configuration.MenuOpacity; }
        }

        /// <summary>
        /// Handles the Load event of the Page control. Checks for basic permission, 
        /// loades menu and process map.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                PluginStartup.ValidateLicense();
            }
            catch (LicenseException lex)
            {
                this.Controls.Add(new LiteralControl(lex.Message));
                return;
            }

            string setupError = EPiUtil.CheckFilePaths();
            if (setupError != "")
            {
                this.Controls.Add(new LiteralControl("<b style=\"color:red\">" + setupError + "</b><br>"));
                return;
            }

            // A page with no XMLDefinition property hides the whole control without an error.
            if (!SetProcessMapPage())
            {
                this.ProcessMapLabel.Visible = false;
                return;
            }

            try
            {
                InitiateProcessMap();
            }
            catch (EPiErrorException eepi)
            {
                EnsureChildControls();
                this.LayersMap.Text = eepi.Message;
                this.ProcessMapImage.Visible = false;
            }
            catch (Exception ex)
            {
                EnsureChildControls();
                // Only the encoded exception message is written into the page output.
                this.LayersMap.Text = "Could not load processmap. Message: " + HttpUtility.HtmlEncode(ex.Message);
                this.ProcessMapImage.Visible = false;
            }
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValueXmlPath">The default value XML path.</param>
        /// <param name="pageData">The page data.</param>
        /// <returns></returns>
        private object GetPropertyValue(string propertyName, string defaultValueXmlPath, PageData pageData)
        {
            PropertyData PropData = pageData.Property[propertyName];
            if (PropData == null || PropData.Value == null)
            {
                if (defaultValueXmlPath == null)
                    return null;
                if (defaultValueXmlPath == "")
                    return "";

                return EPiUtil.Translate(defaultValueXmlPath);
            }

            return PropData.Value;
        }

        /// <summary>
        /// Gets the property value string.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="defaultValueXmlPath">The default value XML path.</param>
        /// <param name="pageData">The page data.</param>
        /// <returns></returns>
        private string GetPropertyValueString(string propertyName, string defaultValueXmlPath, PageData pageData)
        {
            object tres = GetPropertyValue(propertyName, defaultValueXmlPath, pageData);
            return (tres == null ? null : tres.ToString());
        }

        /// <summary>
        /// Defines the page to show map from and provides CurrentPage which should be set before call InitiateProcessMap
        /// </summary>
        /// <returns></returns>
        private bool SetProcessMapPage()
        {
            PageReference newProcessMapPage;
            // Priority: the processid query value, then a ProcessID set on the control, then the
            // current page.
            if (Request.QueryString["processid"] != null)
            {
                ProcessID = Request.QueryString["processid"];
                newProcessMapPage = new PageReference(System.Convert.ToInt32(ProcessID));
            } 
            else if (ProcessID != null) // ProcessID is set manually
            {
                newProcessMapPage = new PageReference(System.Convert.ToInt32(ProcessID));
            } 
            else
            {
                newProcessMapPage = ((PageBase)this.Page).CurrentPage.PageLink;
            }
            this.CurrentProcessMap = newProcessMapPage;

            //verify definiton parameter
            PageData PageData = DataFactory.Instance.GetPage(this.CurrentProcessMap);
            // Only checks that the property exists; an empty value still returns true.
            if (PageData.Property["XMLDefinition"] == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Gets the CurrentProcessMap property, loads the map image and the html layers with their links.
        /// </summary>
        private void InitiateProcessMap()
        {
            string random = "";
            string LanguageBranch = "";

            // generate new random by using Guid.tostring   
            string curr_Page = this.CurrentProcessMap.ToString();
            // A page reference that has an underscore in its text form counts as pending work and
            // reads from the pending folder; otherwise the published folder is used.
            if (curr_Page.Split('_').Length == 1)
            {
                ProcessMapPath = EPiUtil.PublishedPath;
                ProcessMapVirtualDir = EPiUtil.PublishedVirtualDir;
                // A new Guid on each request makes the image URL unique, so browsers do not show a
                // cached older image.
                random = "?definitionId=" + Guid.NewGuid().ToString();
            }
            else // pending
            {
                ProcessMapPath = EPiUtil.PendingPath;
                ProcessMapVirtualDir = EPiUtil.PendingVirtualDir;
                random = "?definitionId=" + Guid.NewGuid().ToString();
            }

            PageData MapPage = DataFactory.Instance.GetPage(this.CurrentProcessMap);

            // Trigger ProcessMap On eventhandler for user avtice in structure support
            if(MapPage.IsMasterLanguageBranch)
            {                
                EventFunctions.OnView(this.CurrentProcessMap.ToString()); // OnView EventHandler
            }
            else
            {
                EventFunctions.OnView(this.CurrentProcessMap.ToString(), MapPage.LanguageID ); // OnView EventHandler
                // Non-master languages add _<language> to the file name, matching the names
                // written by Drawer.DrawProcessMap.
                LanguageBranch = "_" + MapPage.LanguageBranch; ;
            }
            this.ProcessMapImage.ImageUrl = ProcessMapVirtualDir + "/" + MapPage.PageLink + LanguageBranch + EPiUtil.Configuration.ProcessMapImageFormatExtension + random;
            
            StreamReader SR = new StreamReader(Path.Combine(ProcessMapPath, MapPage.PageLink + LanguageBranch + ".html"));
            string MapText = SR.ReadToEnd();
            SR.Close();

            // Content links go first because their marker is not one of the MAP or DOCUMENT
            // markers handled next.
            ReplaceContentLinksMaps(ref MapText);
            ReplaceLinks(ref MapText, "map");
            ReplaceLinks(ref MapText, "document");
            this.LayersMap.Text = MapText;
        }

        /// <summary>
        /// Iterates over the html layers and replaces the ids with actual link (from Epi DB) and link name
        /// </summary>
        /// <param name="HtmlLayers">The actual html string to be edited</param>
        /// <param name="key">The key which we want to translate. This key are special maps only interested in Epi DB id.</param>
        private void ReplaceLinks(ref string HtmlLayers, string key)
        {
            int startPos = 0;
            // The markers in the stored HTML are upper case, so the key is raised to match, for
            // example map gives PROCESSMAPLINKURLMAP_.
            key = key.ToUpper();

            while (true)
            {
                int pageid;
                
                try
                {
                    // GetIDForText throws when no marker remains, so the exception is the normal
                    // way out of this loop.
                    pageid = GetIDForText(HtmlLayers, "PROCESSMAPLINKURL" + key + "_", ref startPos);

                }
                catch
                {
                    break;
                }
                string URL = "";
                string Name = "";
                bool notPublished = false;

                try
                {
                    PageData mapPageData = DataFactory.Instance.GetPage(new PageReference(pageid));
                    URL = DataFactory.Instance.GetPage(new PageReference(pageid)).LinkURL;
                    Name = GetPageLinkName(pageid);
                    bool isPublished = mapPageData.CheckPublishedStatus(PagePublishedStatus.Published);
                    if (!isPublished)
                    {
                        notPublished = true;
                    }
                }
                catch
                {
                    notPublished = true;
                }

                // Pages that are missing, fail to load or are not published get a dead link and a
                // fixed label instead of being dropped.
                if (notPublished)
                {
                    URL = "#";
                    Name = "> page unavailable <";
                }

                // Every copy of this id is replaced, so each page id is resolved once however
                // often it appears.
                HtmlLayers = HtmlLayers.Replace("PROCESSMAPLINKTEXT" + key + "_" + pageid.ToString(), HttpUtility.HtmlEncode(Name));
                HtmlLayers = HtmlLayers.Replace("PROCESSMAPLINKURL" + key + "_" + pageid.ToString(), HttpUtility.HtmlEncode(URL));
            }
        }

        /// <summary>
        /// Iterates over the html layers and replaces the ids with actual content link (form EPiDB) and link name
        /// </summary>
        /// <param name="HtmlLayers">The HTML layers.</param>
        private void ReplaceContentLinksMaps(ref string HtmlLayers)
        {
            int startPos = 0;
            while (true)
            {
                int pageid;

                try
                {
                    pageid = GetIDForText(HtmlLayers, "PROCESSMAPCONTENTLINKURLDOCUMENT_", ref startPos);
                }
                catch
                {
                    break;
                }

                string URL = "";
                string Name = "";
                bool notPublished = false;

                try
                {
                    PageData mapPageData = DataFactory.Instance.GetPage(new PageReference(pageid));
                    URL = GetContentPageLinkUrl(pageid);
                    Name = GetContentPageLinkName(pageid);
                    bool isPublished = mapPageData.CheckPublishedStatus(PagePublishedStatus.Published);
                    if (!isPublished)
                    {
                        notPublished = true;
                    }
                }
                catch
                {
                    notPublished = true;
                }

                if (notPublished)
                {
                    URL = "#";
                    Name = "> page unavailable <";
                }

                HtmlLayers = HtmlLayers.Replace("PROCESSMAPCONTENTLINKTEXTDOCUMENT_" + pageid.ToString(), HttpUtility.HtmlEncode(Name));
                HtmlLayers = HtmlLayers.Replace("PROCESSMAPCONTENTLINKURLDOCUMENT_" + pageid.ToString(), HttpUtility.HtmlEncode(URL));
            }
        }


        #region Handle linking from Layers

        /// <summary>
        /// Gets the content page link URL.
        /// </summary>
        /// <param name="pageid">The pageid.</param>
        /// <returns></returns>
        private string GetContentPageLinkUrl(int pageid)
        {
            try
            {
                // Builds a link to the current URL with contentid set to the target page, keeping
                // the viewer page and its map.
                Se.AlteTec.UriUtil uri = new UriUtil(Request.Url.AbsoluteUri);
                uri["contentid"] = "" + pageid;
                return uri.ToString();
            }
            catch
            {
                return "#";
            }
        }

        /// <summary>
        /// Gets the content page link name.
        /// </summary>
        /// <param name="pageid">The pageid.</param>
        /// <returns></returns>
        private string GetContentPageLinkName(int pageid)
        {
            return GetPageLinkName(pageid);
        }

        /// <summary>
        /// Gets the page link name.
        /// </summary>
        /// <param name="pageid">The pageid.</param>
        /// <returns></returns>
        private string GetPageLinkName(int pageid)
        {
            try
            {
                PageData p = DataFactory.Instance.GetPage(new PageReference(pageid));
                return p.PageName;
            }
            catch
            {
                return "no such page";
            }
        }

        /// <summary>
        /// Gets the ID for text.
        /// </summary>
        /// <param name="wholestring">The wholestring.</param>
        /// <param name="searchtext">The searchtext.</param>
        /// <param name="startposition">The startposition.</param>
        /// <returns></returns>
        private int GetIDForText(string wholestring, string searchtext, ref int startposition)
        {
            int StartPos;
            int iPos;

            // A missing marker gives -1 here, so the Substring below throws; both loops rely on
            // that to stop.
            StartPos = wholestring.IndexOf(searchtext, startposition);
            iPos = StartPos + searchtext.Length;
            // The id runs up to the next single quote, for example PROCESSMAPLINKURLMAP_42' gives
            // 42; the number must end at a quote.
            int slutpos = wholestring.IndexOf("'", StartPos) - 1;
            string tal = wholestring.Substring(iPos, slutpos - iPos + 1);
            // The search resumes from the id's last digit, so later markers are found after this
            // one.
            startposition = slutpos;
            return System.Convert.ToInt32(tal);
        }

        #endregion

        #region Web Form Designer generated code

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
