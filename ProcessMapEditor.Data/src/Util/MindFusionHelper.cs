/*
 * Gives access to MindFusion arrow head shapes by name: ArrowHeadNames returns a new array of
 * eighteen names on each read, and GetArrorHeadFromName resolves a name through Shape.FromId.
 */
using System.Collections.Generic;
using MindFusion.Diagramming;

namespace ProcessMapEditor.Data.Util
{
    public class MindFusionHelper
    {
        public static Shape GetArrorHeadFromName(string name)
        {
            return Shape.FromId(name);
        }

        public static IList<string> ArrowHeadNames
        {
            get 
            {
                // The result is a fixed-size array, so adding or removing through IList throws
                // NotSupportedException.
                return new string[]
                {
                    "Arrow",
                    "BackSlash",
                    "BowArrow",
                    "Circle",
                    "DefaultFlow",
                    "DoubleArrow",
                    "None",
                    "Pentagon",
                    "PointerArrow",
                    "Quill",
                    "Reversed",
                    "RevTriangle",
                    "RevWithCirc",
                    "RevWithLine",
                    "Rhombus",
                    "Slash",
                    "Tetragon",
                    "Triangle"
                };
            }
        }
    }
}
