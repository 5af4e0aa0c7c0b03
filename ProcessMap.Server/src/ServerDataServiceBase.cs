/*
 * Abstract base for data services. Concrete classes supply the storage operations for process
 * maps, configuration, templates, images, licence data and languages. The base provides the font
 * list, which is shared by every subclass because it is not virtual. The class implements both the
 * server interface that ServerDataFactory uses and IDataService.
 */
namespace ProcessMap.Server
{
    using System;
    using System.Drawing;
    using System.Linq;
    using Se.AlteTec.License;
    using Server.Common;
    using ProcessMapEditor.Data;
    using ProcessMapEditor.Data.Configuration;
    using ProcessMapEditor.Data.V3;

    /// <summary>
    /// Base class that contains a common implementation of the actual functionality.
    /// </summary>
    public abstract class ServerDataServiceBase : IServerDataService, IDataService
    {
        public abstract string LoadProcessMap(string identifier);
        public abstract string SaveProcessMap(string identifier, string xmlDefinition);
        public abstract EditorConfiguration GetConfiguration();
        public abstract void SaveConfiguration(EditorConfiguration configuration);
        public abstract ProcessMapItemTemplate GetTemplate(int templateId);
        public abstract string GetProcessMapName(string identifier);
        public abstract string DiagnosticsTest();
        public abstract ProcessMapPage[] GetPageCollection();
        public abstract DateTime Ping();

        public abstract string ProcessMapXmlDataPath { get; }
        public abstract string ProcessMapBasePath { get; }

        public abstract ProcessMapItemTemplateList GetAllTemplates();
        public abstract ProcessMapImageData GetProcessMapImageData(string identifier);
        public abstract ImageData GetDocumentTypeImageData(DocumentTypes documentType);
        public abstract LicenseData GetLicenseData();
        public abstract string[] GetAllLanguages();

        public string[] GetAllFonts()
        {
            // Lists the names of the font families installed on the machine running the server,
            // through System.Drawing.
            return FontFamily.Families.Select(x => x.Name).ToArray();
        }
    }
}
