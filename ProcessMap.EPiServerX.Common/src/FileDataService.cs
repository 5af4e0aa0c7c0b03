using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using ProcessMap.EPiServerX.Common.Extensions.ProcessMapExtension;
using ProcessMap.Server;
using ProcessMap.Server.Common;
using ProcessMap.Server.Configuration;

namespace ProcessMap.EpiserverX.Common
{
    /// <summary>
    /// The data service of a site without a CMS store: maps are XML files in XMLDataPath, read and
    /// written through BaseEPiUtil, and their images are drawn from that XML. Templates, icons,
    /// settings and the licence come from EPiServerDataServiceBase.
    /// </summary>
    public class FileDataService : EPiServerDataServiceBase
    {
        public FileDataService()
        {
            // BaseEPiUtil keeps its paths in statics that nothing else sets; relative paths in the
            // configuration are taken from the current directory, as the base class reads them.
            BaseEPiUtil.XMLDataPath = Path.GetFullPath(ProcessMapXmlDataPath);
            BaseEPiUtil.SvgImagePath = Path.GetFullPath(ProcessMapConfigurationSection.Instance.AppSettings["TemplateFolder"].Value);
            BaseEPiUtil.ApplicationVirtualDir = (HttpRuntime.AppDomainAppVirtualPath ?? "").TrimEnd('/') + "/";
        }

        /// <summary>
        /// The absolute URL of the ProcessMap extension folder of this site, from the current request.
        /// </summary>
        public override string ProcessMapBasePath
        {
            get { return new Uri(HttpContext.Current.Request.Url, BaseEPiUtil.ProcessMapExtensionVirtualDir).ToString().TrimEnd('/'); }
        }

        public override string LoadProcessMap(string identifier)
        {
            return BaseEPiUtil.LoadProcessMap(ParseFilename(identifier));
        }

        /// <summary>
        /// Overwrites the map of that name; a name that is missing or not "*.xml" gets a new one.
        /// Returns the name saved under.
        /// </summary>
        public override string SaveProcessMap(string identifier, string xmlDefinition)
        {
            return BaseEPiUtil.SaveProcessMap(ParseFilename(identifier), xmlDefinition, true);
        }

        /// <summary>
        /// The identifier is a map's file name or a URL whose last segment is one (the image
        /// handler passes the URL in front of "/ProcessMapImage.axd"). Null when there is no such map.
        /// </summary>
        public override ProcessMapImageData GetProcessMapImageData(string identifier)
        {
            string name = HttpUtility.UrlDecode(identifier.Substring(identifier.LastIndexOf('/') + 1));
            string xmlDefinition = LoadProcessMap(name);
            return xmlDefinition == null ? null : ServerDataFactory.Instance.CreateProcessMapImageData(xmlDefinition);
        }

        public override string GetProcessMapName(string identifier)
        {
            return Path.GetFileNameWithoutExtension(ParseFilename(identifier));
        }

        /// <summary>
        /// One page for each map file in XMLDataPath, by name.
        /// </summary>
        public override ProcessMapPage[] GetPageCollection()
        {
            List<ProcessMapPage> pages = new List<ProcessMapPage>();
            foreach (FileInfo file in new DirectoryInfo(BaseEPiUtil.XMLDataPath).GetFiles("*.xml"))
            {
                if (file.FullName != BaseEPiUtil.ConfigurationFilePath)
                {
                    pages.Add(new ProcessMapPage { Identifier = file.Name, Name = GetProcessMapName(file.Name) });
                }
            }
            pages.Sort((a, b) => string.CompareOrdinal(a.Identifier, b.Identifier));
            return pages.ToArray();
        }

        /// <summary>
        /// The site has one language, that of the request's UI culture.
        /// </summary>
        public override string[] GetAllLanguages()
        {
            return new[] { BaseEPiUtil.ContextLanguage };
        }

        /// <summary>
        /// Reports the data folder, the number of maps and templates, and the licence state.
        /// </summary>
        public override string DiagnosticsTest()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("XMLDataPath: " + BaseEPiUtil.XMLDataPath);
            sb.AppendLine("Maps: " + GetPageCollection().Length);
            sb.AppendLine("Templates: " + GetAllTemplates().Count);
            try
            {
                GetLicenseData();
                sb.AppendLine("License: valid");
            }
            catch (Exception ex)
            {
                sb.AppendLine("License: " + ex.Message);
            }
            return sb.ToString();
        }
    }
}
