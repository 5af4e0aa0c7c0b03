/*
 * Checks how the site draws and presents the sample map. It covers the PNG from the image handler,
 * with its size, colours, licence overlay and resizing, and the viewer page's image map, pop-up
 * layers, link icons and plain map text. Two tests write altered copies of sample.xml into the
 * data folder to drive the path through the Custom link plug-in. All requests go to the shared
 * site host of the fixture.
 */
using System.Drawing;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Se.Tests.Server
{
    /// <summary>
    /// The map image from ProcessMapImage.axd, and the image map, pop-ups and text the viewer page
    /// shows, for the site's App_Data/ProcessMaps/sample.xml (Plan, Act, Done in a row).
    /// </summary>
    [Collection("Site")]
    public class MapTests
    {
        private readonly SiteFixture _site;

        public MapTests(SiteFixture site)
        {
            _site = site;
        }

        /// <summary>
        /// Asserts the headers that each map image must carry and decodes the body; the caller
        /// disposes the returned Bitmap.
        /// </summary>
        private Bitmap GetImage(string path)
        {
            Reply response = _site.Get(path);
            Assert.Equal(HttpStatusCode.OK, response.Status);
            Assert.Equal("image/png", response.ContentType);
            Assert.Equal("public", response.Headers["Cache-Control"]);
            return new Bitmap(new MemoryStream(response.Body));
        }

        [Fact]
        public void MapImage_IsDrawnFromTheMap_WithTheUnregisteredOverlay()
        {
            using (Bitmap image = GetImage(SiteFixture.Extension + "sample.xml/ProcessMapImage.axd"))
            {
                // The three 120x60 symbols span x 20..540, y 20..80.
                Assert.Equal(new Size(520, 60), image.Size);
                // The image is cropped to the symbols, so map x 20..540 and y 20..80 become 0..520
                // and 0..60; the pixels at x 3 and x 203, both at y 57, fall inside the first and
                // second symbols near their lower edge.
                Assert.Equal(Color.LightSteelBlue.ToArgb(), image.GetPixel(3, 57).ToArgb());
                Assert.Equal(Color.PaleGreen.ToArgb(), image.GetPixel(203, 57).ToArgb());
                // No licence: the red "UNREGISTERED" text lies over the map.
                int red = 0;
                for (int x = 0; x < image.Width; x++)
                    for (int y = 0; y < image.Height; y++)
                    {
                        Color c = image.GetPixel(x, y);
                        // Counts strongly red pixels; needing more than 100 of them keeps a few
                        // stray reddish pixels from passing as the overlay.
                        if (c.R > 200 && c.G < 60 && c.B < 60) red++;
                    }
                Assert.True(red > 100, "red overlay pixels: " + red);
            }
        }

        [Fact]
        public void MapImage_IsResizedWhenAsked()
        {
            using (Bitmap image = GetImage(SiteFixture.Extension + "sample.xml/ProcessMapImage.axd?Width=260&Height=100"))
            {
                // Without KeepProportions the image is stretched to exactly the asked size.
                Assert.Equal(new Size(260, 100), image.Size);
            }
            using (Bitmap image = GetImage(SiteFixture.Extension + "sample.xml/ProcessMapImage.axd?Width=260&Height=100&KeepProportions=true"))
            {
                // With KeepProportions the 520x60 map is scaled by the smaller factor, 260/520 =
                // 0.5 rather than 100/60, which gives 260x30.
                Assert.Equal(new Size(260, 30), image.Size);
            }
        }

        [Fact]
        public void MapImage_OfAMissingMap_Is404()
        {
            Assert.Equal(HttpStatusCode.NotFound, _site.Get(SiteFixture.Extension + "nosuch.xml/ProcessMapImage.axd").Status);
        }

        [Fact]
        public void ViewPage_ShowsImageMapPopupsAndMapText()
        {
            string html = _site.GetText(SiteFixture.Extension + "ViewProcessMap.aspx?id=sample.xml");

            Assert.Contains("<map id=\"pmId\" name=\"pm\">", html);
            // One link: the area opens it; two links: the area opens the item's pop-up layer.
            Assert.Contains("<area shape=\"RECT\" coords=\"0,0,120,60\" href=\"javascript:OpenLayerById('pm_Layer0',0)\"", html);
            // Layers are numbered by item, pm_Layer0 for the first symbol and pm_Layer1 for the
            // second, and a hidden layer carries the pmLinkPopupHidden class.
            Assert.Contains("<div id='pm_Layer1' class=\"pmLinkPopupHidden\">", html);
            // A link's icon comes from the image handler by document type, and the link opens
            // through the page's OpenLink script with the _blank target.
            Assert.Contains("<a href=\"javascript:OpenLink('http://example.com/plan.pdf','_blank')\" style=\"background-image: url(ProcessMapImage.axd?DocumentType=Pdf)\">Plan document</a>", html);
            Assert.Contains("<a href=\"javascript:OpenProcessMap('sample.xml','')\"", html);
            // The map text joins each symbol's text with its links' texts and URLs in map order,
            // separated by spaces and ending in one.
            Assert.Contains("<p id=\"mapText\">Plan Plan document http://example.com/plan.pdf Act Work instruction http://example.com/work.doc Sub process sample.xml Done </p>", html);

            // The pop-up's icon URL is served by the handler.
            string icon = Regex.Match(html, @"url\((ProcessMapImage\.axd\?DocumentType=Word)\)").Groups[1].Value;
            // The captured URL is relative, so it is resolved against the extension path the
            // viewer page lives under.
            Reply response = _site.Get(SiteFixture.Extension + icon);
            Assert.Equal(HttpStatusCode.OK, response.Status);
            Assert.Equal("image/png", response.ContentType);
        }

        /// <summary>
        /// Saves a copy of sample.xml whose first link is a Custom link with the given argument.
        /// </summary>
        private void WriteCustomLinkMap(string name, string argument)
        {
            // Plain string replacement: an Argument element is added after the plan link's Url,
            // and <Type>Pdf</Type> becomes Custom, while the rest of sample.xml is kept.
            string xml = File.ReadAllText(_site.DataPath("sample.xml"))
                .Replace("<Url>http://example.com/plan.pdf</Url>", "<Url>doc/42</Url><Argument>" + argument + "</Argument>")
                .Replace("<Type>Pdf</Type>", "<Type>Custom</Type>");
            File.WriteAllText(_site.DataPath(name), xml);
        }

        [Fact]
        public void CustomLink_IsMadeByTheConfiguredPlugin()
        {
            // The argument names TestLinkPlugin, the plug-in the fixture registers in the copy's
            // web.config; the page takes the link's href from it, built here from the Url doc/42.
            WriteCustomLinkMap("custom.xml", "Custom:TestPlugin");

            string html = _site.GetText(SiteFixture.Extension + "ViewProcessMap.aspx?id=custom.xml");

            Assert.Contains("<a href=\"http://plugin.test/doc/42\"", html);
        }

        [Fact]
        public void CustomLink_ToAPluginNotConfigured_FailsThePage()
        {
            WriteCustomLinkMap("missingplugin.xml", "Custom:Missing");

            Reply response = _site.Get(SiteFixture.Extension + "ViewProcessMap.aspx?id=missingplugin.xml");

            // A plug-in name that is not registered fails the whole page with a 500, and the error
            // text names that plug-in.
            Assert.Equal(HttpStatusCode.InternalServerError, response.Status);
            Assert.Contains("Custom ILinkPlugin named Missing", response.Text);
        }
    }
}
