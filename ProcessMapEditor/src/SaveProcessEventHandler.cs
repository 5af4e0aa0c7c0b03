/*
 * Declares a delegate type that takes no arguments and returns nothing, for save-process
 * callbacks.
 */
namespace ProcessMapEditor
{
    public delegate void SaveProcessEventHandler();
}
