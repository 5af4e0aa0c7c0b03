// Stand-in for EPiServer CMS 5: the enumerations Se.Beldavia.EPiServer names.
namespace EPiServer.Core
{
    public enum PagePublishedStatus
    {
        Published
    }

    public enum PageShortcutType
    {
        Normal,
        External
    }

    public enum PropertyDataType
    {
        PageType
    }
}
