// Stand-in for EPiServer CMS 5: web controls of the site's markup, <EPiServer:Translate> and <EPiServer:Property>.
using System.Web;
using System.Web.UI;
using EPiServer.Core;

namespace EPiServer.Web.WebControls
{
    /// <summary>
    /// Writes the translation of the key in Text, such as "/ProcessMapExtension/Viewer/Title"; the
    /// key itself when the lang files have no text for it.
    /// </summary>
    public class Translate : Control
    {
        public string Text { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write(HttpUtility.HtmlEncode(Global.EPLang.TranslateFallback(Text, Text)));
        }
    }

    /// <summary>
    /// Shows a property of the current page: the control its type creates, or else its value as
    /// text.
    /// </summary>
    public class Property : Control
    {
        public string PropertyName { get; set; }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
            PageBase page = Page as PageBase;
            PropertyData property = page == null || page.CurrentPage == null ? null : page.CurrentPage.Property[PropertyName];
            if (property != null)
            {
                Controls.Add(CreateControl(property, RenderType.Default));
            }
        }

        internal static Control CreateControl(PropertyData property, RenderType renderType)
        {
            IPropertyControl control = property.CreatePropertyControl();
            if (control == null)
            {
                return new LiteralControl(HttpUtility.HtmlEncode(property.ToString()));
            }
            control.PropertyData = property;
            control.RenderType = renderType;
            return (Control)control;
        }
    }
}
