using System.Web.UI;

namespace ElviRix
{
    /// <summary>
    /// Interface for defining a plugin-class.
    /// </summary>
    public interface IElviRixPlugin
    {
        /// <summary>
        /// Gets if this plugin contains information, and is not targetting where the link should go.
        /// </summary>
        ElviRixPluginType PluginType { get; }

        /// <summary>
        /// Gets what area of this plugin should be targetted. Only used on PluginType.Target
        /// </summary>
        ElviRixPluginTargetArea TargetArea { get; }

        /// <summary>
        /// Gets the plugin name that never can be the same as another plugin
        /// </summary>
        string UniquePluginName { get; }

        /// <summary>
        /// Gets a short description of the plugin.
        /// </summary>
        string ShortDescription { get; }

        /// <summary>
        /// Gets the display value.
        /// </summary>
        string DisplayValue { get; }

        /// <summary>
        /// Gets the DisplayValue controls ID
        /// </summary>
        string DisplayValueID { get; }

        /// <summary>
        /// Gets the control button.
        /// </summary>
        string ControlButton { get; }

        /// <summary>
        /// Gets the ControlButtons control ID
        /// </summary>
        string ControlButtonID { get; }

        /// <summary>
        /// Gets custom scripts.
        /// </summary>
        string CustomScripts { get; }

        /// <summary>
        /// Gets the initializing script calls.
        /// </summary>
        string InitializingScriptCalls { get; }

        /// <summary>
        /// Gets the custom invisible HTML that can contains things like hidden input fields.
        /// </summary>
        string CustomInvisibleHTML { get; }

        /// <summary>
        /// Gets the value input ID, that, if specified, will be the controlid that stores the value.
        /// </summary>
        string ValueInputID { get; }

        /// <summary>
        /// Gets the name of the tab.
        /// </summary>
        string TabName { get; }

        /// <summary>
        /// Gets a custom tab control.
        /// </summary>
        Control CustomTabControl { get; }

        /// <summary>
        /// Validates an URL
        /// </summary>
        /// <param name="url">The URL</param>
        /// <returns>true if URL is valid. else false</returns>
        bool ValidateURL(string url);
    }
}
