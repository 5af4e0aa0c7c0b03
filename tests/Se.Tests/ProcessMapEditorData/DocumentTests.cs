/*
 * Unit tests for map data helpers that need no server. They map file names to DocumentTypes
 * values, check language lookup and display text of LocalizedStringList, and check the comparers
 * that order map items by layer and templates by name.
 */
using System;
using System.Collections;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.MapItems;
using Xunit;

namespace Se.Tests.ProcessMapEditorData
{
    public class DocumentTests
    {
        /// <summary>
        /// The rows show that only the last extension counts and case is ignored (report.v2.PDF is
        /// Pdf), that .dot counts as Word, and that .xlsx is not taken as Excel.
        /// </summary>
        [Theory]
        [InlineData("report.v2.PDF", DocumentTypes.Pdf)]
        [InlineData("slides.ppt", DocumentTypes.Powerpoint)]
        [InlineData("letter.dot", DocumentTypes.Word)]
        [InlineData("sheet.xls", DocumentTypes.Excel)]
        [InlineData("sheet.xlsx", DocumentTypes.Other)]
        public void DocumentTypeFollowsTheFileExtension(string fileName, DocumentTypes type)
        {
            Assert.Equal(type, DocumentLink.GetDocumentTypeByFilename(fileName));
        }

        [Fact]
        public void LocalizedStringListPicksTheLanguageOrTheDefault()
        {
            LocalizedStringList list = new LocalizedStringList();
            // An empty list has no text of its own, so ToString gives a placeholder.
            Assert.Equal("[No Translation set]", list.ToString());
            list.Add(new LocalizedString("Start", "en"));
            list.Add(new LocalizedString("", "sv"));
            // A second entry for en is ignored by the lookup below but still counted by ToString.
            list.Add(new LocalizedString("Anfang", "en"));

            Assert.Equal("Start", list.GetValueByLanguage("en", "x"));
            // The sv entry exists, so its own text is returned rather than the fallback.
            Assert.Equal("", list.GetValueByLanguage("sv", "x"));
            // Language ids match case-sensitively: EN finds no entry and gets the fallback.
            Assert.Equal("x", list.GetValueByLanguage("EN", "x"));
            Assert.Equal("Start ([en], 3 languages defined)", list.ToString());
            // Through the non-generic IList only LocalizedString values are accepted.
            Assert.Throws<ArgumentException>(() => ((IList)list).Add("text"));
        }

        [Fact]
        public void ComparersOrderItemsByLayerThenOrderAndTemplatesByName()
        {
            SvgSymbolMapItem[] items = { Item(1, 5), Item(2, 1), Item(1, 2) };
            Array.Sort(items, ProcessMapItemByZLayerOrderComparer.Ascend);
            // Ascending order sorts by ZLayer, then ZLayerOrder: (1,5), (2,1), (1,2) becomes
            // (1,2), (1,5), (2,1).
            Assert.Equal(new[] { (1, 2), (1, 5), (2, 1) }, Array.ConvertAll(items, i => (i.ZLayer, i.ZLayerOrder)));
            Array.Sort(items, ProcessMapItemByZLayerOrderComparer.Descend);
            Assert.Equal((2, 1), (items[0].ZLayer, items[0].ZLayerOrder));
            // Array.Sort wraps any exception thrown by a comparer in InvalidOperationException, so
            // this only shows that the comparer fails on an object that is not a map item.
            Assert.Throws<InvalidOperationException>(() => Array.Sort(new object[] { items[0], "x" }, ProcessMapItemByZLayerOrderComparer.Ascend));

            ProcessMapItemTemplateList templates = new ProcessMapItemTemplateList();
            templates.Add(new ProcessMapItemTemplate { Id = 1, Name = "b" });
            templates.Add(new ProcessMapItemTemplate { Id = 2, Name = "a" });
            templates.SortByName();
            Assert.Equal("a", templates[0].Name);
            // Comparing a template with a non-template gives 0, that is equal, rather than an
            // exception.
            Assert.Equal(0, new ProcessMapItemNameComparer().Compare(templates[0], "not a template"));
        }

        private static SvgSymbolMapItem Item(int layer, int order)
        {
            return new SvgSymbolMapItem { ZLayer = layer, ZLayerOrder = order };
        }
    }
}
