// Stand-in for EPiServer CMS 5: the control a property type creates, and how the host asks it to render.
namespace EPiServer.Core
{
    public enum RenderType
    {
        Default,
        Edit
    }

    public enum TableRowLayout
    {
        Default
    }

    /// <summary>
    /// The host sets both members before it adds the control to the page.
    /// </summary>
    public interface IPropertyControl
    {
        PropertyData PropertyData { get; set; }

        RenderType RenderType { get; set; }
    }
}
