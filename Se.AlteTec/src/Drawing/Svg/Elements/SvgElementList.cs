namespace Se.AlteTec.Drawing.Svg.Elements
{
    /// <summary>
    /// List of SvgElements
    /// </summary>
    public class SvgElementList : System.Collections.ArrayList
    {
        /// <summary>
        /// The group that every element in this list reports as its parent.
        /// </summary>
        SvgGroup _groupOwner;
        /// <summary>
        /// Group that this element list is owner by
        /// </summary>
        public SvgGroup GroupOwner
        {
            get
            {
                return _groupOwner;
            }
            set
            {
                // Parent links are rewritten only when the owner actually changes.
                if (_groupOwner != value)
                {
                    _groupOwner = value;
                    UpdateAllReferences();
                }
            }
        }

        /// <summary>
        /// Constructs
        /// </summary>
        public SvgElementList()
            :base()
        {
        }

        #region Collection overrides
        /// <summary>
        /// Adds to the list
        /// </summary>
        /// <param name="element">element to add</param>
        /// <returns>the nuumber of added elements</returns>
        public override int Add(object element)
        {
            // After every change all elements are pointed at the owner again, not just the new
            // ones. This is linear in the list length.
            int i = base.Add(element);
            UpdateAllReferences();
            return i;
        }

        /// <summary>
        /// Adds a range of elements
        /// </summary>
        /// <param name="c">a collection of elements that should be added</param>
        public override void AddRange(System.Collections.ICollection c)
        {
            base.AddRange(c);
            UpdateAllReferences();
        }

        /// <summary>
        /// Clears the element list
        /// </summary>
        public override void Clear()
        {
            // Parents are cleared before the items leave the list; after Clear nothing is left to
            // update.
            UpdateAllReferences(null);
            base.Clear();
        }

        /// <summary>
        /// Removes an element from the list
        /// </summary>
        /// <param name="element">element to remove</param>
        public override void Remove(object element)
        {
            // Every element is first detached so the removed one keeps no parent, and then the
            // ones that stay are linked to the owner again.
            UpdateAllReferences(null);
            base.Remove(element);
            UpdateAllReferences();
        }
        /// <summary>
        /// Removes element at a index position
        /// </summary>
        /// <param name="index">index of the element to remove</param>
        public override void RemoveAt(int index)
        {
            UpdateAllReferences(null);
            base.RemoveAt(index);
            UpdateAllReferences();
        }
        /// <summary>
        /// Removes a range of elements
        /// </summary>
        /// <param name="index">index start index of the removing</param>
        /// <param name="count">number of elements to remove</param>
        public override void RemoveRange(int index, int count)
        {
            UpdateAllReferences(null);
            base.RemoveRange(index, count);
            UpdateAllReferences();
        }
        /// <summary>
        /// Inserts an element at an index position
        /// </summary>
        /// <param name="index">the index to insert the element at</param>
        /// <param name="value">the object to insert</param>
        public override void Insert(int index, object value)
        {
            base.Insert(index, value);
            UpdateAllReferences();
        }
        /// <summary>
        /// Inserts a range of elements at an index position
        /// </summary>
        /// <param name="index">index start index of the insertion</param>
        /// <param name="c">a collection of elements that will be inserted</param>
        public override void InsertRange(int index, System.Collections.ICollection c)
        {
            base.InsertRange(index, c);
            UpdateAllReferences();
        }

        #endregion

        #region Helper methods
        private void UpdateAllReferences()
        {
            UpdateAllReferences(GroupOwner);
        }
        private void UpdateAllReferences(SvgGroup group)
        {
            // The cast throws InvalidCastException if a non-SvgElement was added, because the
            // ArrayList overrides do not check types.
            foreach (SvgElement e in this)
            {
                e._parentElement = group;
            }
        }
        #endregion
    }
}
