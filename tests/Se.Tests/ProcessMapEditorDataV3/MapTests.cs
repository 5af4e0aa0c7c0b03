/*
 * Tests reading a V3 map, which is MindFusion diagram XML whose node tags hold ProcessItem data.
 * ProcessMap.LoadMap fills a Diagram with nodes and links and turns each tag into a ProcessItem.
 * ProcessMapProperties.LoadProcessMapProperties reads the same XML without a diagram and yields
 * per-node ids and links.
 */
using System.Linq;
using MindFusion.Diagramming;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V3;
using Xunit;

namespace Se.Tests.ProcessMapEditorDataV3
{
    public class MapTests
    {
        // Two symbols with ProcessItem tags (the first with two links) and a line between them.
        internal const string Map =
            "<Diagram Bounds=\"0 0 300 100\"><Nodes>" +
            "<Node Id=\"0\" Bounds=\"10 10 60 40\"><Text>Order</Text><Tag><ProcessItem><TemplateId>200</TemplateId><Links>" +
            "<ProcessItemLink><Text>Manual</Text><Url>/docs/manual.pdf</Url><Target>_blank</Target><Type>Pdf</Type>" +
            "<Properties><string>Secret</string></Properties></ProcessItemLink>" +
            "<ProcessItemLink><Text>Start</Text><Url>/start</Url><Type>EPiPage</Type></ProcessItemLink>" +
            "</Links></ProcessItem></Tag></Node>" +
            "<Node Id=\"1\" Bounds=\"150 10 60 40\"><Text>Ship</Text><Tag><ProcessItem><TemplateId>201</TemplateId></ProcessItem></Tag></Node>" +
            "</Nodes><Links>" +
            "<Link Id=\"2\" Origin=\"0\" Destination=\"1\" Points=\"70 30 150 30\" HeadShape=\"Arrow\" HeadShapeSize=\"8\" BaseShapeSize=\"8\"><Text>then</Text></Link>" +
            "</Links></Diagram>";

        [Fact]
        public void LoadsAMapIntoADiagramWithItsItemsAndLinks()
        {
            using (Diagram diagram = new Diagram())
            {
                new ProcessMapEditor.Data.V3.ProcessMap(diagram).LoadMap(Map);

                // Two nodes and one link, listed in that order.
                Assert.Equal(3, diagram.Items.Count);
                ProcessItem order = Assert.IsType<ProcessItem>(diagram.Items[0].Tag);
                Assert.Equal(200, order.TemplateId);
                Assert.Equal("Order", ((ShapeNode)diagram.Items[0]).Text);
                ProcessItemLink manual = order.Links[0];
                Assert.Equal(new[] { "Manual", "/docs/manual.pdf", "_blank" }, new[] { manual.Text, manual.Url, manual.Target });
                Assert.Equal(DocumentTypes.Pdf, manual.Type);
                // The Properties strings of a link are read along with its other fields.
                Assert.Equal(new[] { "Secret" }, manual.Properties);
                Assert.Equal(DocumentTypes.EPiPage, order.Links[1].Type);
                // A tag without Links still gets an empty list, not null.
                Assert.Empty(((ProcessItem)diagram.Items[1].Tag).Links);
                DiagramLink line = Assert.IsType<DiagramLink>(diagram.Items[2]);
                // Origin="0" in the link refers to the node whose Id is 0.
                Assert.Same(diagram.Items[0], line.Origin);
                Assert.Equal("then", line.Text);
            }

            // Read straight from the XML, with no Diagram involved.
            ProcessMapProperties properties = ProcessMapProperties.LoadProcessMapProperties(Map);
            Assert.Equal(new[] { 0, 1 }, properties.Items.Select(i => i.Id));
            Assert.Equal(new[] { "Manual", "Start" }, properties[0].Links.Select(l => l.Text));
            Assert.Equal(DocumentTypes.Pdf, properties[0].Links[0].Type);
            Assert.Empty(properties[1].Links);
        }

        [Fact]
        public void PropertiesOfNoXmlAreEmptyAndNodesWithoutANumericIdAreSkipped()
        {
            // Null XML gives an empty Items list instead of an exception.
            Assert.Empty(ProcessMapProperties.LoadProcessMapProperties(null).Items);
            ProcessMapProperties properties = ProcessMapProperties.LoadProcessMapProperties(
                "<Diagram><Nodes><Node Id=\"x\"/><Node Id=\"4\"/></Nodes></Diagram>");
            // Node x has no numeric id and is skipped, leaving only node 4.
            Assert.Equal(new[] { 4 }, properties.Items.Select(i => i.Id));
            // The indexer looks items up by node id, not by position: Items holds one item with id
            // 4, yet index 0 finds nothing.
            Assert.Null(properties[0]);
        }
    }
}
