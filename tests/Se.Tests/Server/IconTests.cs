/*
 * Fetches document-type icons both through the image handler and through the WCF route, and
 * compares the bytes with the PNG files of the site copy that the fixture runs. It also covers the
 * fallback icon for a type without a file and the 404 for a name that is no document type.
 */
using System.IO;
using System.Net;
using Xunit;

namespace Se.Tests.Server
{
    /// <summary>
    /// Document-type icons from App_Data/Templates/DocumentTypeImages, through the image handler and
    /// the WCF service.
    /// </summary>
    [Collection("Site")]
    public class IconTests
    {
        private readonly SiteFixture _site;

        public IconTests(SiteFixture site)
        {
            _site = site;
        }

        private byte[] PdfIcon
        {
            // Read from the copied site, which holds the same files the host serves, so a
            // byte-for-byte match shows the icon is passed through unchanged.
            get { return File.ReadAllBytes(Path.Combine(_site.Site, "App_Data", "Templates", "DocumentTypeImages", "Pdf.png")); }
        }

        [Fact]
        public void Handler_ServesTheDocumentTypeIcon()
        {
            Reply response = _site.Get("ProcessMapImage.axd?DocumentType=Pdf");

            Assert.Equal(HttpStatusCode.OK, response.Status);
            Assert.Equal("image/png", response.ContentType);
            Assert.Equal(PdfIcon, response.Body);
        }

        [Fact]
        public void WcfService_ServesTheDocumentTypeIcon()
        {
            Reply response = _site.Get(SiteFixture.Extension + "ProcessMapService.svc/icons/DocumentTypes.Pdf");

            Assert.Equal(HttpStatusCode.OK, response.Status);
            Assert.Equal("image/png", response.ContentType);
            Assert.Equal(PdfIcon, response.Body);
        }

        [Theory]
        [InlineData("ProcessMapImage.axd?DocumentType=Custom")]
        [InlineData(SiteFixture.Extension + "ProcessMapService.svc/icons/DocumentTypes.Custom")]
        public void ATypeWithoutAnIcon_GetsTheUnknownIcon(string path)
        {
            // Custom has no icon file, so the Unknown icon stands in.
            Reply response = _site.Get(path);

            Assert.Equal(HttpStatusCode.OK, response.Status);
            Assert.Equal(File.ReadAllBytes(Path.Combine(_site.Site, "App_Data", "Templates", "DocumentTypeImages", "Unknown.png")), response.Body);
        }

        [Fact]
        public void UnknownIcon_Is404()
        {
            // A name that is no document type.
            Assert.Equal(HttpStatusCode.NotFound, _site.Get(SiteFixture.Extension + "ProcessMapService.svc/icons/DocumentTypes.NoSuchType").Status);
        }
    }
}
