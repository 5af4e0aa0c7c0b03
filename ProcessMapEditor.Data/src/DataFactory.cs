using System;
using System.IO;
using System.Net;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V2.Conversion;
using ProcessMapEditor.Data.WebServices;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// The client's access to the map server: the web service, and the settings, symbol
    /// translation and templates it serves, each fetched once and kept; symbol images are read
    /// under BasePath.
    /// </summary>
    public class DataFactory
    {
        #region Fields

        private static DataFactory _instance;
        private static string _processMapBasePath;
        private static string _basePath;
        private static bool _isServerSide;

        private IProcessMapService _processMapService;
        private ProcessMapConfiguration _configuration;
        private SymbolTranslation _symbolTranslation;
        private ProcessMapItemTemplateList _mapItemTemplates;
        /// <summary>
        /// Every template fetched so far, selected or not.
        /// </summary>
        private ProcessMapItemTemplateList _templates = new ProcessMapItemTemplateList();
        private string _formsAuthenticateCookieName;
        private string _formsAuthenticateCookieValue;
        private string _formsAuthenticateCookiePath;
        private string _formsAuthenticateCookieDomain;

        #endregion

        #region Static Properties

        public static DataFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new DataFactory();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Address of the map extension on the server; the web service is ProcessMapService.asmx
        /// under it. A new address makes the next service call connect there.
        /// </summary>
        public static string ProcessMapBasePath
        {
            get { return _processMapBasePath; }
            set
            {
                _processMapBasePath = value;
                if (_instance != null)
                {
                    _instance._processMapService = null;
                }
            }
        }

        /// <summary>
        /// Where the symbol images are: a folder when IsServerSide, else an address; by default
        /// the ProcessMapItems folder under ProcessMapBasePath.
        /// </summary>
        public static string BasePath
        {
            get
            {
                if (_basePath == null && _processMapBasePath != null)
                {
                    return _processMapBasePath.TrimEnd('/') + "/" + ProcessMapConfiguration.PROCESSMAPITEMS_FOLDER;
                }
                return _basePath;
            }
            set { _basePath = value; }
        }

        /// <summary>
        /// True when running on the server, where symbol images are read from disk.
        /// </summary>
        public static bool IsServerSide
        {
            get { return _isServerSide; }
            set { _isServerSide = value; }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Built on first use with a cookie container that holds the forms authentication cookie,
        /// so the calls run as the signed-in user.
        /// </summary>
        public IProcessMapService ProcessMapService
        {
            get
            {
                if (_processMapService == null)
                {
                    WebServices.ProcessMapService service = new WebServices.ProcessMapService();
                    if (_processMapBasePath != null)
                    {
                        service.Url = _processMapBasePath.TrimEnd('/') + "/ProcessMapService.asmx";
                    }
                    service.CookieContainer = new CookieContainer();
                    if (FormsAuthenticateCookieName != null && FormsAuthenticateCookieName.Length > 0)
                    {
                        Cookie cookie = new Cookie(FormsAuthenticateCookieName, FormsAuthenticateCookieValue);
                        if (FormsAuthenticateCookiePath != null && FormsAuthenticateCookiePath.Length > 0)
                        {
                            cookie.Path = FormsAuthenticateCookiePath;
                        }
                        if (FormsAuthenticateCookieDomain != null && FormsAuthenticateCookieDomain.Length > 0)
                        {
                            cookie.Domain = FormsAuthenticateCookieDomain;
                        }
                        // Without a domain the cookie belongs to the service's host.
                        service.CookieContainer.Add(new Uri(service.Url), cookie);
                    }
                    _processMapService = service;
                }
                return _processMapService;
            }
        }

        public ProcessMapConfiguration Configuration
        {
            get
            {
                if (_configuration == null)
                {
                    _configuration = ProcessMapService.GetConfiguration();
                }
                return _configuration;
            }
        }

        public SymbolTranslation SymbolTranslation
        {
            get
            {
                if (_symbolTranslation == null)
                {
                    _symbolTranslation = ProcessMapService.GetSymbolTranslation();
                }
                return _symbolTranslation;
            }
        }

        /// <summary>
        /// The templates selected in the settings, in their order; ids the server does not have
        /// are left out.
        /// </summary>
        public ProcessMapItemTemplateList MapItemTemplates
        {
            get
            {
                if (_mapItemTemplates == null)
                {
                    ProcessMapItemTemplateList templates = new ProcessMapItemTemplateList();
                    foreach (int templateId in Configuration.SelectedTemplates)
                    {
                        ProcessMapItemTemplate template = GetTemplateById(templateId);
                        if (template != null)
                        {
                            templates.Add(template);
                        }
                    }
                    _mapItemTemplates = templates;
                }
                return _mapItemTemplates;
            }
        }

        /// <summary>
        /// The four cookie properties make up the forms authentication cookie; a change takes
        /// effect with the next service built.
        /// </summary>
        public string FormsAuthenticateCookieName
        {
            get { return _formsAuthenticateCookieName; }
            set { _formsAuthenticateCookieName = value; _processMapService = null; }
        }

        public string FormsAuthenticateCookieValue
        {
            get { return _formsAuthenticateCookieValue; }
            set { _formsAuthenticateCookieValue = value; _processMapService = null; }
        }

        public string FormsAuthenticateCookiePath
        {
            get { return _formsAuthenticateCookiePath; }
            set { _formsAuthenticateCookiePath = value; _processMapService = null; }
        }

        public string FormsAuthenticateCookieDomain
        {
            get { return _formsAuthenticateCookieDomain; }
            set { _formsAuthenticateCookieDomain = value; _processMapService = null; }
        }

        #endregion

        #region Constructors

        private DataFactory()
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fetched from the server once, then kept; null when the server has no such template.
        /// </summary>
        public ProcessMapItemTemplate GetTemplateById(int id)
        {
            ProcessMapItemTemplate template = _templates.GetItemById(id);
            if (template == null)
            {
                template = ProcessMapService.GetTemplate(id);
                if (template != null)
                {
                    _templates.Add(template);
                }
            }
            return template;
        }

        public string GetLinkURL(int pageId)
        {
            PageReference pageReference = new PageReference();
            pageReference.ID = pageId;
            return ProcessMapService.GetLinkURL(pageReference);
        }

        public string GetPageName(int pageId)
        {
            PageReference pageReference = new PageReference();
            pageReference.ID = pageId;
            RawPage page = ProcessMapService.GetPage(pageReference);
            if (page == null || page.Property == null)
            {
                return null;
            }
            return GetPropertyValue(page.Property, "PageName");
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Reads the SVG text of a symbol image under BasePath: from disk on the server, else over
        /// HTTP with the service's cookies.
        /// </summary>
        public static string GetSvgXmlData(string imageName)
        {
            if (IsServerSide)
            {
                return File.ReadAllText(Path.Combine(BasePath, imageName));
            }
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(BasePath.TrimEnd('/') + "/" + imageName);
            request.CookieContainer = Instance.ProcessMapService.CookieContainer;
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// The property of that name, compared without case; null when there is none.
        /// </summary>
        public static RawProperty GetProperty(RawProperty[] properties, string name)
        {
            foreach (RawProperty property in properties)
            {
                if (String.Compare(property.Name, name, true) == 0)
                {
                    return property;
                }
            }
            return null;
        }

        public static string GetPropertyValue(RawProperty[] properties, string name)
        {
            RawProperty property = GetProperty(properties, name);
            if (property == null)
            {
                return null;
            }
            return property.Value;
        }

        #endregion
    }
}
