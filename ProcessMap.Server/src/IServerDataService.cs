/*
 * Declares the server-side operations added on top of IDataService: data paths, image data,
 * license data, fonts and pages. ProcessMapService resolves one per request and reads document
 * type icons through it.
 */
using ProcessMap.Server.Common;
using Se.AlteTec.License;
using ProcessMapEditor.Data;

namespace ProcessMap.Server
{
    /// <summary>
    /// Extends IDataService with a few server methods.
    /// </summary>
    public interface IServerDataService : IDataService
    {

        string ProcessMapXmlDataPath { get; }

        string ProcessMapBasePath { get; }

        ProcessMapImageData GetProcessMapImageData(string identifier);

        ImageData GetDocumentTypeImageData(DocumentTypes documentType);

        LicenseData GetLicenseData();

        string[] GetAllFonts();

        ProcessMapPage[] GetPageCollection();
    }
}
