namespace ProcessMap.Server.Common
{
    /// <summary>
    /// The page-specific names Drawer.FixHtml puts into a map's HTML: the image map name, the
    /// script functions the links call, and the prefix that makes the pop-up layer ids unique.
    /// </summary>
    public class HtmlMapHelper
    {
        public string MapName { get; set; }

        public string OpenLinkName { get; set; }

        public string OpenProcessMapName { get; set; }

        public string OpenLayerByIdName { get; set; }

        public string UniqueLayerId { get; set; }
    }
}
