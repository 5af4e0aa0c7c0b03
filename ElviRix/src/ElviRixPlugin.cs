using System.Web.UI;

namespace ElviRix
{
    /// <summary>
    /// Enumerations for indicating what the plugin contains for info
    /// </summary>
    public enum ElviRixPluginType
    {
        /// <summary>
        /// Values start at 1, so an unset field of this type (0) matches no named member.
        /// </summary>
        Information = 1,
        Target = 2
    }

    /// <summary>
    /// Enumerations for indicating what area that should be targeted if plugin is plugintype "Target"
    /// </summary>
    public enum ElviRixPluginTargetArea
    {
        WebbPage = 1,
        File = 2,
        MailTo = 3,
        CustomTab = 4,
        /// <summary>
        /// Set well apart from the numbered areas; a plugin whose PluginType is Information has no
        /// target area.
        /// </summary>
        None = 255
    }
}
