using System.Web.UI;
using ProcessMapEditor.Data.V3;
namespace ProcessMap.Server {
    /// <summary>
    /// link plugin for generating a custom url and name, to be used from the analyze map application.
    /// </summary>
    public interface ILinkPlugin {

        /// <summary>
        /// The name of the plugin. Should be unique for the installation.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Generate a hyperlink
        /// </summary>
        /// <param name="link"></param>
        /// <returns></returns>
        string CreateLink(ProcessItemLink link);

        /// <summary>
        /// Add child controls e.g. javascript, css or visible controls.
        /// </summary>
        /// <param name="control"></param>
        void CreateChildControls(Control control);

    }
}
