// Stand-in for EPiServer CMS 5: the site's root folder and its language manager.
using System.Web;
using EPiServer.Core;

namespace EPiServer
{
    public class Global
    {
        private static LanguageManager _epLang;

        /// <summary>
        /// The site's root folder.
        /// </summary>
        public static string BaseDirectory
        {
            get { return HttpRuntime.AppDomainAppPath; }
        }

        /// <summary>
        /// Translations from the site's lang/*.xml files.
        /// </summary>
        public static LanguageManager EPLang
        {
            get
            {
                if (_epLang == null)
                {
                    _epLang = new LanguageManager(System.IO.Path.Combine(BaseDirectory, "lang"));
                }
                return _epLang;
            }
        }
    }
}
