/*
 * Groups an editor configuration, a set of item templates and a map's XML into one settable
 * object.
 */
using System;

namespace ProcessMapEditor.Data.V3
{
    public class InitObject
    {
        #region Public Properties

        public Configuration.EditorConfiguration Configuration { get; set; }
        public ProcessMapItemTemplate[] SelectedTemplates { get; set; }
        public String MapXml { get; set; }

        #endregion
    }
}
