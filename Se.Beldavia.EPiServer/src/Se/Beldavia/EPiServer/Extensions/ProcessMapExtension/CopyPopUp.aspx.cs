/*
 * Popup page that lets a user copy a process map from another language version of the same page
 * into the window that opened it. On the first load it fills a drop-down with the enabled
 * languages whose version of the page has a non-null PropertyProcessMap, leaving out the current
 * language. When the button is clicked it reads the chosen language's map value and registers a
 * script that passes the value to window.opener.<clientid>SetMap and closes the popup. The query
 * values pageid, clientid, lang and uilang must all be present; otherwise the error view replaces
 * the selector.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using EPiServer;
using EPiServer.Globalization;
using EPiServer.Core;
using EPiServer.DataAbstraction;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
    public class CopyPopUp : TemplatePage
    {
        protected HtmlForm form1;
        protected Panel TextPanel;
        protected Label ErrorLable;
        protected DropDownList LanguageDropDown;
        protected Button SelectButton;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The later steps use each of these values: pageid and lang pick the page and the
            // language to skip, clientid names the opener function, and uilang sets the
            // translation culture.
            if (Request["pageid"] == null || Request["clientid"] == null || Request["lang"] == null || Request["uilang"] == null)
            {
                ShowError();
                return;
            }
            // The culture is set before any Translate call, so the button and message texts come
            // out in the uilang language.
            UserInterfaceLanguage.Instance.SetCulture(Request["uilang"]);

            ErrorLable.Text = "";
            SelectButton.Text = EPiUtil.Translate("/ProcessMapExtension/Copy/Copy");

            if (!IsPostBack)
            {
                // A pageid of "-1" goes straight to the no-list view and the page is never looked
                // up.
                if (Request["pageid"] != "-1")
                {
                    populateDropDown();
                }
                else
                {
                    ShowNoList();
                }
            }
        }

        protected void ButtonClick(object sender, EventArgs e)
        {
            // int.Parse throws if pageid is not a number.
            PageReference pr = new PageReference(int.Parse(Request["pageid"]));
            LanguageSelector ls = new LanguageSelector(LanguageDropDown.SelectedValue);
            PageData p = DataFactory.Instance.GetPage(pr, ls);

            // The first PropertyProcessMap with a non-null value wins. The type check is exact, so
            // subclasses are not matched.
            for (int i = 0; i < p.Property.Count; i++)
            {
                if (p.Property[i].GetType() == typeof(PropertyProcessMap) && p.Property[i].Value != null)
                {
                    // Only letters, digits, underscore and dollar are kept, so the value can
                    // prefix a function name. For example, "ctl00_Map" produces the call
                    // ctl00_MapSetMap.
                    string clientId = Regex.Replace(Request["clientId"] ?? "", "[^A-Za-z0-9_$]", "");
                    // The map value is JavaScript-string-encoded so that quotes or line breaks in
                    // it cannot end the '...' literal.
                    string strScript = "<script type=\"text/javascript\">window.opener." + clientId + "SetMap('" +
                        HttpUtility.JavaScriptStringEncode(p.Property[i].Value.ToString()) + "');\r\n\t\t\t\t\twindow.close();\r\n\t\t\t\t\t</script>";
                    Page.ClientScript.RegisterClientScriptBlock(GetType(), "SetMap", strScript);
                    return;
                }
            }
            // Reached when the chosen language has no map value.
            ShowError();
        }

        private void populateDropDown()
        {
            LanguageDropDown.Items.Clear();
            LanguageBranchCollection lbcol = LanguageBranch.ListEnabled();

            foreach (LanguageBranch lb in lbcol)
            {
                // The current language is skipped because it is the one the map is copied into.
                if (lb.LanguageID != Request["lang"])
                {
                    PageReference pr = new PageReference(int.Parse(Request["pageid"]));
                    LanguageSelector ls = new LanguageSelector(lb.LanguageID);
                    try
                    {
                        PageData p = DataFactory.Instance.GetPage(pr, ls);
                        for (int i = 0; i < p.Property.Count; i++)
                        {
                            if (p.Property[i].GetType() == typeof(PropertyProcessMap) && p.Property[i].Value != null)
                            {
                                // Each matching property adds one item, with "PageName [branch]"
                                // as its text and the language ID as its value.
                                LanguageDropDown.Items.Add(new ListItem(p.PageName + " [" + p.LanguageBranch + "]", lb.LanguageID));
                            }
                        }
                    }
                    catch { }
                }
            }
            // When no language qualified, only the no-hits message is shown.
            if (LanguageDropDown.Items.Count < 1)
            {
                ShowNoList();
            }
        }

        private void ShowNoList()
        {
            this.ErrorLable.Text = EPiUtil.Translate("/ProcessMapExtension/Copy/NoHits", "No other maps were found for this page.") + "<br /><br />";
            this.SelectButton.Visible = false;
            this.LanguageDropDown.Visible = false;
            this.TextPanel.Visible = false;
        }

        /// <summary>
        /// This differs from ShowNoList only in its red error text; both hide the button, the list
        /// and the text panel.
        /// </summary>
        private void ShowError()
        {
            this.ErrorLable.Text = "<div style=\"color:red;\">" + EPiUtil.Translate("/ProcessMapExtension/Copy/CopyError", "An error occured") + "</div><br /><br />";
            this.SelectButton.Visible = false;
            this.LanguageDropDown.Visible = false;
            this.TextPanel.Visible = false;
        }

    }
}
