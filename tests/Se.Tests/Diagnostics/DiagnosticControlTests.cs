/*
 * Runs the diagnostics form against the site's extension URLs, clicks its start button and reads
 * the report written into the rich text box. Each report line has its bracketed time stamp
 * stripped, so the expected lines can be compared exactly, ending at the CLR check's failure. The
 * test also checks that the [FAILED] text is right-aligned and that the form stays open.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ProcessMapEditor.Diagnostics;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.Diagnostics
{
    /// <summary>
    /// The diagnostics program against a running site: Start writes the report of the checks.
    /// </summary>
    [Collection("Diagnostics")]
    public class DiagnosticControlTests
    {
        private readonly SiteFixture _site;

        public DiagnosticControlTests(SiteFixture site)
        {
            _site = site;
        }

        [Fact]
        public void Start_ReportsTheChecksInOrder_AndEndsAtTheClrCheck()
        {
            string extension = _site.BaseUrl + SiteFixture.Extension;
            // ProcessMapBasePath is the extension URL without its trailing slash, while PageUrl
            // points at the settings page inside it.
            using (Form form = Program.CreateForm(new[] { "PageUrl=" + extension + "ProcessMapExtension.aspx", "ProcessMapBasePath=" + extension.TrimEnd('/') }))
            {
                form.Show();
                RichTextBox report = (RichTextBox)form.Controls.Find("rtb_message", true).Single();

                ((Button)form.Controls.Find("bu_start", true).Single()).PerformClick();
                // Pumps the pending window messages after the click, before the report is read.
                Application.DoEvents();

                // The CLR check wants version 2.0, so on this runtime the run stops there.
                string[] lines = report.Lines.Select(line => Regex.Replace(line, @"^\[[-0-9 :.]+\] - ", "")).ToArray();
                // Labels and values are separate lines, and "UserName: " keeps its trailing space.
                // The values come from this process's Environment, so the list matches on any
                // machine.
                Assert.Equal(new[]
                {
                    "UserName: ", Environment.UserName, "[OK]",
                    "UserInteractive: ", Environment.UserInteractive.ToString(), "[OK]",
                    "OSVersion: ", Environment.OSVersion.ToString(), "[OK]",
                    "CLR Version running in IE: ",
                    "This version of ProcessMap is only supported on version 2.0 of the .Net framework. Currently ie is running on version " + Environment.Version + " of the framework.",
                    "Install dotnet framework version 2.0 on the client",
                    "[FAILED]"
                }, lines);
                // Selecting the last [FAILED] makes SelectionAlignment report that paragraph's
                // alignment.
                report.Select(report.Text.LastIndexOf("[FAILED]"), "[FAILED]".Length);
                Assert.Equal(HorizontalAlignment.Right, report.SelectionAlignment);
                Assert.True(form.Visible);
            }
        }
    }

    /// <summary>
    /// Its own site; the control sets DataFactory's statics, so its test runs alone.
    /// </summary>
    [CollectionDefinition("Diagnostics", DisableParallelization = true)]
    public class DiagnosticsCollection : ICollectionFixture<SiteFixture>
    {
    }
}
