/*
 * Lists four grid modes, numbered zero through three in order.
 */
namespace ProcessMapEditor.Data.Configuration
{
    public enum GridMode
    {
        None,
        Dots,
        Lines,
        Hidden
    }
}
