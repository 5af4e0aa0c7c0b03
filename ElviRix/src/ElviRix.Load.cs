using System;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;

namespace ElviRix
{
    public partial class ElviRix
    {
        #region constants

        /// <summary>
        /// The query names of a link. The dialog opens with the current link in them, and Insert hands the new link
        /// back to the opener as a query string of the same names.
        /// </summary>
        protected static readonly string[] LinkQueryNames = { "url", "text", "image", "alt", "title", "target", "cssClass", "icon" };

        #endregion //constants

        #region Events

        private void Page_Load(object sender, EventArgs e)
        {
            if (ActionMode)
            {
                HandBackAction();
                return;
            }

            string url = LinkValue("url");
            if (!string.IsNullOrEmpty(url))
            {
                SelectTarget(url.Trim());
            }

            _image = LinkValue("image");
            if (!string.IsNullOrEmpty(_image))
            {
                foreach (IElviRixPlugin plugin in InformationPlugins)
                {
                    if (plugin.ValidateURL(_image))
                    {
                        ActiveInformationPlugin = plugin;
                        _activeLinkRadio = "linkRadio" + plugin.UniquePluginName;
                        break;
                    }
                }
            }

            linkContentTargetFrame.Items.Clear();
            linkContentTargetFrame.Items.Add(new ListItem("", ""));
            linkContentTargetFrame.Items.Add(new ListItem(TargetOptionBlank, "_blank"));
            linkContentTargetFrame.Items.Add(new ListItem(TargetOptionTop, "_top"));
            if (TargetFrame.Length > 0 && linkContentTargetFrame.Items.FindByValue(TargetFrame) == null)
            {
                // a named frame
                linkContentTargetFrame.Items.Add(new ListItem(TargetFrame, TargetFrame));
            }
            linkContentTargetFrame.Value = TargetFrame;
        }

        #endregion //Events

        #region member functions

        /// <summary>
        /// Chooses the tab, radio and plug-in of the current link and fills its field: the first target plug-in whose
        /// ValidateURL takes the link, else the native target the link's form names.
        /// </summary>
        private void SelectTarget(string url)
        {
            foreach (IElviRixPlugin plugin in TargetPlugins)
            {
                if (plugin.ValidateURL(url))
                {
                    ActiveTargetPlugin = plugin;
                    ActiveTargetArea = plugin.TargetArea;
                    if (ActiveTargetArea == ElviRixPluginTargetArea.CustomTab)
                    {
                        ActiveTargetTab = NUMBER_NATIVE_OF_TABS + CustomTabTargetPlugins.GetIndex(plugin);
                    }
                    _activeTargetRadio = "targetRadio" + plugin.UniquePluginName;
                    PlugInValue = url;
                    return;
                }
            }

            if (url.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase))
            {
                ActiveTargetArea = ElviRixPluginTargetArea.MailTo;
                _activeTargetRadio = "targetRadioMailTo";
                _mailTo = url.Substring("mailto:".Length);
            }
            else if (url.StartsWith("#"))
            {
                ActiveTargetArea = ElviRixPluginTargetArea.WebbPage;
                _activeTargetRadio = "targetRadioBookmark";
                _bookmark = url.Substring(1);
            }
            else if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                ActiveTargetArea = ElviRixPluginTargetArea.File;
                _activeTargetRadio = "targetRadioNetworkFile";
                _localFileURL = url;
            }
            else
            {
                ActiveTargetArea = ElviRixPluginTargetArea.WebbPage;
                _activeTargetRadio = "targetRadioExternal";
                _externalURL = url;
            }
        }

        /// <summary>
        /// Answers an action (ActionMode): hands the link (Action=insert) or its removal (Action=delete, an empty
        /// link) to the opener's CallbackFunction and closes the dialog.
        /// </summary>
        private void HandBackAction()
        {
            string link = null;
            if (Action == "insert")
            {
                StringBuilder query = new StringBuilder();
                foreach (string name in LinkQueryNames)
                {
                    string value = LinkValue(name);
                    if (!string.IsNullOrEmpty(value))
                    {
                        query.Append(query.Length > 0 ? "&" : "").Append(name).Append('=').Append(HttpUtility.UrlEncode(value));
                    }
                }
                link = query.ToString();
            }
            else if (Action == "delete")
            {
                link = "";
            }

            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE html>\n<html><head><title>ElviRix</title></head><body>\n<script type=\"text/javascript\">\n");
            if (link != null && !string.IsNullOrEmpty(CallbackFunction))
            {
                html.Append("var host = window.opener || window.parent;\n");
                html.Append("if (host && host[").Append(Js(CallbackFunction)).Append("]) { host[").Append(Js(CallbackFunction)).Append("](").Append(Js(link)).Append("); }\n");
            }
            html.Append("window.close();\n</script>\n</body></html>");

            Response.Clear();
            Response.ContentType = "text/html";
            Response.Write(html.ToString());
            Response.End();
        }

        /// <summary>
        /// A value of the link from the query string or the form (Request[] would also answer "url" from the server
        /// variables).
        /// </summary>
        protected string LinkValue(string name)
        {
            return Request.QueryString[name] ?? Request.Form[name];
        }

        /// <summary>
        /// The rows of plug-ins in a radio group (linkRadio or targetRadio): a radio with the short description, the
        /// display value and the control button.
        /// </summary>
        protected static string PluginRows(IElviRixPluginList plugins, string radioGroup)
        {
            StringBuilder rows = new StringBuilder();
            foreach (IElviRixPlugin plugin in plugins)
            {
                string id = radioGroup + plugin.UniquePluginName;
                rows.Append("<tr><td><input type=\"radio\" name=\"").Append(radioGroup).Append("\" id=\"").Append(Attr(id))
                    .Append("\" linkType=\"").Append(Attr(plugin.UniquePluginName))
                    .Append("\" valueInputID=\"").Append(Attr(plugin.ValueInputID)).Append("\" />")
                    .Append("<label for=\"").Append(Attr(id)).Append("\">").Append(HttpUtility.HtmlEncode(plugin.ShortDescription)).Append("</label></td>")
                    .Append("<td>").Append(plugin.DisplayValue).Append(plugin.ControlButton).Append("</td></tr>\n");
            }
            return rows.ToString();
        }

        protected static string Attr(string value)
        {
            return HttpUtility.HtmlAttributeEncode(value ?? "");
        }

        protected static string Js(string value)
        {
            return HttpUtility.JavaScriptStringEncode(value ?? "", true);
        }

        #endregion //member functions
    }
}
