/*
 * Builds the launch URL for the editor or admin client, with the server path, the language and the
 * forms-authentication cookie as query parameters. AddIfMissing keeps values the caller supplies
 * ahead of these defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.Security;
using Se.AlteTec;

namespace ProcessMap.Server
{

    /// <summary>
    /// Selects which configured client location GetClientApplicationUrl uses; any value other than
    /// Admin gets the editor location.
    /// </summary>
    public enum ClientApplication
    {
        Editor,
        Admin
    }

    public static class ClientUtil
    {
        public static string GetClientApplicationUrl(Uri webBaseUri, ClientApplication application, string lang, Dictionary<string, string> extraParameters)
        {
            // An empty language falls back to the current UI culture in upper case, so a Swedish
            // UI culture gives "SV".
            if (string.IsNullOrEmpty(lang))
            {
                lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper();
            }

            ParameterString parameters = new ParameterString();
            if (extraParameters != null && extraParameters.Count > 0)
            {
                // Extra parameters go in first, so the AddIfMissing calls below never overwrite
                // them; a caller can override serverUrl, language or the cookie values this way.
                parameters.AddRange(extraParameters);
            }

            // Need app serverUrl, may also contain parts of path.
            AddIfMissing(parameters, "serverUrl", ServerDataFactory.Instance.ProcessMapBasePath);

            // Language
            AddIfMissing(parameters, "language", lang);

            //Cookie
            if (HttpContext.Current != null)
            {
                // Forwards the forms-authentication cookie name and value when the request carries
                // that cookie; outside an HTTP request no cookie parameters are added.
                HttpCookie cookie = HttpContext.Current.Request.Cookies[FormsAuthentication.FormsCookieName];
                if (cookie != null)
                {
                    AddIfMissing(parameters, "cookieName", cookie.Name);
                    AddIfMissing(parameters, "cookieValue", cookie.Value);
                }
            }
            
            string appUrl = Configuration.ProcessMapConfigurationSection.ProcessMapEditorLocation;
            if (application == ClientApplication.Admin)
            {
                appUrl = Configuration.ProcessMapConfigurationSection.ProcessMapAdminClientLocation;
            }
            Uri uri;
            // An absolute configured location is used as it is; a UriFormatException marks it as
            // relative, and it is then resolved against webBaseUri.
            try
            {
                uri = new Uri(appUrl);
            }
            catch (UriFormatException)
            {
                // must be relative.
                uri = new Uri(webBaseUri, appUrl);
            }

            string url = String.Format("{0}?{1}", uri, parameters.ToString("=", "&", HttpUtility.UrlEncode));
            return url;
        }

        /// <summary>
        /// The first value stored for a key wins; later calls with the same key are ignored.
        /// </summary>
        public static void AddIfMissing(this ParameterString parameters, string key, string value)
        {
            if (!parameters.ContainsKey(key))
            {
                parameters.Add(key, value);
            }
        }
    }
}
