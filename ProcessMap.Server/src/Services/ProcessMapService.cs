/*
 * Serves document type icons over a WCF web endpoint. Each service instance resolves its
 * IServerDataService lazily from the incoming request URI through ServerDataFactory and then
 * reuses it. GetIcon maps a key such as "DocumentTypes.Word" to that service's image data and
 * returns the bytes as a stream with their content type.
 */
using System;
using System.Drawing;
using System.IO;
using System.ServiceModel.Web;
using System.Text.RegularExpressions;
using ProcessMap.Server.Common;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Property;
using ProcessMapEditor.Data.V3;
using log4net;
using Se.AlteTec;

namespace ProcessMap.Server.Services
{
    public class ProcessMapService : IProcessMapService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ProcessMapService));
        
        private IServerDataService _dataService;
        /// <summary>
        /// Needs an active WebOperationContext because the request URI selects the service. Factory
        /// errors are logged and rethrown as ApplicationException with the URI; a failed lookup
        /// leaves the field null, so the next access tries again.
        /// </summary>
        private IServerDataService DataService
        {
            get
            {
                if (this._dataService == null)
                {
                    if (WebOperationContext.Current == null)
                    {
                        log.Error("DataService_get() WebOperationContext.Current is null");
                        throw new ApplicationException("DataService_get() WebOperationContext.Current is null");
                    }
                    string serviceUri = WebOperationContext.Current.IncomingRequest.UriTemplateMatch.RequestUri.ToString();
                    try
                    {
                        this._dataService = ServerDataFactory.Instance.GetService(serviceUri);
                    }
                    catch (Exception ex)
                    {
                        string message = "Error creating dataservice for service " + serviceUri;
                        log.Error(message, ex);
                        throw new ApplicationException(message + Environment.NewLine + ex.Message, ex);
                    }
                }
                return this._dataService;
            }
        }

        public Stream GetIcon(string iconKey)
        {
            if (WebOperationContext.Current == null)
            {
                string message = "GetIcon(" + iconKey + ") WebOperationContext.Current is null";
                log.Error(message);
                throw new ApplicationException(message);
            }

            try
            {
                ImageData imageData = null;
                // Only keys of the form DocumentTypes.<name> are looked up. Any other key, or a
                // name that does not yield a DocumentTypes value, leaves imageData null, and the
                // response becomes a 404 with a null body.
                Match m = Regex.Match(iconKey, @"^DocumentTypes\.(.+)$");
                if (m.Success)
                {
                    string documentTypeEnumName = m.Groups[1].Value;
                    DocumentTypes? documentTypeEnum = Se.AlteTec.EnumUtil.ParseValidEnum(typeof(DocumentTypes), documentTypeEnumName) as DocumentTypes?;
                    if (documentTypeEnum.HasValue)
                    {
                        imageData = DataService.GetDocumentTypeImageData(documentTypeEnum.Value);
                    }
                }

                if (imageData == null)
                {
                    WebOperationContext.Current.OutgoingResponse.SetStatusAsNotFound("No Icon with key '" + iconKey + "' where found");
                    return null;
                }

                // The content type is set before the null-data check, so a missing payload throws
                // after the header is already set; the outer catch logs that exception and
                // rethrows it.
                WebOperationContext.Current.OutgoingResponse.ContentType = imageData.ContentType;

                if (imageData.Data == null)
                {
                    throw new ApplicationException("imageData.Data is null");
                }
                // The stream wraps imageData.Data as read-only, without copying it into a new
                // buffer.
                MemoryStream stream = new MemoryStream(imageData.Data, false);
                return stream;
            }
            catch (Exception ex)
            {
                log.Error("GetIcon(" + iconKey + ")", ex);
                throw;
            }
        }
		
    }
}
