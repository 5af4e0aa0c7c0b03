using System;
using System.Web;

using EPiServer;
using EPiServer.Core;
using Se.AlteTec;
using Se.AlteTec.License;

using System.IO;
using Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.Data;
using System.Web.UI;
using EPiServer.Security;
using ProcessMapEditor.Data;
using System.Web.Configuration;


namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
    /// <summary>
    /// HTTP module that hooks the page events once per application and sets the process map paths
    /// from the first request.
    /// </summary>
    public class PluginStartup : IHttpModule
    {
        private static int instances = 0;
        private static object _instanceLock = new object();

        public PluginStartup()
        {
        }

        /// <summary>
        /// Decrements the module instance counter.
        /// </summary>
        public void Dispose()
        {
            lock (_instanceLock)
            {
                instances--;
            }
        }

        /// <summary>
        /// Executes during the startup of an application.
        /// Registers event handlers for page events (Published, Deleting and Saved) and initializes the ProcessMap paths.
        /// </summary>
        /// <param name="objApp">An HttpApplication Object.</param>
        public void Init(HttpApplication objApp)
        {
            // Each module instance counts itself, and only the first one goes on to subscribe the
            // handlers, so they are not attached twice.
            instances++;
            if (instances > 1)
            {
                return;
            }
            lock (_instanceLock)
            {
                instances++;
            }
            global::EPiServer.DataFactory.Instance.PublishedPage += new PageEventHandler(ProcessMap_OnPublishedPage);
            global::EPiServer.DataFactory.Instance.DeletingPage += new PageEventHandler(ProcessMap_OnDeletingPage);
            global::EPiServer.DataFactory.Instance.SavedPage += new PageEventHandler(ProcessMap_OnSavedPage);

            // Paths come from the current request, so this must run where Init has a request
            // context.
            EPiUtil.ApplicationVirtualDir = UriUtil.EnsureSlashAtEnd(objApp.Context.Request.ApplicationPath);
            EPiUtil.ApplicationPath = objApp.Context.Server.MapPath(EPiUtil.ApplicationVirtualDir);



            Uri baseUri = objApp.Context.Request.Url;
            ProcessMapEditor.Data.DataFactory.ProcessMapBasePath = baseUri.GetLeftPart(UriPartial.Authority) + EPiUtil.ProcessMapExtensionVirtualDir;

            // A data folder set in web.config is used only when it exists; otherwise the folder
            // under the extension directory is used.
            if (System.IO.Directory.Exists(EPiUtil.WebConfigXMLDataPath))
            {
                EPiUtil.XMLDataPath = EPiUtil.WebConfigXMLDataPath;
            }
            else
            {
                EPiUtil.XMLDataPath = objApp.Context.Server.MapPath(EPiUtil.ProcessMapExtensionVirtualDir + "ProcessMapData/ProcessMap_XMLDefinitions");
            }

            if (System.IO.Directory.Exists(EPiUtil.WebConfigSvgImagePath))
            {
                EPiUtil.SvgImagePath = EPiUtil.WebConfigSvgImagePath;
            }
            else
            {
                EPiUtil.SvgImagePath = objApp.Context.Server.MapPath(EPiUtil.ProcessMapExtensionVirtualDir + "ProcessMapItems");
            }
        }

        /// <summary>
        /// After a save, drops the pending files of just this page version, matched by
        /// "pageid_workid*".
        /// </summary>
        private void ProcessMap_OnSavedPage(object sender, PageEventArgs e)
        {
            PageData pd = global::EPiServer.DataFactory.Instance.GetPage(new PageReference(e.Page.PageLink.ID, e.Page.PageLink.WorkID));
            ProcessMap_DeletePendingPage(pd.PageLink.ID, pd.PageLink.WorkID);
        }

        /// <summary>
        /// If a page is deleted, remove the published and pending files of the page and all its descendants.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">PageEventArgs param that include the PageData for the deleted page.</param>
        private void ProcessMap_OnDeletingPage(object sender, PageEventArgs e)
        {
            // The page is read with AccessLevel.NoAccess so the files are removed regardless of
            // the user's rights.
            ProcessMap_OnDeletingPage_Recursive(global::EPiServer.DataFactory.Instance.GetPage(e.PageLink, AccessLevel.NoAccess).PageLink);
        }

        /// <summary>
        /// Recursive function, removes the files of the page and all its children.
        /// </summary>
        /// <param name="objPage">an EPiServer.PageReference object.</param>
        private void ProcessMap_OnDeletingPage_Recursive(PageReference objPage)
        {
            int LocalPageRefId = objPage.ID;

            ProcessMap_DeletePublishedPage(LocalPageRefId);
            ProcessMap_DeleteWorkingPages((int)LocalPageRefId);

            //Continue Recursion.
            global::EPiServer.Core.PageDataCollection objPageCollection = global::EPiServer.DataFactory.Instance.GetChildren(objPage);
            for (int i = 0; i < objPageCollection.Count; i++)
            {
                ProcessMap_OnDeletingPage_Recursive(objPageCollection[i].PageLink);
            }
        }

        private void ProcessMap_DeleteWorkingPages(int pageid)
        {
            //Removes working files.
            String sWorkPath = EPiUtil.PendingPath;
            DirectoryInfo fdWork = new DirectoryInfo(sWorkPath);
            if (fdWork.Exists)
            {
                FileInfo[] fiWorks = GetPageFiles(fdWork, pageid.ToString());
                for (int j = 0; j < fiWorks.Length; j++)
                {
                    try
                    {
                        // Files that cannot be deleted are skipped so one locked file does not
                        // stop the rest or the page event.
                        fiWorks[j].Delete();
                    }
                    catch { }
                }
            }
        }
        private void ProcessMap_DeletePublishedPage(int pageid)
        {
            //Removes saved files.
            String sSavedPath = EPiUtil.PublishedPath;
            DirectoryInfo fdSaved = new DirectoryInfo(sSavedPath);
            if (fdSaved.Exists)
            {
                FileInfo[] fiSaveds = GetPageFiles(fdSaved, pageid.ToString());
                for (int j = 0; j < fiSaveds.Length; j++)
                {
                    try
                    {
                        fiSaveds[j].Delete();
                    }
                    catch { }
                }
            }
        }
        private void ProcessMap_DeletePendingPage(int pageid, int workpageid)
        {
            //Removes working files.
            String sWorkPath = EPiUtil.PendingPath;
            DirectoryInfo fdWork = new DirectoryInfo(sWorkPath);
            if (fdWork.Exists)
            {
                FileInfo[] fiWorks = GetPageFiles(fdWork, pageid.ToString() + "_" + workpageid.ToString());
                for (int j = 0; j < fiWorks.Length; j++)
                {
                    try
                    {
                        fiWorks[j].Delete();
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// The files of one page or page version: "12.png", and "12_sv.png" or "12_3.html" after
        /// an underscore, but not the files of page 123.
        /// </summary>
        private static FileInfo[] GetPageFiles(DirectoryInfo folder, string name)
        {
            FileInfo[] files = folder.GetFiles(name + ".*");
            FileInfo[] suffixed = folder.GetFiles(name + "_*");
            Array.Resize(ref files, files.Length + suffixed.Length);
            suffixed.CopyTo(files, files.Length - suffixed.Length);
            return files;
        }

        /// <summary>
        /// If a page with a process map is published, remove its files from the published folder.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">PageEventArgs param that include the PageData for the published page.</param>
        private void ProcessMap_OnPublishedPage(object sender, PageEventArgs e)
        {
            //Current published page version
            PageData oCurrent = global::EPiServer.DataFactory.Instance.GetPage(new PageReference(e.Page.PageLink.ID));

            // Published files are only removed for pages that have an XMLDefinition property.
            if (oCurrent.Property["XMLDefinition"] != null)
                ProcessMap_DeletePublishedPage(oCurrent.PageLink.ID);
        }

        static public void ValidateLicense()
        {
            LicenseRuntime.ValidateLicense("ProcessMap");
        }
    }
}
