/*
 * Static helpers for ASP.NET pages. They build the application base path and URL from the current
 * request and register script blocks on a page once per key. They also format strings for
 * JavaScript literals, CSS style strings and HTML attributes, and search control trees. Each
 * registration method derives a key, checks whether the page already has it, and wraps bare script
 * text in a script element before registering. The key is the script path with slashes replaced, a
 * control UniqueID prefix, or an assembly-qualified type name. The remaining helpers are pure
 * string transformations plus a depth-first control search.
 */
namespace Se.AlteTec.Web {
    public class JScriptUtil {
        /// <summary>
        /// The private constructor prevents instances, since every member is static.
        /// </summary>
        private JScriptUtil() {
        }

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(JScriptUtil));

        /// <summary>
        /// Cached after the first successful read. It stays null when no request is available, so
        /// the next access tries again.
        /// </summary>
        private static string _applicationBasePath = null;

        public static string ApplicationBasePath {
            get {
                if (_applicationBasePath == null) {
                    try {
                        // Any exception is swallowed, including the case where there is no current
                        // HttpContext, leaving the cache null.
                        _applicationBasePath = UriUtil.EnsureSlashAtEnd(System.Web.HttpContext.Current.Request.ApplicationPath);
                    } catch {
                        // Continue
                    }
                }

                return _applicationBasePath;
            }
        }

        public static string ApplicationBaseUrl {
            get {
                // Not cached: the URL is rebuilt from the current request on every access.
                string applicationBaseUrl = null;
                try {
                    // Get local url
                    System.Uri url = System.Web.HttpContext.Current.Request.Url;
                    string localBaseUrl = url.Scheme + System.Uri.SchemeDelimiter + url.Host + (url.IsDefaultPort ? "" : ":" + url.Port);

                    // ApplicationBasePath always ends in a slash, so the URL does too;
                    // it is null if the base path could not be read.
                    applicationBaseUrl = localBaseUrl + ApplicationBasePath;
                } catch {
                    // Continue
                }
                return applicationBaseUrl;
            }
        }

        [System.Obsolete("Use RegisterClientScriptBlock instead")]
        public static void RegisterClientScriptInclude(string virtualPathToScript, System.Web.UI.Page page) {
            // Slashes become underscores to form the key, so "/js/a.js" uses key "_js_a.js" and
            // the same path is emitted at most once per page.
            string key = virtualPathToScript.Replace("/", "_");
            if (!page.IsClientScriptBlockRegistered(key)) {
                page.RegisterClientScriptBlock(key, "<script type=\"text/javascript\" src='" + virtualPathToScript + "'></script>");
            }
        }
        public static void RegisterClientScriptIncludeBlock(string virtualPathToScript, Se.AlteTec.Web.UI.IRegisterClientScriptIncludePage page)
        {
            string key = virtualPathToScript.Replace("/", "_");
            // Duplicate checking and storage are left to the page implementing
            // IRegisterClientScriptIncludePage.
            if (!page.IsClientScriptIncludeBlockRegisterred(key)) {
                page.RegisterClientScriptIncludeBlock(key, "<script type=\"text/javascript\" src='" + virtualPathToScript + "'></script>");
            }
        }
        public static void RegisterClientScriptIncludeBlock(System.Type type, Se.AlteTec.Web.UI.JScriptPage page) {
            if (!page.IsClientScriptIncludeBlockRegisterred(type)) {
                page.RegisterClientScriptIncludeBlock(type);
            }
        }

        public static void RegisterEndScript(string key, string script, Se.AlteTec.Web.UI.JScriptPage page) {
            RegisterEndScript(key, script, page, false);
        }
        public static void RegisterEndScript(string key, string script, Se.AlteTec.Web.UI.JScriptPage page, bool addAtEnd) {
            if (!page.IsClientScriptEndBlockRegisterred(key)) {
                // The test is case-insensitive through ToLower. "alert(1)" gets wrapped in a
                // script element, while text already starting with "<SCRIPT" is passed through
                // unchanged.
                if (!script.ToLower().StartsWith("<script")) {
                    script = "<script type=\"text/javascript\">" + script + "</script>";
                }
                page.RegisterClientScriptEndBlock(key, script, addAtEnd);
            }
        }
        public static void RegisterEndScript(System.Web.UI.Control ctrl, string key, string script, Se.AlteTec.Web.UI.JScriptPage page) {
            // Prefixing the control's UniqueID scopes the key per control instance. Two controls
            // registering key "init" both get their script, but one control registering it twice
            // does not.
            RegisterEndScript(ctrl.UniqueID + "_" + key, script, page);
        }
        public static void RegisterEndScript(System.Web.UI.Control ctrl, string key, string script, Se.AlteTec.Web.UI.JScriptPage page, bool addAtEnd) {
            RegisterEndScript(ctrl.UniqueID + "_" + key, script, page, addAtEnd);
        }

        public static void RegisterClientScript(Se.AlteTec.Web.JScript.IScriptReference reference, Se.AlteTec.Web.UI.IRegisterClientScriptIncludePage page)
        {
            reference.RegisterReferences(page);
        }
        public static void RegisterClientScriptBlock(string virtualPathToScript, System.Web.UI.Page page) {
            string key = virtualPathToScript.Replace("/", "_");
            if (!page.IsClientScriptBlockRegistered(key)) {
                page.RegisterClientScriptBlock(key, "<script type=\"text/javascript\" src='" + virtualPathToScript + "'></script>");
            }
        }
        public static void RegisterStartupScript(string key, string script, System.Web.UI.Page page) {
            // Uses the same duplicate check and wrapping rule as RegisterEndScript, but through
            // the page's startup-script registry.
            if (!page.IsStartupScriptRegistered(key)) {
                if (!script.ToLower().StartsWith("<script")) {
                    script = "<script type=\"text/javascript\">" + script + "</script>";
                }
                page.RegisterStartupScript(key, script);
            }
        }
        public static void RegisterStartupScript(System.Web.UI.Control ctrl, string key, string script, System.Web.UI.Page page) {
            RegisterStartupScript(ctrl.UniqueID + "_" + key, script, page);
        }
        /// <summary>
        /// The method is used for server controlswhich are declared as a HttpHandler.
        /// This method uses a static service page Embed.aspx which takes 2 parameters
        /// 1) t - typename 
        /// 2) a - assemblyname 
        /// This paire is unique within the context of a page
        /// </summary>
        /// <param name="type"></param>
        /// <param name="page"></param>
        public static void RegisterClientScriptIncludeBlock(System.Type type, System.Web.UI.Page page) {
            // The IsDebugEnabled guard avoids building the log string when debug logging is off.
            if (_log.IsDebugEnabled) { _log.Debug("type = " + type.Name + ", page = " + page.ToString()); }
            RegisterClientScriptIncludeBlock(type, "Embed.aspx", page);
        }
        public static void RegisterClientScriptIncludeBlock(System.Type type, string scriptPageUrl, System.Web.UI.Page page) {
            if (_log.IsDebugEnabled) { _log.Debug("type = " + type.Name + ", scriptPageUrl = " + scriptPageUrl + ", page = " + page.ToString()); }
            // Keyed by the type's AssemblyQualifiedName. A type's include is therefore emitted
            // once per page, even when later calls pass a different scriptPageUrl.
            if (!page.IsClientScriptBlockRegistered(type.AssemblyQualifiedName)) {
                string script = GetClientScriptIncludeBlock(type, scriptPageUrl);
                if (_log.IsDebugEnabled) { _log.Debug("RegisterClientScriptBlock : type.AssemblyQualifiedName = " + type.AssemblyQualifiedName + ", script = " + script); }

                page.RegisterClientScriptBlock(type.AssemblyQualifiedName, script);
            }
        }

        public static string GetClientScriptIncludeBlock(System.Type type) {
            return GetClientScriptIncludeBlock(type, "Embed.aspx");
        }
        public static string GetClientScriptIncludeBlock(System.Type type, string scriptPageUrl) {
            // A null URL falls back to "Embed.aspx".
            if (scriptPageUrl == null) {
                scriptPageUrl = "Embed.aspx";
            }
            // ".js" is appended to the type name only when the URL contains "Embed.aspx". Type
            // Se.X.Foo gives t=Se.X.Foo.js with Embed.aspx and t=Se.X.Foo with "Other.ashx". Both
            // the name and the assembly full name are URL-encoded.
            return "<script type=\"text/javascript\" src='" + scriptPageUrl + "?t=" + System.Web.HttpUtility.UrlEncode(type.FullName + (scriptPageUrl.Contains("Embed.aspx") ? ".js" : "")) + "&a=" + System.Web.HttpUtility.UrlEncode(type.Assembly.FullName) + "'></script>";
        }

        public static string EscapeQuotes(string txt) {
            if (txt == null) {
                return null;
            }
            // Null is passed through. Only quote characters are prefixed with a backslash, and
            // existing backslashes are left as they are.
            return txt.Replace("'", "\\'").Replace("\"", "\\\"");
        }

        public static string GetStringParameterAsJScript(string param) {
            if (param == null) {
                return "null";
            }
            // The order matters. Literal backslash-n pairs first become real newlines, then
            // backslashes are doubled, then newlines are escaped again. The input a\nb therefore
            // ends as 'a\nb', and c:\x ends as 'c:\\x'. Only the single quote is escaped because
            // the result is wrapped in single quotes.
            param = param.Replace("\\n", "\n");
            param = param.Replace("\\", "\\\\");
            param = param.Replace("\n", "\\n");
            param = param.Replace("\r", "\\r");
            param = param.Replace("'", "\\'");
            return "'" + param + "'";
        }

        public static string GetBoolParameterAsJScript(bool param) {
            // Boolean.ToString gives "True" or "False", which are lowercased to the JavaScript
            // literals.
            return param.ToString().ToLower();
        }

        public static string EncodeParameterString(string str) {
            // "%" is replaced first so that percent signs produced by the later replacements are
            // not encoded again. "a=b&c" becomes "a%3Db%26c".
            return str.Replace("%", "%25")
                .Replace("&", "%26")
                .Replace("=", "%3D")
                .Replace("\"", "%22")
                .Replace("'", "%27")
                .Replace("\\", "%5C");
        }

        public static string GetStyleString(System.Web.UI.CssStyleCollection style) {
            string styleString = "";
            foreach (string attrKey in style.Keys) {
                // Each entry is written as key:value followed by a semicolon, and an empty
                // collection yields "".
                styleString += attrKey + ":" + style[attrKey] + ";";
            }
            return styleString;
        }

        public static string AddStyleAttribute(string styleString, string attributeName, string attributeValue) {
            string newStyleString = "";
            bool attributeExists = false;
            // Segments without a colon after at least one character are dropped, such as the empty
            // piece after a trailing ";". Names are matched trimmed and case-insensitively, and
            // the match is replaced by attributeName:attributeValue. "color:red; width:1px" with
            // ("WIDTH","2px") gives "color:red;WIDTH:2px;". An absent name is appended without a
            // semicolon, so "color:red" with ("top","0") gives "color:red;top:0".
            string[] attrs = styleString.Split(';');
            for (int i = 0; i < attrs.Length; i++) {
                if (attrs[i].IndexOf(":") > 0) {
                    if (attrs[i].Substring(0, attrs[i].IndexOf(":")).Trim().ToLower() == attributeName.ToLower()) {
                        attrs[i] = attributeName + ":" + attributeValue;
                        attributeExists = true;
                    }
                    newStyleString += attrs[i] + ";";
                }
            }

            if (!attributeExists) {
                newStyleString += attributeName + ":" + attributeValue;
            }
            return newStyleString;
        }

        public static void AppendStyle(System.Web.UI.CssStyleCollection source, System.Web.UI.CssStyleCollection target) {
            foreach (string key in source.Keys) {
                target.Add(key, source[key]);
            }
        }
        public static void AppendStyle(string styleString, System.Web.UI.CssStyleCollection target) {
            string[] attrs = styleString.Split(';');
            int splitter;
            string attributeName;
            string attributeValue;
            for (int i = 0; i < attrs.Length; i++) {
                // Only the first colon splits a segment, so " Background: url(a:b) " adds name
                // "background" with value "url(a:b)". Names are lowercased and both parts are
                // trimmed.
                if ((splitter = attrs[i].IndexOf(":")) > 0) {
                    attributeName = attrs[i].Substring(0, splitter).Trim().ToLower();
                    attributeValue = attrs[i].Substring(splitter + 1).Trim();
                    if (attributeName.Length > 0) {
                        target.Add(attributeName, attributeValue);
                    }
                }
            }
        }

        public static string GetAttributesString(System.Web.UI.AttributeCollection attrCol) {
            string atributesString = "";
            foreach (string attrKey in attrCol.Keys) {
                // Values are attribute-encoded and written between double quotes.
                atributesString += attrKey + "=\"" + System.Web.HttpUtility.HtmlAttributeEncode(attrCol[attrKey]) + "\" ";
            }
            return atributesString;
        }

        public static string RemoveNewLine(string str) {
            // Removes every carriage return and line feed wherever they occur, not only at the
            // ends.
            return System.Text.RegularExpressions.Regex.Replace(str, "[\\r\\n]", "");
        }
        public static string ReplaceNewLineWithBRTag(string str) {
            // CRLF and LFCR pairs are replaced before lone characters so that each pair yields one
            // <br> instead of two. "a\r\nb" becomes "a<br>b".
            str = System.Text.RegularExpressions.Regex.Replace(str, "\r\n", "<br>");
            str = System.Text.RegularExpressions.Regex.Replace(str, "\n\r", "<br>");
            str = System.Text.RegularExpressions.Regex.Replace(str, "[\n]", "<br>");
            str = System.Text.RegularExpressions.Regex.Replace(str, "[\r]", "<br>");
            return str;
        }
        public static string ReplaceBRTagWithNewLine(string str) {
            // Matches only the exact text "<br>", ignoring case. Forms such as "<br/>" or "<br />"
            // are left unchanged.
            return System.Text.RegularExpressions.Regex.Replace(str, "<br>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        public static System.Web.UI.Control GetControl(System.Web.UI.Control ctrl, System.Type type) {
            // Pre-order depth-first search: ctrl itself is tested first, then each child subtree
            // in order. The first control whose type is the given type or derives from it is
            // returned, or null if none matches.
            if (type.IsAssignableFrom(ctrl.GetType())) {
                return ctrl;
            }
            foreach (System.Web.UI.Control child in ctrl.Controls) {
                System.Web.UI.Control ctrlChild = GetControl(child, type);
                if (ctrlChild != null) {
                    return ctrlChild;
                }
            }
            return null;
        }

    }
}
