// Stand-in for the EPiServer CMS 5 edit mode (the page of site/UI/edit/default.aspx?id=): a page's properties in edit mode, and save, publish and delete.
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EPiServer.Core;
using EPiServer.Web.WebControls;

namespace EPiServer.UI
{
    /// <summary>
    /// A POST with action=save, publish or delete saves the page (with the values its property
    /// controls took from the form), publishes it or deletes it, through DataFactory.
    /// </summary>
    public class EditPage : PageBase
    {
        private readonly LiteralControl _message = new LiteralControl();
        private readonly PlaceHolder _properties = new PlaceHolder();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (CurrentPage == null)
            {
                Response.StatusCode = 404;
                Response.Write("No page to edit.");
                Response.End();
            }
            HtmlForm form = new HtmlForm();
            form.ID = "EditForm";
            Controls.Add(new LiteralControl("<html><head><title>Edit " + HttpUtility.HtmlEncode(CurrentPage.PageName) + "</title></head><body>"));
            Controls.Add(form);
            Controls.Add(new LiteralControl("</body></html>"));

            form.Controls.Add(new LiteralControl("<h1>" + HttpUtility.HtmlEncode(CurrentPage.PageName) + " [" + CurrentPage.PageLink + ", " + CurrentPage.LanguageBranch + "]</h1>"));
            form.Controls.Add(_message);
            form.Controls.Add(_properties);
            _properties.Controls.Add(new LiteralControl("<table>"));
            foreach (PropertyData property in CurrentPage.Property)
            {
                _properties.Controls.Add(new LiteralControl("<tr><td>" + HttpUtility.HtmlEncode(property.Name) + "</td><td>"));
                _properties.Controls.Add(Property.CreateControl(property, RenderType.Edit));
                _properties.Controls.Add(new LiteralControl("</td></tr>"));
            }
            _properties.Controls.Add(new LiteralControl("</table>"
                + "<button type=\"submit\" name=\"action\" value=\"save\">Save</button> "
                + "<button type=\"submit\" name=\"action\" value=\"publish\">Publish</button> "
                + "<button type=\"submit\" name=\"action\" value=\"delete\">Delete</button>"));
        }

        /// <summary>
        /// Runs after the property controls have loaded the posted values.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            switch (Request.Form["action"])
            {
                case "save":
                    _message.Text = "<p id=\"result\">Saved " + DataFactory.Instance.Save(CurrentPage, SaveAction.Save) + "</p>";
                    break;
                case "publish":
                    _message.Text = "<p id=\"result\">Published " + DataFactory.Instance.Save(CurrentPage, SaveAction.Publish) + "</p>";
                    break;
                case "delete":
                    DataFactory.Instance.Delete(CurrentPage.PageLink);
                    _properties.Visible = false;
                    _message.Text = "<p id=\"result\">Deleted " + CurrentPage.PageLink + "</p>";
                    break;
            }
        }
    }
}
