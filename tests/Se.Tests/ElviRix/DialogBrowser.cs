using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using Se.Tests.Server;
using Xunit;

namespace Se.Tests.ElviRix
{
    /// <summary>
    /// Opens the link dialog in headless Chromium inside a page of the test site that plays the opener: its
    /// callback function "linkDone" and the dialog's alert write into the page, a script works the dialog, and the
    /// page's text comes back ("callback:" + the link, "alert:" + the message, or "none").
    /// </summary>
    public static class DialogBrowser
    {
        public const string Dialog = "Extensions/ElviRix/ElviRix.aspx";

        public static string Run(SiteFixture site, string query, string script)
        {
            site.GetText(Dialog); // compiles the page before the browser's clock runs
            string name = "opener-" + Guid.NewGuid().ToString("N") + ".html";
            File.WriteAllText(Path.Combine(site.Site, name),
                "<!DOCTYPE html><html><head><script>\n" +
                "function report(text) { document.getElementById('out').textContent = text; }\n" +
                "function linkDone(link) { report('callback:' + link); }\n" +
                "function work() {\n" +
                "  var w = document.getElementById('dialog').contentWindow, d = w.document;\n" +
                "  if (w.location.search.indexOf('ActionMode') >= 0) { return; }\n" +
                "  w.alert = function (message) { report('alert:' + message); };\n" +
                "  function tab(index) { d.getElementById('targetTabs').children[index].click(); }\n" +
                "  function type(id, value) { d.getElementById(id).focus(); d.getElementById(id).value = value; }\n" +
                script + "\n}\n</script></head><body><div id=\"out\">none</div>" +
                "<iframe id=\"dialog\" onload=\"work()\" src=\"" + Dialog + "?CallbackFunction=linkDone" + query + "\"></iframe></body></html>");

            string profile = Path.Combine(Path.GetTempPath(), "elvirix-chromium-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo start = new ProcessStartInfo("chromium",
                "--headless --no-sandbox --disable-gpu --disable-background-networking --disable-component-update --disable-sync " +
                "--no-first-run --user-data-dir=\"" + profile + "\" --virtual-time-budget=20000 --dump-dom " + site.BaseUrl + name);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            try
            {
                using (Process browser = Process.Start(start))
                {
                    string dom = browser.StandardOutput.ReadToEnd();
                    Assert.True(browser.WaitForExit(120000), "Chromium did not end");
                    Match output = Regex.Match(dom, "<div id=\"out\">([^<]*)</div>");
                    Assert.True(output.Success, "No opener page in Chromium's output: " + dom);
                    return HttpUtility.HtmlDecode(output.Groups[1].Value);
                }
            }
            finally
            {
                if (Directory.Exists(profile))
                {
                    Directory.Delete(profile, true);
                }
            }
        }
    }
}
