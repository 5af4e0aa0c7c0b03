// Stand-in for EPiServer CMS 5: the ASP.NET page classes of the site; a page is bound to the store page its id query value names.
using System;
using System.Web;
using EPiServer.Core;

namespace EPiServer
{
    public class PageBase : System.Web.UI.Page
    {
        private PageData _currentPage;

        /// <summary>
        /// The page (or work version, "12_5") that the id query value names, in the language that
        /// epslanguage asks for; null when the request names no page.
        /// </summary>
        public PageData CurrentPage
        {
            get
            {
                if (_currentPage == null)
                {
                    PageReference pageLink = PageReference.Parse(Request.QueryString["id"]);
                    if (!PageReference.IsNullOrEmpty(pageLink))
                    {
                        _currentPage = DataFactory.Instance.GetPage(pageLink);
                    }
                }
                return _currentPage;
            }
        }

        /// <summary>
        /// Before the controls of the page start, since they read CurrentPage.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            ValidatePageTemplate();
            base.OnPreInit(e);
        }

        /// <summary>
        /// A page that the id query value names must be in the store, else the request ends with
        /// 404. Pages that show no store page override this.
        /// </summary>
        public virtual void ValidatePageTemplate()
        {
            try
            {
                PageData page = CurrentPage;
            }
            catch (PageNotFoundException ex)
            {
                Response.StatusCode = 404;
                Response.Write(HttpUtility.HtmlEncode(ex.Message));
                Response.End();
            }
        }
    }

    public class SimplePage : PageBase
    {
    }

    public class TemplatePage : PageBase
    {
    }
}
