/*
 * Checks that a page tree node loads its children from the web service only when Populate runs,
 * and that nodes further down can be looked up by page id.
 */
using System.Linq;
using System.Windows.Forms;
using ProcessMapEditor.Data;
using Xunit;

namespace Se.Tests.WebService
{
    [Collection("WebService")]
    public class PageTreeTests
    {
        public PageTreeTests(WebServiceSite site)
        {
            // ProcessMapBasePath is static, so each test instance points it at this site again.
            DataFactory.ProcessMapBasePath = site.ExtensionUrl;
        }

        [Fact]
        public void NodeFetchesItsChildrenFromTheServiceWhenPopulated()
        {
            PageTreeNode start = new PageTreeNode(1, -1);
            Assert.Equal("Start", start.Text);
            // Before Populate there is only one placeholder child.
            Assert.Equal(new[] { "Not populated" }, start.Nodes.Cast<TreeNode>().Select(n => n.Text));

            start.Populate();

            Assert.Equal(new[] { "Ordering", "Old process", "Draft" }, start.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // Page 31 sits under Ordering (page 30), two levels below Start.
            PageTreeNode delivery = start.GetPageTreeNode(31);
            Assert.Equal("Delivery", delivery.Text);
            Assert.Same(start.Nodes[0], delivery.Parent);
            Assert.Equal(DocumentTypes.ProcessMap, delivery.DocumentType);
        }
    }
}
