// Stand-in for the EPiServer CMS 5 admin mode (the page of site/UI/admin/default.aspx): the admin-menu links and scheduled jobs of the plug-ins in bin, and running a job.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Web;
using EPiServer.PlugIn;

namespace EPiServer.UI
{
    /// <summary>
    /// ?run=&lt;type name&gt; runs that scheduled job's static Execute() and shows the text it
    /// returns above the lists.
    /// </summary>
    public class PlugInListPage : System.Web.UI.Page
    {
        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            HttpContext context = Context;
            List<Type> types = FindPlugInTypes();
            StringBuilder html = new StringBuilder("<html><head><title>Admin</title></head><body>");

            string run = context.Request.QueryString["run"];
            if (run != null)
            {
                Type job = types.FirstOrDefault(t => t.FullName == run && t.IsDefined(typeof(ScheduledPlugInAttribute), false));
                if (job == null)
                {
                    context.Response.StatusCode = 404;
                    writer.Write("No scheduled job " + HttpUtility.HtmlEncode(run));
                    return;
                }
                html.Append("<h2>").Append(HttpUtility.HtmlEncode(run)).Append("</h2>");
                try
                {
                    string result = (string)job.GetMethod("Execute", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null).Invoke(null, null);
                    html.Append("<p id=\"result\">").Append(HttpUtility.HtmlEncode(result)).Append("</p>");
                }
                catch (TargetInvocationException ex)
                {
                    // A job that throws is recorded as failed, with the message it threw.
                    html.Append("<p id=\"error\">").Append(HttpUtility.HtmlEncode(ex.InnerException.Message)).Append("</p>");
                }
            }

            html.Append("<h2>Admin menu</h2><ul id=\"adminmenu\">");
            foreach (Type type in types)
            {
                foreach (GuiPlugInAttribute plugIn in type.GetCustomAttributes(typeof(GuiPlugInAttribute), false))
                {
                    if ((plugIn.Area & PlugInArea.AdminMenu) != 0 && plugIn.Url != null)
                    {
                        html.Append("<li><a href=\"").Append(HttpUtility.HtmlAttributeEncode(VirtualPathUtility.ToAbsolute(plugIn.Url)))
                            .Append("\" title=\"").Append(HttpUtility.HtmlAttributeEncode(plugIn.Description)).Append("\">")
                            .Append(HttpUtility.HtmlEncode(Title(plugIn.LanguagePath, plugIn.DisplayName))).Append("</a></li>");
                    }
                }
            }
            html.Append("</ul><h2>Scheduled jobs</h2><ul id=\"jobs\">");
            foreach (Type type in types)
            {
                foreach (ScheduledPlugInAttribute job in type.GetCustomAttributes(typeof(ScheduledPlugInAttribute), false))
                {
                    html.Append("<li><a href=\"?run=").Append(HttpUtility.UrlEncode(type.FullName))
                        .Append("\" title=\"").Append(HttpUtility.HtmlAttributeEncode(job.Description)).Append("\">")
                        .Append(HttpUtility.HtmlEncode(Title(job.LanguagePath, job.DisplayName))).Append("</a></li>");
                }
            }
            html.Append("</ul></body></html>");
            writer.Write(html.ToString());
        }

        private static string Title(string languagePath, string displayName)
        {
            return languagePath == null ? displayName : Global.EPLang.TranslateFallback(languagePath, displayName);
        }

        /// <summary>
        /// The classes of the assemblies in bin that carry a plug-in attribute.
        /// </summary>
        private static List<Type> FindPlugInTypes()
        {
            List<Type> found = new List<Type>();
            foreach (string file in Directory.GetFiles(HttpRuntime.BinDirectory, "*.dll"))
            {
                try
                {
                    Type[] types;
                    try
                    {
                        types = Assembly.Load(AssemblyName.GetAssemblyName(file)).GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(t => t != null).ToArray();
                    }
                    found.AddRange(types.Where(t => t.IsDefined(typeof(GuiPlugInAttribute), false) || t.IsDefined(typeof(ScheduledPlugInAttribute), false)));
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is FileNotFoundException || ex is FileLoadException)
                {
                    // Not an assembly, or one whose references bin lacks: it holds no plug-in the site can run.
                }
            }
            return found;
        }
    }
}
