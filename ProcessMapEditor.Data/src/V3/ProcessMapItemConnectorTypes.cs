/*
 * Names four connector sides, numbered one to four from Up to Right.
 */
namespace ProcessMapEditor.Data.V3
{
    public enum ProcessMapItemConnectorTypes
    {
        Up = 1,
        Down,
        Left,
        Right
    };
}
