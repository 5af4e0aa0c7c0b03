/*
 * Tests the old map format with the ProcessMapData fixture running. The first test converts OldMap
 * onto a FlowChart. It checks the warnings, the template ids chosen through the server's symbol
 * translation, and each box's geometry, text, colour, rotation and links, plus the single arrow
 * that survives. The second test loads OldMap into the old object model and checks the
 * back-references set on load. It also expects null for empty input and a ProcessMapException for
 * broken XML.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.MapItems;
using ProcessMapEditor.Data.V2;
using Xunit;
using V1 = ProcessMapEditor.Data;

namespace Se.Tests.ProcessMapEditorData
{
    [Collection("ProcessMapData")]
    public class V1MapTests
    {
        // Old-format map without an XML declaration: symbol 1 has a translation, 2 has none, 3
        // maps to a template that takes no links; the second line ends at an item that is missing.
        public const string OldMap =
            "<ProcessMap xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><MapItems>" +
            "<ProcessMapItem xsi:type=\"SvgSymbolMapItem\" processMapItemId=\"1\" templateId=\"1\" x=\"10\" y=\"20\" width=\"100\" height=\"50\" " +
            "childProcessId=\"7\" childProcessTarget=\"main\" defaultBackgroundColor=\"RGB(0,128,0)\" rotation=\"90\">" +
            "<Documents><DocumentLink name=\"Spec\" urlLink=\"http://x/spec.pdf\" documentType=\"Pdf\" target=\"_blank\"/></Documents>" +
            "<Connectors><ProcessMapItemConnector connectorId=\"1\" connectorType=\"Down\"/></Connectors><Text>Note</Text><Title>Start</Title></ProcessMapItem>" +
            "<ProcessMapItem xsi:type=\"SvgSymbolMapItem\" processMapItemId=\"2\" templateId=\"2\" x=\"10\" y=\"120\" width=\"100\" height=\"50\">" +
            "<Connectors><ProcessMapItemConnector connectorId=\"1\" connectorType=\"Up\"/></Connectors><Title>End</Title></ProcessMapItem>" +
            "<ProcessMapItem xsi:type=\"SvgSymbolMapItem\" processMapItemId=\"3\" templateId=\"3\" x=\"150\" y=\"20\" width=\"100\" height=\"50\">" +
            "<Documents><DocumentLink name=\"Doc\" urlLink=\"http://x/d.doc\" documentType=\"Word\"/></Documents></ProcessMapItem></MapItems>" +
            "<ConnectorLines><ConnectorLine connectorLineId=\"1\" startProcessMapItemId=\"1\" startProcessMapItemConnectorId=\"1\" " +
            "stopProcessMapItemId=\"2\" stopProcessMapItemConnectorId=\"1\" x=\"60\" y=\"70\" startDirection=\"Down\">" +
            "<Segments><ConnectorLineSegment length=\"50\" segmentEndPoint=\"End\"/></Segments></ConnectorLine>" +
            "<ConnectorLine connectorLineId=\"2\" startProcessMapItemId=\"1\" stopProcessMapItemId=\"9\"/></ConnectorLines></ProcessMap>";

        public MapServer Server { get; }

        /// <summary>
        /// Taking the fixture here means the server is running, and DataFactory points at it,
        /// before either test runs.
        /// </summary>
        public V1MapTests(MapServer server)
        {
            Server = server;
        }

        [Fact]
        public void OldMapIsReadAndConvertedOntoAChart()
        {
            FlowChart chart = MapServer.NewChart();
            // LoadOldMap returns the warnings produced during conversion as strings.
            ArrayList messages = new ProcessMapConversionUtil(chart).LoadOldMap(OldMap, chart);

            Assert.Equal(new[]
            {
                "No translation for symbol found! TemplateId = 2",
                "Link removed since new template disallow links! Name = Doc, URL = http://x/d.doc",
                "Connection removed since it's not possible to identify either startpoint or endpoint for connection",
            }, messages.Cast<string>());
            ProcessItem[] items = chart.Boxes.Select(b => b.Tag).OfType<ProcessItem>().ToArray();
            // Old ids 1, 2 and 3 come out as 100, 101 and 102; 101 is the translation's default
            // template id.
            Assert.Equal(new[] { 100, 101, 102 }, items.Select(i => i.ProcessMapTemplate.Id));
            ProcessItem start = items[0];
            Assert.Equal(new RectangleF(10, 20, 100, 50), start.Box.BoundingRect);
            Assert.Equal(("Start", "Note", "End"), (start.TitleText, start.CommentText, items[1].TitleText));
            // RGB(0,128,0) becomes this colour; comparing ToArgb values ignores how each Color was
            // created.
            Assert.Equal(Color.FromArgb(0, 128, 0).ToArgb(), start.Box.FillColor.ToArgb());
            Assert.Equal(90, start.Box.RotationAngle);
            // The document link keeps its fields, and child process 7 becomes a second link with
            // the childProcessTarget and the /page/ URL the server returns for GetLinkURL.
            Assert.Equal(new[] { "Spec|_blank|http://x/spec.pdf|Pdf", "|main|/page/7|ProcessMap" },
                start.Links.Cast<ProcessItemLink>().Select(l => l.Name + "|" + l.Target + "|" + l.URL + "|" + l.Type));

            // Single, because the line pointing at the missing item was removed.
            Arrow arrow = chart.Arrows.Single();
            Assert.Same(start.Box, arrow.Origin);
            Assert.Same(items[1].Box, arrow.Destination);
            Assert.Equal((1, 0), (arrow.OrgnAnchor, arrow.DestAnchor));
            // The old line names neither end shape; these match the translation's
            // defaultArrowStartShape None and defaultArrowEndShape Triangle.
            Assert.Equal((ArrowHead.None, ArrowHead.Triangle), (arrow.ArrowBase, arrow.ArrowHead));
            // The line starts at (60,70) and its one segment runs 50 down, so it ends at (60,120),
            // the top edge of item 2.
            Assert.Equal(new PointF(60, 120), arrow.ControlPoints[arrow.ControlPoints.Count - 1]);
        }

        [Fact]
        public void OldMapKeepsItemKindsAndBackLinks()
        {
            V1.ProcessMap map = V1.ProcessMap.LoadFromXml(OldMap);

            SvgSymbolMapItem item = Assert.IsType<SvgSymbolMapItem>(map.MapItems[0]);
            // Loading sets back-references: items and lines point to their map, and connectors
            // point to their item.
            Assert.Same(map, item.ProcessMap);
            Assert.Same(item, item.Connectors[0].Parent);
            Assert.Same(map, map.ConnectorLines[0].ProcessMap);
            Assert.Equal(ProcessMapItemConnectorTypes.Down, map.ConnectorLines[0].StartConnector.ConnectorType);
            // Empty input gives null rather than an exception.
            Assert.Null(V1.ProcessMap.LoadFromXml(""));
            // Truncated XML fails with the parse error kept as the inner exception.
            ProcessMapException error = Assert.Throws<ProcessMapException>(() => V1.ProcessMap.LoadFromXml("<ProcessMap><MapItems><ProcessMapItem/>"));
            Assert.NotNull(error.InnerException);
        }
    }
}
