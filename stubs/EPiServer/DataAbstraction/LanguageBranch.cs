// Stand-in for EPiServer CMS 5: the languages of the site, as the page store lists them.
using System.Collections.Generic;

namespace EPiServer.DataAbstraction
{
    public class LanguageBranch
    {
        private readonly string _languageId;

        public LanguageBranch(string languageId)
        {
            _languageId = languageId;
        }

        public string LanguageID
        {
            get { return _languageId; }
        }

        /// <summary>
        /// The languages of Pages.xml, master language first.
        /// </summary>
        public static LanguageBranchCollection ListEnabled()
        {
            LanguageBranchCollection branches = new LanguageBranchCollection();
            foreach (string language in DataFactory.Instance.Languages)
            {
                branches.Add(new LanguageBranch(language));
            }
            return branches;
        }
    }

    public class LanguageBranchCollection : List<LanguageBranch>
    {
    }
}
