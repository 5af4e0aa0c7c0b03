/*
 * Serves a process map editor's data requests from local files and shared settings. Document type
 * images are read once per instance from a "DocumentTypeImages" folder under the configured
 * template folder, behind a double-checked lock. Templates are read again from the template
 * folder's XML files on every call. Configuration reads and saves are handed to the static
 * BaseEPiUtil, which caches the editor configuration and reloads it when the file changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using ProcessMap.EPiServerX.Common.Extensions.ProcessMapExtension;
using ProcessMap.Server;
using ProcessMap.Server.Common;
using ProcessMap.Server.Configuration;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V3;
using Se.AlteTec.License;

namespace ProcessMap.EpiserverX.Common
{
    public abstract class EPiServerDataServiceBase : ServerDataServiceBase
    {
        private readonly object _documentTypeImagesLock = new object();
        /// <summary>
        /// Volatile so that a thread skipping the lock sees a dictionary only after it has been
        /// fully built and assigned.
        /// </summary>
        private volatile Dictionary<DocumentTypes, ImageData> _documentTypeImages;
        private string _webConfigXmlDataPath;

        /// <summary>
        /// Built on first use and then kept for the life of the instance, so images added to the
        /// folder later are not picked up.
        /// </summary>
        private Dictionary<DocumentTypes, ImageData> DocumentTypeImages
        {
            get
            {
                if (_documentTypeImages == null)
                {
                    lock (_documentTypeImagesLock)
                    {
                        // Checked again inside the lock because another thread may have built the
                        // dictionary while this one waited.
                        if (_documentTypeImages == null)
                        {
                            var images = new Dictionary<DocumentTypes, ImageData>();
                            var dirInfo = new DirectoryInfo(Path.Combine(ProcessMapConfigurationSection.Instance.AppSettings["TemplateFolder"].Value, "DocumentTypeImages"));
                            var files = dirInfo.GetFiles("*.*");

                            foreach (var fileInfo in files)
                            {
                                if (fileInfo != null)
                                {
                                    using (var fs = fileInfo.OpenRead())
                                    {
                                        var buffer = new byte[fs.Length];
                                        fs.Read(buffer, 0, (int)fs.Length);
                                        // Every file in the folder, whatever its extension, is
                                        // offered to AddImage under its file name.
                                        images.AddImage(fileInfo.Name, buffer);
                                    }
                                }
                            }
                            // Assigned only after the loop, so other threads never see a
                            // dictionary that is half filled.
                            _documentTypeImages = images;
                        }
                    }
                }
                return _documentTypeImages;
            }
        }

        /// <summary>
        /// Re-reads the setting on every call and strips all trailing slashes or backslashes, e.g.
        /// "D:\maps\/" becomes "D:\maps".
        /// </summary>
        public override string ProcessMapXmlDataPath
        {
            get
            {
                _webConfigXmlDataPath = ProcessMapConfigurationSection.Instance.AppSettings["XMLDataPath"].Value;
                while (_webConfigXmlDataPath.EndsWith("\\") || _webConfigXmlDataPath.EndsWith("/"))
                {
                    _webConfigXmlDataPath = _webConfigXmlDataPath.Substring(0, _webConfigXmlDataPath.Length - 1);
                }
                return _webConfigXmlDataPath;
            }
        }

        public override EditorConfiguration GetConfiguration()
        {
            return BaseEPiUtil.Configuration;
        }

        public override void SaveConfiguration(EditorConfiguration configuration)
        {
            BaseEPiUtil.SaveConfiguration(configuration);
        }

        public override ImageData GetDocumentTypeImageData(DocumentTypes documentType)
        {
            // Falls back to the Unknown entry's image when the type has no image of its own, and
            // returns null when neither is present.
            if (DocumentTypeImages.ContainsKey(documentType))
                return DocumentTypeImages[documentType];

            if (DocumentTypeImages.ContainsKey(DocumentTypes.Unknown))
                return DocumentTypeImages[DocumentTypes.Unknown];

            return null;
        }

        public override LicenseData GetLicenseData()
        {
            // Validation runs first, and its result is not used here before the data is fetched.
            LicenseRuntime.ValidateLicense(null);
            return LicenseRuntime.GetLicenseData(null);
        }

        public override string GetProcessMapName(string identifier)
        {
            throw new NotImplementedException();
        }

        public override string DiagnosticsTest()
        {
            throw new NotImplementedException();
        }

        public override DateTime Ping()
        {
            return DateTime.Now;
        }

        public override ProcessMapItemTemplate GetTemplate(int templateId)
        {
            // Loads and deserializes every template from disk just to pick one by id.
            return GetAllTemplates().GetItemById(templateId);
        }

        public override ProcessMapItemTemplateList GetAllTemplates()
        {
            // Uses the same TemplateFolder setting as the document type images, but only reads its
            // top-level *.xml files.
            var templatesDir = new DirectoryInfo(ProcessMapConfigurationSection.Instance.AppSettings["TemplateFolder"].Value);
            var files = templatesDir.GetFiles("*.xml");

            ProcessMapItemTemplateList templateList = new ProcessMapItemTemplateList();

            foreach (var fileInfo in files)
            {
                StreamReader sr = null;
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ProcessMapItemTemplate));
                    sr = fileInfo.OpenText();
                    // A file that cannot be opened or deserialized is left out of the list; the
                    // remaining files are still read.
                    var template = (ProcessMapItemTemplate)serializer.Deserialize(sr);
                    templateList.Add(template);
                }
                catch
                {
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                    }
                }
            }

            return templateList;
        }

        /// <summary>
        /// Parse filename form processmap identifier
        /// </summary>
        public static string ParseFilename(string identifier)
        {
            // Null and empty identifiers are returned unchanged.
            if (String.IsNullOrEmpty(identifier))
                return identifier;

            // Strip away attribute path if exists
            if (identifier.Contains("|"))
                identifier = identifier.Substring(0, identifier.IndexOf("|"));
            
            // For example, "map.xml|node/attr" gives "map.xml", and an identifier with no "|" is
            // returned whole.
            return identifier;
        }
    }
}
