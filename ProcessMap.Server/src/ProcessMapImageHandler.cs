/*
 * Serves images over HTTP: either the stored image for a document type or a rendered process map
 * image, which can be resized. ProcessRequest parses the query string into
 * ProcessMapImageParameters. A DocumentType value selects GetDocumentTypeImageData; otherwise
 * GetProcessMapImageData derives an execution path from the request URL, fetches the image through
 * ServerDataFactory and passes it to PerformTransformation. An empty result produces a 404, and a
 * non-empty one is written with its own content type.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;
using log4net;
using ProcessMap.Server.Common;
using Se.AlteTec.Drawing;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;

namespace ProcessMap.Server
{
    /// <summary>
    /// Http Handler that receives request like /ProcessMapImage.axd?ProcessMapID=1234 
    /// Generates an image of the ProcessMap on the fly.
    /// </summary>
    public class ProcessMapImageHandler : IHttpHandler
    {
        #region Vars

        private static readonly ILog Log = LogManager.GetLogger(typeof(ProcessMapImageHandler));

        #endregion

        #region IHttpHandler Members

        /// <summary>
        /// Since the request is unlikely to occur multiple times per second this can be reused
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            try
            {
                Log.DebugFormat("ProcessRequest(\"{0}\")", context.Request.Url);
                // Uri.Query includes the leading question mark. It is stripped so that
                // ProcessMapImageParameters receives only the name=value pairs.
                string queryParameters = context.Request.Url.Query;
                // Make sure query string starts with "?"
                if (!string.IsNullOrEmpty(queryParameters) && queryParameters.StartsWith("?"))
                {
                    queryParameters = queryParameters.Substring(1);
                }
                ProcessMapImageParameters transformationParameters = new ProcessMapImageParameters(queryParameters);

                // Document type images are returned as stored, without resizing; only process map
                // images go through PerformTransformation.
                ImageData imageData = transformationParameters.DocumentType.HasValue ?
                                        GetDocumentTypeImageData(context, transformationParameters.DocumentType.Value) :
                                        GetProcessMapImageData(context, transformationParameters);

                HttpResponse response = context.Response;

                // Null image data, null bytes and zero-length bytes all give the same 404
                // response.
                if (imageData == null || imageData.Data == null || imageData.Data.Length == 0)
                {
                    response.Clear();
                    response.StatusCode = 404;
                    response.StatusDescription = "Image file not found";
                    Log.DebugFormat(response.StatusDescription);
                    return;
                }

                response.Clear();
                // Marks the image as cacheable by browsers and shared caches, and advertises byte
                // range support for the body.
                response.CacheControl = "public";
                response.AppendHeader("Accept-Ranges", "bytes");
                response.ContentType = imageData.ContentType;
                response.BinaryWrite(imageData.Data);
            }
            catch (Exception e)
            {
                // Exceptions are logged here and not rethrown to ASP.NET.
                Log.Error(e);
            }
        }

        #endregion

        #region Help classes

        private static ImageData GetDocumentTypeImageData(HttpContext context, DocumentTypes documentType)
        {
            return ServerDataFactory.Instance.GetDocumentTypeImageData(documentType);
        }

        private static ImageData GetProcessMapImageData(HttpContext context, ProcessMapImageParameters transformationParameters)
        {
            if (context == null || context.Request == null || context.Request.Url == null)
            {
                return null;
            }

            // Resolve execution path from handler name i.e. /ProcessMap/ProcessMapImage.axd Of simulation /ProcessMapNew/ProcessMapImage.axd
            string regularExpression = @"^(.+)/ProcessMapImage.axd";
            var match = Regex.Match(context.Request.Url.ToString(), regularExpression);

            if (!match.Success)
            {
                throw new ApplicationException(string.Format("Error parsing url '{0}'. Could not find handler name {1}", context.Request.Url, EditorConfiguration.ProcessMapImageHandlerName));
            }

            string executionPath = match.Groups[1].Value;
            // The execution path is passed as the identifier argument of
            // ServerDataFactory.GetProcessMapImageData.
            var imageData = ServerDataFactory.Instance.GetProcessMapImageData(executionPath);

            if (imageData == null)
            {
                return null;
            }

            byte[] data = imageData.Data;
            if (data == null)
            {
                throw new ApplicationException("The ImageData could not be created for the image.");
            }

            // The transformed bytes replace Data on the same object, which is returned with its
            // original ContentType.
            imageData.Data = PerformTransformation(data, imageData.ContentType, transformationParameters);
            return imageData;
        }

        /// <summary>
        /// Applicerar resize och compression efter parametrarna som skickas in. Om ingen av parametrarna är satta så körs ingen transformation.
        /// </summary>
        /// <param name="imageData"></param>
        /// <param name="contentType"></param>
        /// <param name="transformationParameters"></param>
        /// <returns>Bildens byte-representation</returns>
        private static byte[] PerformTransformation(byte[] imageData, string contentType, ProcessMapImageParameters transformationParameters)
        {
            // Either dimension alone triggers resizing, and the missing one is passed as 0 to
            // ImageUtil.ResizeImage.
            if (!transformationParameters.Height.HasValue && !transformationParameters.Width.HasValue)
            {
                return imageData;
            }

            System.Drawing.Image image = null;
            System.IO.MemoryStream originalMs = null;
            try
            {
                // The stream stays open while the image is in use; the original image and the
                // stream are disposed in the finally block whether or not resizing succeeds.
                originalMs = new System.IO.MemoryStream(imageData);
                image = System.Drawing.Image.FromStream(originalMs);
                
                bool keepProportions = transformationParameters.KeepProportions.GetValueOrDefault(false);
                int width = transformationParameters.Width.GetValueOrDefault(0);
                int height = transformationParameters.Height.GetValueOrDefault(0);

                // The resized image is disposed by the using block after Drawer.GetImageBytes
                // encodes it in the original content type.
                using (System.Drawing.Image transformedImage = ImageUtil.ResizeImage(image, width, height, keepProportions))
                {
                    return Drawer.GetImageBytes(transformedImage, contentType);
                }
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (originalMs != null)
                {
                    originalMs.Dispose();
                }
            }
        }

        #endregion
    }
}
