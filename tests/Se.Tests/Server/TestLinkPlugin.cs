using System.Web.UI;
using ProcessMap.Server;
using ProcessMapEditor.Data.V3;

namespace Se.Tests.Server
{
    /// <summary>
    /// The link plug-in the test site's configuration names (the product ships none).
    /// </summary>
    public class TestLinkPlugin : ILinkPlugin
    {
        public string Name
        {
            get { return "TestPlugin"; }
        }

        public string CreateLink(ProcessItemLink link)
        {
            return "http://plugin.test/" + link.Url;
        }

        public void CreateChildControls(Control control)
        {
        }
    }
}
