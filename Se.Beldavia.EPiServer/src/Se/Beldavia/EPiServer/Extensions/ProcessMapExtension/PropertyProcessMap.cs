/*
 * A long-string page property whose editing control is told which page it belongs to.
 * InitializeData reads the page, version, folder and parent IDs from the page's other properties,
 * and CreatePropertyControl passes them to PropertyProcessMapControl. InitializeData must run
 * first, or the control gets -1 for each ID.
 */
using System.Web.UI.WebControls;
using System.Xml.Serialization;

using EPiServer;
using EPiServer.Security;
using EPiServer.Core;
using EPiServer.Web.WebControls;
using EPiServer.DataAbstraction;
using Se.Beldavia.EPiServer.Extensions.ProcessMapExtension;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
    public class PropertyProcessMap : PropertyLongString
    {
        /// <summary>
        /// -1 means "not known" and stays when the page has no PageLink value yet or no folder
        /// number.
        /// </summary>
        private int PageId = -1;
        private int WorkPageId = -1;
        private int PageFolderId = -1;
        private int ParentPageId = -1;
        public override void InitializeData(PropertyDataCollection properties)
        {
            if (properties["PageLink"] != null && properties["PageLink"].Value != null)
            {
                PageReference pageLink = (PageReference)properties["PageLink"].Value;
                PageId = pageLink.ID;
                WorkPageId = pageLink.WorkID;
                PropertyNumber pageFolderID = properties["PageFolderID"] as PropertyNumber;
                if (pageFolderID != null && pageFolderID.Value != null)
                {
                    PageFolderId = pageFolderID.Number;
                }
            }
            PageReference parentPageReference = properties["PageParentLink"].Value as PageReference;
            // An empty parent reference leaves ParentPageId at -1, just as a missing one does.
            if (parentPageReference != null && parentPageReference != PageReference.EmptyReference)
            {
                this.ParentPageId = parentPageReference.ID;
            }
            base.InitializeData(properties);
        }

        public override IPropertyControl CreatePropertyControl()
        {
            return new PropertyProcessMapControl(this.PageId, this.WorkPageId, this.PageFolderId, this.ParentPageId);
        }

        public TableRowLayout RowLayout
        {
            get
            {
                return TableRowLayout.Default;
            }
        }

    }
}
