/*
 * Typed list of ProcessItemLink built on CollectionBase, with a deep copy. Clone builds a new
 * collection holding a copy of each link, made by the link's own Clone, in the same order. The
 * ICloneable version returns the same result as an object.
 */
using System;
using System.Collections;

namespace ProcessMapEditor.Data.V2
{
    public class ProcessItemLinks : CollectionBase, ICloneable
    {
        public ProcessItemLink this[int i]
        {
            get { return (ProcessItemLink) List[i]; }
            set { List[i] = value; }
        }
        
        public int Add(ProcessItemLink link)
        {
            // Returns the index at which the link was stored.
            return (List.Add(link));
        }
        
        public void Remove(ProcessItemLink link)
        {
            List.Remove(link);
        }

        #region ICloneable Members
        /// <summary>
        /// Each link is copied with its own Clone, so changing a copy does not change the original.
        /// </summary>
        public ProcessItemLinks Clone() {
            ProcessItemLinks links = new ProcessItemLinks();
            foreach (ProcessItemLink link in this) {
                links.Add(link.Clone());
            }
            return links;
        }

        object ICloneable.Clone() {
            return this.Clone();
        }
        #endregion
    }
}
