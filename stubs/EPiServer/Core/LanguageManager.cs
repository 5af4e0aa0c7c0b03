// Stand-in for EPiServer CMS 5: translates keys such as "/ProcessMapExtension/Copy/Copy" from the site's lang XML files.
using System.Globalization;
using System.IO;
using System.Xml;

namespace EPiServer.Core
{
    /// <summary>
    /// Each lang file holds &lt;languages&gt; with one &lt;language id="en"&gt; element per
    /// language; a key is the path of an element below it.
    /// </summary>
    public class LanguageManager
    {
        private readonly XmlDocument _languages = new XmlDocument();

        public LanguageManager(string folder)
        {
            _languages.AppendChild(_languages.CreateElement("languages"));
            if (Directory.Exists(folder))
            {
                foreach (string file in Directory.GetFiles(folder, "*.xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(file);
                    foreach (XmlNode language in doc.SelectNodes("/languages/language"))
                    {
                        _languages.DocumentElement.AppendChild(_languages.ImportNode(language, true));
                    }
                }
            }
        }

        /// <summary>
        /// In the user interface language of the request's thread.
        /// </summary>
        public string TranslateFallback(string key, string fallback)
        {
            return TranslateFallback(key, fallback, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
        }

        /// <summary>
        /// The fallback when the language has no text for the key.
        /// </summary>
        public string TranslateFallback(string key, string fallback, string language)
        {
            XmlNode text = null;
            if (!string.IsNullOrEmpty(key) && key.StartsWith("/") && language.IndexOf('\'') < 0)
            {
                try
                {
                    text = _languages.SelectSingleNode("/languages/language[@id='" + language.ToLowerInvariant() + "']" + key);
                }
                catch (System.Xml.XPath.XPathException)
                {
                }
            }
            return text == null ? fallback : text.InnerText;
        }
    }
}
