// Stand-in for EPiServer CMS 5: the language of the user interface, kept as the request thread's UI culture.
using System.Globalization;
using System.Threading;

namespace EPiServer.Globalization
{
    public class UserInterfaceLanguage
    {
        private static readonly UserInterfaceLanguage _instance = new UserInterfaceLanguage();

        public static UserInterfaceLanguage Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Texts translated on this thread after the call are in that language ("en", "sv").
        /// </summary>
        public void SetCulture(string name)
        {
            Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(name);
        }
    }
}
