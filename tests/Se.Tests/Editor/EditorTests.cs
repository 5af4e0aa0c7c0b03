/*
 * Drives the map editor in-process on the Editor collection's site copy. Each test starts a fresh
 * form on order.xml and acts on it as a user would: clicking the chart, pressing toolbar buttons
 * by tooltip, and raising the panel controls' Validated or colour-changed events through
 * reflection. Assertions read the chart's boxes and arrows, the ProcessItem kept in each box's
 * Tag, rendered pixels and the editor's IsChanged flag. Two tests bypass the form, calling
 * ProcessMapUtil against the site's service and TranslateUtil directly. The saving test works on a
 * copy, so order.xml stays as the other tests expect.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor;
using ProcessMapEditor.Controls;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V2;
using ProcessMapEditor.Util;
using Se.Tests.Server;
using Xunit;
using static Se.Tests.Editor.EditorSite;

namespace Se.Tests.Editor
{
    /// <summary>
    /// The editor started by its host program on the site's map order.xml: "Receive order"
    /// (template 100, red) at 10,10 and "Deliver" (template 101) at 10,120, both 100 x 50, joined
    /// by an arrow from 60,60 down to 60,120.
    /// </summary>
    [Collection("Editor")]
    public class EditorTests
    {
        private readonly EditorSite _site;

        public EditorTests(EditorSite site)
        {
            _site = site;
        }

        [Fact]
        public void TheMapOfTheSiteIsDrawn()
        {
            using (Form form = _site.StartEditor())
            using (Bitmap image = Chart(form).CreateImage())
            {
                Assert.Equal(new[] { "Receive order", "Deliver" }, Chart(form).Boxes.Select(b => b.Tag).OfType<ProcessItem>().Select(p => p.TitleText));
                // 80,50 lies inside the first box (x 10 to 110, y 10 to 60), so it shows the red
                // fill, and 60,90 is halfway along the arrow from 60,60 to 60,120.
                Assert.Equal(Color.Red.ToArgb(), image.GetPixel(80, 50).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), image.GetPixel(60, 90).ToArgb());
                // Loading and drawing a map does not count as a change.
                Assert.False(EditorOf(form).IsChanged);
            }
        }

        [Fact]
        public void TheSelectedSymbolIsShownAndChangedInThePanel()
        {
            using (Form form = _site.StartEditor())
            {
                FlowChart chart = Chart(form);
                // 30,45 falls inside "Receive order", so only that box is selected.
                Click(chart, 30, 45);
                Box box = chart.Selection.Boxes.Single();
                TextBox width = Panel<TextBox>(form, "txtSymbolAppearancesWidth");
                TextBox angle = Panel<TextBox>(form, "txtSymbolAppearancesAngle");
                // The angle box is empty before any angle is entered.
                Assert.Equal(("Receive order", "100", "50", ""), (Panel<TextBox>(form, "txtSymbolTextsTitle").Text, width.Text, Panel<TextBox>(form, "txtSymbolAppearancesHeight").Text, angle.Text));
                // The symbol's title font, in whichever family the machine resolves its name to.
                Assert.Contains("Name=" + ((ProcessItem)box.Tag).TitleFont.Name + ",", Panel<TextBox>(form, "txtSymbolTextsTitleFont").Text);
                ColorPickerButton fill = Panel<ColorPickerButton>(form, "colorPickerSymbolAppearancesBackcolor");
                Assert.Equal(Color.Red.ToArgb(), fill.SelectedColor.ToArgb());
                Assert.False(EditorOf(form).IsChanged);

                Panel<TextBox>(form, "txtSymbolTextsTitle").Text = "Take order";
                fill.SelectedColor = Color.Blue;
                // Each value is applied through the event the user's action would raise: colour
                // changed for the picker, Validated for the text boxes.
                Call(fill, "OnSelectedColorChanged", EventArgs.Empty);
                width.Text = "10";
                Call(width, "OnValidated", EventArgs.Empty);
                angle.Text = "90";
                Call(angle, "OnValidated", EventArgs.Empty);

                // The 90 degree angle is taken because EditorSite switched the Process template to
                // rotate.
                Assert.Equal(("Take order", Color.Blue, 90f), (((ProcessItem)box.Tag).TitleText, box.FillColor, box.RotationAngle));
                // The template's minimum width holds.
                Assert.Equal((60f, "60"), (box.BoundingRect.Width, width.Text));
                Assert.True(EditorOf(form).IsChanged);
            }
        }

        [Fact]
        public void TheSelectedArrowIsChangedInThePanel()
        {
            using (Form form = _site.StartEditor())
            {
                FlowChart chart = Chart(form);
                Arrow arrow = chart.Arrows.Single();
                // 60,90 is the middle of the arrow's vertical run and outside both boxes, so the
                // click selects the arrow.
                Click(chart, 60, 90);
                Assert.Same(arrow, chart.Selection.Objects.Single());

                Panel<ComboBox>(form, "cboArrowAppearancesType").SelectedIndex = 1;
                Panel<ComboBox>(form, "cboArrowAppearancesSize").SelectedIndex = 2;
                ColorPickerButton color = Panel<ColorPickerButton>(form, "colorPickerArrowAppearancesLineColor");
                color.SelectedColor = Color.Green;
                Call(color, "OnSelectedColorChanged", EventArgs.Empty);
                ComboBox end = Panel<ComboBox>(form, "cboArrowAppearancesEndShape");
                end.SelectedIndex = end.Items.IndexOf("Triangle");

                // Index 1 of the type list gives Bezier and index 2 of the size list a pen width
                // of 1, and the colour goes to both the line pen and the head pen.
                Assert.Equal((ArrowStyle.Bezier, 1f, Color.Green, Color.Green, ArrowHead.Triangle), (arrow.Style, arrow.PenWidth, arrow.PenColor, arrow.HeadPen.Color, arrow.ArrowHead));
                // The Tag is compared as the whole string the editor holds after the four changes.
                Assert.Equal("5,16", arrow.Tag);
            }
        }

        [Fact]
        public void SymbolsAreCutCopiedAndPastedFurtherOffsetEachTime()
        {
            using (Form form = _site.StartEditor())
            {
                FlowChart chart = Chart(form);
                Click(chart, 30, 45);
                Press(form, "Copy");
                Press(form, "Paste");
                Press(form, "Paste");
                Box[] copies = chart.Boxes.Where(b => b.Tag is ProcessItem && ((ProcessItem)b.Tag).TitleText == "Receive order").ToArray();
                // The original stays at 10, and each Paste lands 5 to the right of the last pasted
                // copy: 15, then 20.
                Assert.Equal(new[] { 10f, 15f, 20f }, copies.Select(b => b.BoundingRect.X));
                // The newest copy is left selected, which is why the next Cut removes it.
                Assert.Same(copies[2], chart.Selection.Objects.Single());

                Press(form, "Cut");
                Assert.DoesNotContain(copies[2], chart.Boxes);
                Press(form, "Paste");
                // The offset carries on after a cut: pasting the box cut from 20 puts it at 25.
                Assert.Equal(25f, chart.Selection.Boxes.Single().BoundingRect.X);
                Assert.Equal("Receive order", ((ProcessItem)chart.Selection.Boxes.Single().Tag).TitleText);
            }
        }

        [Fact]
        public void TheOverviewShowsTheMap()
        {
            using (Form form = _site.StartEditor())
            {
                Press(form, "Overview");
                // The overview is a separate form found through Application.OpenForms, and it is
                // closed explicitly at the end of the test.
                ProcessMapOverview overview = Application.OpenForms.OfType<ProcessMapOverview>().Single();
                Assert.Same(Chart(form), overview.Controls.OfType<Overview>().Single().Document);
                overview.Close();
            }
        }

        [Fact]
        public void AnAddedSymbolIsSavedToTheSitesMapFile()
        {
            // Overwriting lets the copy be remade on each run.
            File.Copy(_site.MapFile("order.xml"), _site.MapFile("added.xml"), true);
            using (Form form = _site.StartEditor("ProcessMapOriginalFilename=added.xml"))
            {
                ProcessMapControl editor = EditorOf(form);
                int saves = 0;
                editor.SaveProcess += () => saves++;
                Press(form, "Document");
                // Pressing Document adds a symbol of template 102 and leaves it selected.
                Assert.Equal(102, ((ProcessItem)Chart(form).Selection.Boxes.Single().Tag).ProcessMapTemplate.Id);
                Assert.True(editor.IsChanged);

                Press(form, "Save");

                Assert.False(editor.IsChanged);
                // Saving raises SaveProcess exactly once and keeps the file name the editor was
                // started on.
                Assert.Equal((1, "added.xml"), (saves, editor.ProcessMapNewFilename));
                // Exactly one item of template 102 in the saved file shows that the added symbol
                // was written once.
                Assert.Single(Regex.Matches(File.ReadAllText(_site.MapFile("added.xml")), @"ProcessMapEditor\.Data\.V2\.ProcessItem\|102"));
            }
        }

        [Fact]
        public void APagesMapDefinitionIsReadAndWrittenThroughTheService()
        {
            // ProcessMapUtil reaches the site through this static base path rather than through a
            // form.
            DataFactory.ProcessMapBasePath = _site.BaseUrl + SiteFixture.Extension;
            {
                ProcessMapUtil util = new ProcessMapUtil();
                Assert.Equal("order.xml", util.ProcessMapLoad_EPiServer(12, 5));
                // The update goes to page 12's work version 5, loaded just before. The published
                // page 12 still gives order.xml, and the unknown page 99 throws.
                util.ProcessMapUpdate_EPiServer("changed.xml");
                Assert.Equal("changed.xml", new ProcessMapUtil().ProcessMapLoad_EPiServer(12, 5));
                Assert.Equal("order.xml", new ProcessMapUtil().ProcessMapLoad_EPiServer(12));
                Assert.ThrowsAny<Exception>(() => new ProcessMapUtil().ProcessMapLoad_EPiServer(99));
            }
        }

        [Fact]
        public void CheckStatusFindsAPageWithoutAMapPath()
        {
            using (Form form = _site.StartEditor())
            {
                ProcessMapControl editor = EditorOf(form);
                // True marks a page without a map path: page 12 has one, while page 1 and page 99,
                // which the load test cannot find, both give true.
                Assert.False(editor.CheckStatus());
                editor.StartPageId = 1;
                Assert.True(editor.CheckStatus());
                editor.StartPageId = 99;
                Assert.True(editor.CheckStatus());
            }
        }

        [Fact]
        public void TranslateGivesTheDefaultWithoutALanguageAndTheErrorForABadKey()
        {
            // With neither language data nor a language, the default text comes back unchanged.
            Assert.Equal("Automatic", new TranslateUtil(null, null).Translate("/ToolBar/AutomaticLabel", "Automatic"));
            // An unbalanced "[" key makes Translate return a text starting with "[Error in
            // Translate" instead of throwing.
            Assert.StartsWith("[Error in Translate", new TranslateUtil("<languages/>", "en").Translate("[", null, null));
        }
    }
}
