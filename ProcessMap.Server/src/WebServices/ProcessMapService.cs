/*
 * ASMX web service that exposes the data operations over SOAP, with each web method forwarding to
 * ServerDataFactory.Instance. Some methods also log exceptions here before rethrowing them, on top
 * of the logging ServerDataFactory does itself. DiagnosticsTest skips the factory's wrapper
 * methods and calls the current DataService directly.
 */
using System;
using System.Web.Services;
using log4net;
using ProcessMap.Server.Common;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V3;

namespace ProcessMap.Server.WebServices
{
    /// <summary>
    /// Declares WS-I Basic Profile 1.1 conformance and the XML namespace of the service contract.
    /// Changing the namespace changes the contract that clients bind to.
    /// </summary>
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [WebService(Namespace = "http://vendor.example/ProcessMap/v3/ProcessMapService/")]
    public class ProcessMapService : WebService, IDataService
    {
        #region Vars

        private static readonly ILog Log = LogManager.GetLogger(typeof(ProcessMapService));

        #endregion

        #region IDataService Members

        /// <summary>
        /// Without a try block here, failures are logged only by ServerDataFactory.GetTemplate.
        /// </summary>
        [WebMethod]
        public ProcessMapItemTemplate GetTemplate(int templateId)
        {
            return ServerDataFactory.Instance.GetTemplate(templateId);
        }

        [WebMethod]
        public ProcessMapItemTemplateList GetAllTemplates()
        {
            return ServerDataFactory.Instance.GetAllTemplates();
        }

        [WebMethod]
        public string LoadProcessMap(string identifier)
        {
            try
            {
                return ServerDataFactory.Instance.LoadProcessMap(identifier);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [WebMethod]
        public string SaveProcessMap(string identifier, string xmlDefinition)
        {
            try
            {
                return ServerDataFactory.Instance.SaveProcessMap(identifier, xmlDefinition);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [WebMethod]
        public EditorConfiguration GetConfiguration()
        {
            return ServerDataFactory.Instance.GetConfiguration();
        }

        [WebMethod]
        public void SaveConfiguration(EditorConfiguration configuration)
        {
            ServerDataFactory.Instance.SaveConfiguration(configuration);
        }

        [WebMethod]
        public string[] GetAllFonts()
        {
            // Returns the server machine's fonts when the configured data service derives from
            // ServerDataServiceBase.
            return ServerDataFactory.Instance.GetAllFonts();
        }

        [WebMethod]
        public string[] GetAllLanguages()
        {
            return ServerDataFactory.Instance.GetAllLanguages();
        }

        [WebMethod]
        public string GetProcessMapName(string identifier)
        {
            try
            {
                return ServerDataFactory.Instance.GetProcessMapName(identifier);
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [WebMethod]
        public string DiagnosticsTest()
        {
            try
            {
                Log.Info("DiagnosticsTest()");
                // Goes straight to the data service, so the only logging for this call comes from
                // this method and from DataService.
                return ServerDataFactory.Instance.DataService.DiagnosticsTest();
            }
            catch (Exception e)
            {
                Log.Error(e);
                throw;
            }
        }

        [WebMethod]
        public ProcessMapPage[] GetPageCollection()
        {
            try
            {
                return ServerDataFactory.Instance.GetPageCollection();
            }
            catch (Exception e)
            {
                Log.Error("Error invoking GetPageCollection", e);
                throw;
            }
        }

        [WebMethod]
        public DateTime Ping()
        {
            try
            {
                // ServerDataFactory.Ping has no logging of its own, so this catch is the only
                // place a failed ping is logged.
                return ServerDataFactory.Instance.Ping();
            }
            catch (Exception e)
            {
                Log.Error("Error invoking ping", e);
                throw;
            }
        }

        #endregion
    }
}
