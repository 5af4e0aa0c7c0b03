/*
 * Tests the map editor settings. A ProcessMapConfiguration is saved to an XML file, read back, and
 * saved again to the path it came from. The file also checks GridModeFactory.Parse on assorted
 * text and the ProcessMapException raised for a file that does not load as a configuration.
 */
using System.Drawing;
using System.IO;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using Xunit;

namespace Se.Tests.ProcessMapEditorData
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsFileIsWrittenAndReadBack()
        {
            string path = Path.GetTempFileName();
            try
            {
                ProcessMapConfiguration configuration = new ProcessMapConfiguration();
                configuration.GridMode = GridModeFactory.Parse("Lines");
                configuration.JustInTimeConversion = true;
                configuration.SelectedLines = new[] { "Arrow", "Circle" };
                configuration.EditorSize = new Size(800, 600);
                // Saving with a path remembers it, which the parameterless save below relies on.
                configuration.SaveToXmlFile(path);

                ProcessMapConfiguration read = ProcessMapConfiguration.GetFromXmlFile(path);
                Assert.Equal((GridMode.Lines, true, 800), (read.GridMode, read.JustInTimeConversion, read.EditorSize.Width));
                Assert.Equal(new[] { "Arrow", "Circle" }, read.SelectedLines);
                // SelectedTemplates is never set in this test, yet the file read back holds this
                // list.
                Assert.Equal(new[] { 100, 101, 102, 104, 105, 106, 107, 108 }, read.SelectedTemplates);

                // Saved again to the file it was read from.
                read.GridSize = 25;
                read.SaveToXmlFile();
                Assert.Equal(25, ProcessMapConfiguration.GetFromXmlFile(path).GridSize);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Case is ignored, and unknown text and null both give GridMode.None rather than an error.
        /// </summary>
        [Theory]
        [InlineData("DOTS", GridMode.Dots)]
        [InlineData("hidden", GridMode.Hidden)]
        [InlineData("lines", GridMode.Lines)]
        [InlineData("squares", GridMode.None)]
        [InlineData(null, GridMode.None)]
        public void GridModeIsParsedWithoutCase(string text, GridMode mode)
        {
            Assert.Equal(mode, GridModeFactory.Parse(text));
        }

        [Fact]
        public void UnreadableSettingsFileGivesAProcessMapException()
        {
            string path = Path.GetTempFileName();
            // Well-formed XML that GetFromXmlFile still rejects.
            File.WriteAllText(path, "<EditorConfiguration/>");
            try
            {
                ProcessMapException error = Assert.Throws<ProcessMapException>(() => ProcessMapConfiguration.GetFromXmlFile(path));
                // The underlying loading error is kept as the inner exception.
                Assert.NotNull(error.InnerException);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
