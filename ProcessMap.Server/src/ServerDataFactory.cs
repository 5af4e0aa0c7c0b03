/*
 * Process-wide entry point to the configured data service. Instance is a lazily created singleton.
 * Its DataServiceFactory property builds the IServerDataServiceFactory once, from the type named
 * in ProcessMapConfigurationSection, and DataService asks that factory for a service on each
 * access, passing the current request URL. Most public methods log the call, forward it to
 * DataService, and on failure log and rethrow the exception unchanged. Image URLs for document
 * types are computed once from the DocumentTypes enum and then cached.
 */
namespace ProcessMap.Server
{
    using System;
    using System.Collections.Generic;
    using log4net;
    using ProcessMap.Server.Common;
    using ProcessMap.Server.Configuration;
    using ProcessMapEditor.Data;
    using ProcessMapEditor.Data.Configuration;
    using ProcessMapEditor.Data.V3;
    using Se.AlteTec.License;

    /// <summary>
    /// Creates an instance and initializes it with the correct values of IServerDataService type.
    /// The actual type is defined and read from configuration file.
    /// </summary>
    public class ServerDataFactory
    {
        #region Vars

        private static readonly ILog log = LogManager.GetLogger(typeof(ServerDataFactory));
        private static readonly object _instanceLock = new object();
        /// <summary>
        /// Per-instance locks for the two lazily built members; the static lock guards only the
        /// creation of the singleton.
        /// </summary>
        private readonly object _dataServiceFactoryLock = new object();
        private readonly object _documentTypeUrlsLock = new object();
        private static ServerDataFactory _instance;
        private IServerDataServiceFactory _dataServiceFactory;
        private Dictionary<DocumentTypes, string> _documentTypeUrls;

        #endregion

        #region Properties

        public static ServerDataFactory Instance
        {
            get
            {
                // Double-checked locking: the outer check avoids taking the lock once the instance
                // exists, and the inner one stops two threads that both saw null from creating two
                // instances.
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new ServerDataFactory();
                        }
                    }
                }

                return _instance;
            }
        }

        public IServerDataService DataService
        {
            get
            {
                // url stays null outside an HTTP request, and that null is passed on to the
                // factory.
                string url = null;
                try
                {
                    if (System.Web.HttpContext.Current != null)
                    {
                        url = System.Web.HttpContext.Current.Request.Url.ToString();
                    }

                    // A service is requested from the factory on every access, using the URL of
                    // the current request.
                    IServerDataService dataService = DataServiceFactory.GetService(url);

                    // A null service is only logged and then returned. Members below that call a
                    // method on it then throw NullReferenceException, which their catch blocks log
                    // and rethrow.
                    if (dataService == null)
                    {
                        log.ErrorFormat("Cannot get DataService for url {0}", url);
                    }

                    return dataService;
                }
                catch (Exception e)
                {
                    log.Error("Cannot get DataService for url " + url, e);
                    throw;
                }
            }
        }

        private IServerDataServiceFactory DataServiceFactory
        {
            get
            {
                if (_dataServiceFactory == null)
                {
                    lock (_dataServiceFactoryLock)
                    {
                        if (_dataServiceFactory == null)
                        {
                            try
                            {
                                // Activator.CreateInstance needs a public parameterless
                                // constructor on the configured type. With no factory configured,
                                // the type is null and the call throws. That exception is logged
                                // and rethrown, and the field stays null, so the next access tries
                                // again.
                                _dataServiceFactory = Activator.CreateInstance
                                    (ProcessMapConfigurationSection.Instance.DataServiceFactoryType) as IServerDataServiceFactory;

                                // Checks the new instance against the configured type before it
                                // reaches the first caller.
                                ProcessMapConfigurationSection.Instance.EnsureDataServiceFactoryIsCorrectlyConfigured(_dataServiceFactory);
                            }
                            catch (Exception e)
                            {
                                log.Error("Error getting DataServiceFactory ", e);
                                throw;
                            }
                        }
                    }
                }

                return _dataServiceFactory;
            }
        }

        /// <summary>
        /// Read from the data service for the current request, so it needs the same configuration
        /// as every other call.
        /// </summary>
        public string ProcessMapXmlDataPath
        {
            get
            {
                try
                {
                    return DataService.ProcessMapXmlDataPath;
                }
                catch (Exception e)
                {
                    log.Error("Error getting default ProcessMapXmlDataPath", e);
                    throw;
                }
            }
        }

        public string ProcessMapBasePath
        {
            get
            {
                try
                {
                    return DataService.ProcessMapBasePath;
                }
                catch (Exception e)
                {
                    log.Error("Error getting default ProcessMapBasePath", e);
                    throw;
                }
            }
        }

        private Dictionary<DocumentTypes, string> DocumentTypeUrls
        {
            get
            {
                if (_documentTypeUrls == null)
                {
                    lock (_documentTypeUrlsLock)
                    {
                        if (_documentTypeUrls == null)
                        {
                            try
                            {
                                Type documentTypeType = typeof(DocumentTypes);
                                // Filled in a local and assigned only when complete, so a thread
                                // that checks it outside the lock sees a whole dictionary.
                                var documentTypeUrls = new Dictionary<DocumentTypes, string>();

                                // Enum.GetValues yields every defined value, so the cached
                                // dictionary has an entry for each one.
                                foreach (object o in Enum.GetValues(documentTypeType))
                                {
                                    var documentType = (DocumentTypes)o;

                                    var parameters = new ProcessMapImageParameters(documentType);
                                    // A relative URL, resolved against the page that uses it, that
                                    // points at the image handler and carries the document type's
                                    // query parameters.
                                    var imageSource = "ProcessMapImage.axd?" + parameters.ToQueryParameters();

                                    documentTypeUrls.Add(documentType, imageSource);
                                }

                                _documentTypeUrls = documentTypeUrls;
                            }
                            catch (Exception e)
                            {
                                log.Error("Error getting DocumentTypeUrls", e);
                                throw;
                            }
                        }
                    }
                }

                return _documentTypeUrls;
            }
        }
        #endregion

		#region Constructor
        /// <summary>
        /// Private, so Instance is the only way to obtain the factory.
        /// </summary>
        private ServerDataFactory()
		{
		}
		#endregion


        /// <summary>
        /// Unlike DataService, takes the URL from the caller instead of from the current request.
        /// </summary>
        public IServerDataService GetService(string url)
        {
            try
            {
                log.InfoFormat("GetService({0})", url);
                return DataServiceFactory.GetService(url);
            }
            catch (Exception e)
            {
                log.Error(string.Format("GetService({0}) threw an exception", url ?? "<null>"), e);
                throw;
            }
        }

        public EditorConfiguration GetConfiguration()
        {
            try
            {
                log.Info("GetConfiguration()");
                var config = DataService.GetConfiguration();
                return config;
            }
            catch (Exception e)
            {
                log.Error("GetConfiguration() threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Save configuration settings.
        /// </summary>
        /// <param name="configuration"></param>
        public void SaveConfiguration(EditorConfiguration configuration)
        {
            try
            {
                log.Info("SaveConfiguration()");
                DataService.SaveConfiguration(configuration);
            }
            catch (Exception e)
            {
                log.Error("SaveConfiguration(EditorConfiguration) threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Get the symbol template that matches the supplied template id.
        /// </summary>
        /// <param name="templateId"></param>
        /// <returns></returns>
        public ProcessMapItemTemplate GetTemplate(int templateId)
        {
            try
            {
                log.InfoFormat("GetTemplate({0})", templateId);
                return DataService.GetTemplate(templateId);
            }
            catch (Exception e)
            {
                log.Error("GetTemplate(" + templateId + ") threw an exception", e);
                throw;
            }
        }

        public ProcessMapItemTemplateList GetAllTemplates()
        {
            try
            {
                log.InfoFormat("GetAllTemplates()");
                return DataService.GetAllTemplates();
            }
            catch (Exception e)
            {
                log.Error("GetAllTemplates() threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Read the content of the specified document.
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns>The XML content of the process map.</returns>
        public string LoadProcessMap(string identifier)
        {
            try
            {
                log.InfoFormat("LoadProcessMap({0})", identifier);
                return DataService.LoadProcessMap(identifier);
            }
            catch (Exception e)
            {
                log.Error("LoadProcessMap(" + identifier + ") threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Save the content of the specified document.
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="xmlDefinition">Document content in XML.</param>
        public string SaveProcessMap(string identifier, string xmlDefinition)
        {
            try
            {
                log.InfoFormat("SaveProcessMap({0})", identifier);
                // The null check sits inside the try, so a missing definition is also logged
                // before the ArgumentNullException leaves.
                if (xmlDefinition == null)
                {
                    throw new ArgumentNullException("xmlDefinition");
                }

                return DataService.SaveProcessMap(identifier, xmlDefinition);
            }
            catch (Exception e)
            {
                log.Error("SaveProcessMap(" + identifier + ", XmlDefinition) threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Returns the image data of the specified ProcessMap.
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        public ProcessMapImageData GetProcessMapImageData(string identifier)
        {
            try
            {
                log.InfoFormat("GetProcessMapImageData({0})", identifier);
                return DataService.GetProcessMapImageData(identifier);
            }
            catch (Exception e)
            {
                log.Error("GetProcessMapImageData(" + identifier + ") threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Creates a ProcessMapImageData object based on the supplied content.
        /// </summary>
        /// <param name="xmlDefinition"></param>
        /// <returns></returns>
        public ProcessMapImageData CreateProcessMapImageData(string xmlDefinition)
        {
            try
            {
                // Renders the XML definition without calling the data service. The content type is
                // then set from processMapImageContentType, which is image/png by default.
                var xslt = Drawer.CreateProcessMapImageData(xmlDefinition);
                xslt.ContentType = ProcessMapConfigurationSection.Instance.ProcessMapImageContentType;
                return xslt;
            }
            catch (Exception e)
            {
                log.Error("CreateProcessMapImageData(string) threw an exception", e);
                throw;
            }
        }

        public string GetImageUrl(DocumentTypes type)
        {
            try
            {
                log.InfoFormat("GetImageUrl({0})", type);

                // DocumentTypeUrls holds every defined DocumentTypes value. The fallback therefore
                // only applies to a value cast from an undefined integer, which then gets the
                // Default URL.
                if (DocumentTypeUrls.ContainsKey(type))
                {
                    return DocumentTypeUrls[type];
                }

                // Not found, try the Default
                type = DocumentTypes.Default;

                return DocumentTypeUrls.ContainsKey(type) ? DocumentTypeUrls[type] : null;
            }
            catch (Exception e)
            {
                log.Error("GetImageUrl(" + type + ") threw an exception", e);
                throw;
            }
        }

        public ImageData GetDocumentTypeImageData(DocumentTypes type)
        {
            try
            {
                log.InfoFormat("GetDocumentTypeImageData({0})", type);
                return DataService.GetDocumentTypeImageData(type);
            }
            catch (Exception e)
            {
                log.Error("GetDocumentTypeImageData(" + type + ") threw an exception", e);
                throw;
            }
        }

        public string GetProcessMapName(string identifier)
        {
            try
            {
                log.InfoFormat("GetProcessMapName({0})", identifier);
                return DataService.GetProcessMapName(identifier);
            }
            catch (Exception e)
            {
                log.Error("GetProcessMapName(" + identifier + ") threw an exception", e);
                throw;
            }
        }

        public ProcessMapPage[] GetPageCollection()
        {
            try
            {
                log.InfoFormat("GetPageCollection()");
                return DataService.GetPageCollection();
            }
            catch (Exception e)
            {
                log.Error("GetPageCollection() threw an exception", e);
                throw;
            }
        }

        /// <summary>
        /// Ping and the two list methods below have no logging wrapper, so their exceptions pass
        /// through this class unlogged.
        /// </summary>
        public DateTime Ping()
        {
            return DataService.Ping();
        }

        public string[] GetAllFonts()
        {
            return DataService.GetAllFonts();
        }

        public string[] GetAllLanguages()
        {
            return DataService.GetAllLanguages();
        }
    }
}
