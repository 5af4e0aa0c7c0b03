// Stand-in for EPiServer CMS 5: the attributes that make a class of the site's bin a plug-in (admin-menu link or scheduled job).
using System;

namespace EPiServer.PlugIn
{
    [Flags]
    public enum PlugInArea
    {
        None = 0,
        AdminMenu = 1
    }

    /// <summary>
    /// With Area AdminMenu the admin menu links DisplayName to Url; the class itself is not used.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GuiPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public PlugInArea Area { get; set; }

        public string Url { get; set; }

        public string LanguagePath { get; set; }
    }

    /// <summary>
    /// The host runs the class's static string Execute() and shows the text it returns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ScheduledPlugInAttribute : Attribute
    {
        public string DisplayName { get; set; }

        public string Description { get; set; }

        public string LanguagePath { get; set; }
    }
}
