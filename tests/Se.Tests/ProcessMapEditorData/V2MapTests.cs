/*
 * Exercises the version 2 process map through xUnit facts. Each fact builds a chart with
 * MapServer.NewChart and places ProcessItem symbols made from templates that DataFactory.Instance
 * looks up by id. The facts check saving and reloading as XML, converting old data, rendering,
 * editing and copying a symbol, and the arrow head catalogue. All facts read the one DataFactory
 * configuration, so facts that change JustInTimeConversion or SelectedLines set it back in a
 * finally block.
 */
using System;
using System.Drawing;
using System.Linq;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.Templates;
using ProcessMapEditor.Data.V2;
using Xunit;
using V2Map = ProcessMapEditor.Data.V2.ProcessMap;

namespace Se.Tests.ProcessMapEditorData
{
    /// <summary>
    /// The facts share this named xUnit collection, so they do not run in parallel with other
    /// classes in it that change the same DataFactory configuration.
    /// </summary>
    [Collection("ProcessMapData")]
    public class V2MapTests
    {
        /// <summary>
        /// The MapServer instance comes from the collection but is not stored; the facts reach the
        /// server only through its static NewChart.
        /// </summary>
        public V2MapTests(MapServer server)
        {
        }

        private static ProcessMapItemTemplate Template(int id)
        {
            return DataFactory.Instance.GetTemplateById(id);
        }

        private static ProcessItem[] Items(FlowChart chart)
        {
            // Reads the ProcessItem held in each box's Tag, in the chart's box order, and skips
            // boxes whose tag is of another type; the load fact relies on that order to tell its
            // two symbols apart by index.
            return chart.Boxes.Select(b => b.Tag).OfType<ProcessItem>().ToArray();
        }

        [Fact]
        public void MapSavesAndLoadsBackWithTagsTextsAndLinks()
        {
            // Builds one symbol from template 100 with two links, and one from template 1 with
            // pipe characters in its texts and a bold font in world units. An arrow joins them
            // before the map is saved and loaded into a fresh chart.
            FlowChart chart = MapServer.NewChart();
            V2Map map = new V2Map(chart);
            ProcessItem symbol = new ProcessItem(chart, Template(100), new PointF(10, 10));
            symbol.TitleText = "Start";
            symbol.Links = new ProcessItemLinks { new ProcessItemLink("Spec", "|_blank|||Spec|||http://x/s.pdf", DocumentTypes.Pdf),
                new ProcessItemLink("Page", "|_self|||Page|||/page/3", DocumentTypes.EPiPage) };
            ProcessItem old = new ProcessItem(chart, Template(1), new PointF(10, 100));
            old.TitleText = "Old|A";
            old.CommentText = "B|C";
            old.TitleFont = new Font(FontFamily.GenericSansSerif, 9.75f, FontStyle.Bold, GraphicsUnit.World);
            chart.CreateArrow(symbol.Box, 1, old.Box, 0);
            string xml = map.SaveMap();

            FlowChart loaded = MapServer.NewChart();
            // The grid mode is set after saving and before loading, and the loaded chart must then
            // show a Lines grid.
            DataFactory.Instance.Configuration.GridMode = GridModeFactory.Parse("lines");
            Assert.True(new V2Map(loaded).LoadMap(xml));

            // Box count must match the source chart and exactly one arrow must come back.
            Assert.Equal((chart.Boxes.Count, 1), (loaded.Boxes.Count, loaded.Arrows.Count));
            Assert.True(loaded.ShowGrid && loaded.GridStyle == GridStyle.Lines);
            ProcessItem[] items = Items(loaded);
            // Template 100 must reload as NewFormat and template 1 as OldFormat, in creation
            // order.
            Assert.Equal(new[] { ProcessItem.SymbolType.NewFormat, ProcessItem.SymbolType.OldFormat }, items.Select(i => i.Type).ToArray());
            // Pipe characters in a title or comment must survive the round trip unchanged.
            Assert.Equal(("Start", "Old|A", "B|C"), (items[0].TitleText, items[1].TitleText, items[1].CommentText));
            Assert.Equal(new[] { "Spec http://x/s.pdf Pdf", "Page /page/3 EPiPage" },
                items[0].Links.Cast<ProcessItemLink>().Select(l => l.Name + " " + l.URL + " " + l.Type));
            Assert.Empty(items[1].Links);
            // Size and boldness of the old-format title font must come back as set.
            Assert.Equal(9.75f, items[1].TitleFont.Size);
            Assert.True(items[1].TitleFont.Bold);
            // The arrow was drawn from the first symbol, so the reloaded arrow must start at the
            // reloaded first symbol's box.
            Assert.Same(items[0].Box, loaded.Arrows[0].Origin);
        }

        [Fact]
        public void OldFormatDataIsConvertedOnlyWhenTheSettingsSaySo()
        {
            ProcessMapConfiguration configuration = DataFactory.Instance.Configuration;
            FlowChart chart = MapServer.NewChart();
            // With conversion off, LoadMap must refuse the old map taken from V1MapTests and leave
            // the chart without boxes.
            configuration.JustInTimeConversion = false;
            Assert.False(new V2Map(chart).LoadMap(V1MapTests.OldMap));
            Assert.Empty(chart.Boxes);

            configuration.JustInTimeConversion = true;
            try
            {
                // The same chart is reused; the first load added nothing, so all three items
                // counted here come from the converted map.
                Assert.True(new V2Map(chart).LoadMap(V1MapTests.OldMap));
                Assert.Equal(3, Items(chart).Length);
            }
            finally
            {
                configuration.JustInTimeConversion = false;
            }
        }

        [Fact]
        public void ChartImageShowsEachSymbolWithItsTexts()
        {
            // Renders a symbol from template 100 at x 0 and one from template 1 at x 150, then
            // samples pixels of the chart image.
            FlowChart chart = MapServer.NewChart();
            new V2Map(chart);
            new ProcessItem(chart, Template(100), new PointF(0, 0)).TitleText = "Hello";
            new ProcessItem(chart, Template(1), new PointF(150, 0)).TitleText = "World";

            using (Bitmap image = chart.CreateImage())
            {
                // Reports whether any pixel in the half-open rectangle from (x0, y0) to (x1, y1)
                // passes the test; for example, any(2, 2, 98, 23, dark) scans x 2 to 97 and y 2 to
                // 22.
                Func<int, int, int, int, Func<Color, bool>, bool> any = (x0, y0, x1, y1, test) =>
                    Enumerable.Range(x0, x1 - x0).Any(x => Enumerable.Range(y0, y1 - y0).Any(y => test(image.GetPixel(x, y))));
                Func<Color, bool> dark = c => c.R < 100 && c.G < 100 && c.B < 100;
                // The fill colours expected inside each symbol depend on templates 100 and 1 as
                // the DataFactory holds them.
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(50, 40).ToArgb());
                Assert.True(any(2, 2, 98, 23, dark), "title of the version 2 symbol");
                Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(200, 40).ToArgb());
                Assert.True(any(152, 2, 248, 20, dark), "title of the old-format symbol");
                // No pixel anywhere may be strongly red and blue with little green.
                Assert.False(any(0, 0, 300, 200, c => c.R > 200 && c.B > 200 && c.G < 100), "debug frame");
            }
        }

        [Fact]
        public void SymbolIsMadeEditedRotatedOrderedAndCopied()
        {
            FlowChart chart = MapServer.NewChart();
            ProcessItem item = new ProcessItem(chart, Template(100), new PointF(10, 20));
            // A symbol from template 100 placed at (10, 20) gets a 100 by 50 box. Its two anchor
            // points sit at the middle of the top and bottom edges, given in percent of the box.
            Assert.Equal(new RectangleF(10, 20, 100, 50), item.Box.BoundingRect);
            Assert.Equal(new[] { new PointF(50, 0), new PointF(50, 100) },
                item.Box.AnchorPattern.Points.Select(p => new PointF(p.X, p.Y)));
            item.TitleText = "Title";
            item.CommentText = "Comment";
            item.CommentFont = new Font(FontFamily.GenericSansSerif, 12);
            Assert.Equal(("Title", "Comment"), (item.TitleTextBox.Text, item.CommentTextBox.Text));
            Assert.Equal(12, item.CommentTextBox.Font.Size);

            // The item's rotation angle passes straight to its box.
            item.RotateAngle = 30;
            Assert.Equal(30, item.Box.RotationAngle);
            // SendToBack puts the box at z index 0; after BringToFront, every text element must
            // still lie above the box so the texts stay visible.
            item.SendToBack();
            Assert.Equal(0, item.Box.ZIndex);
            item.BringToFront();
            Assert.True(item.TextElements.All(t => t.ZIndex > item.Box.ZIndex));

            item.Links = new ProcessItemLinks { new ProcessItemLink("Spec", "|_blank|||Spec|||u", DocumentTypes.Pdf) };
            FlowChart target = MapServer.NewChart();
            // CopyToChart must bring all the item's boxes, so the target ends with as many boxes
            // as the source chart. The copy must keep the texts and the angle, and hold its own
            // link objects with the same URL.
            ProcessItem copy = item.CopyToChart(target);
            Assert.Equal(chart.Boxes.Count, target.Boxes.Count);
            Assert.Equal(("Title", "Comment", 30f), (copy.TitleText, copy.CommentText, copy.RotateAngle));
            Assert.NotSame(item.Links[0], copy.Links[0]);
            Assert.Equal("u", copy.Links[0].URL);
        }

        [Fact]
        public void OldFormatFontsBelongToTheItemNotTheTemplate()
        {
            FlowChart chart = MapServer.NewChart();
            ProcessItem first = new ProcessItem(chart, Template(1), new PointF(0, 0));
            ProcessItem second = new ProcessItem(chart, Template(1), new PointF(0, 100));
            // Changing one old-format item's font must leave the other item and the shared
            // template at size 8.
            first.TitleFont = new Font(FontFamily.GenericSansSerif, 20);

            Assert.Equal(20, first.TitleFont.Size);
            Assert.Equal(8, second.TitleFont.Size);
            Assert.Equal(8, ((SvgSymbolTemplate)Template(1)).TitleInfo.Font.Size);
        }

        [Fact]
        public void ArrowHeadsComeFromTheCatalogueAsTheSettingsSelect()
        {
            ProcessMapConfiguration configuration = DataFactory.Instance.Configuration;
            string[] selected = configuration.SelectedLines;
            // Two catalogue names and one unknown one; the unknown name leaves a null in the
            // selectable array.
            configuration.SelectedLines = new[] { "Circle", "Reversed triangle", "Bogus" };
            try
            {
                ProcessItemConnector[] selectable = ProcessItemConnector.SelectableProcessItemConnectorArr;
                Assert.Equal(new object[] { ArrowHead.Circle, ArrowHead.ReversedTriangle }, selectable.Take(2).Select(c => c.Head));
                Assert.Null(selectable[2]);
                // Selectable index 1 maps to index 10 in the full catalogue, and -1 passes through
                // unchanged.
                Assert.Equal(10, ProcessItemConnector.GetIndexFromSelectableIndex(1));
                Assert.Equal(-1, ProcessItemConnector.GetIndexFromSelectableIndex(-1));
                Assert.Equal("None", ProcessItemConnector.ProcessItemConnectorArr[ProcessItemConnector.GetDefaultProcessItemConnectorIndex()].Name);
                // A name not found in the catalogue gives null.
                Assert.Null(ProcessItemConnector.GetProcessItemConnector("triangle"));
                // Building a connector from these two names throws InvalidCastException.
                Assert.Throws<InvalidCastException>(() => new ProcessItemConnector("Arrow", "Arrow"));
            }
            finally
            {
                configuration.SelectedLines = selected;
            }
        }
    }
}
