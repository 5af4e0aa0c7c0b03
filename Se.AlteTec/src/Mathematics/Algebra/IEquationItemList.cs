using System;
using System.Collections;

namespace Se.AlteTec.Mathematics.Algebra
{
    /// <summary>
    /// Implements a strongtyped collection of IEquationItem.
    /// </summary>
    public class IEquationItemList : CollectionBase
    {
        
        #region Indexer
        /// <summary>
        /// Accessor by index for the list.
        /// </summary>
        /// <param name="i">Index</param>
        public IEquationItem this[int i]
        {
            get { return (IEquationItem)List[i]; }
            set { List[i] = value; }
        }
        #endregion

        /// <summary>
        /// Returns the last iEquationItem in the list
        /// </summary>
        public IEquationItem LastItem
        {
            get
            {
                // An empty list gives null rather than throwing.
                if (this.Count > 0)
                {
                    return this[this.Count - 1];
                }
                return null;
            }
        }
        #region Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        public IEquationItemList()
            : base()
        {
        }
        #endregion 

        #region Public Functions
        /// <summary>
        /// Adds an element to the list.
        /// </summary>
        /// <param name="iEquationItem">Element</param>
        /// <returns>The index the element were inserted.</returns>
        public int Add(IEquationItem iEquationItem)
        {
            // Goes through List, so type checks and the changed event both run.
            return List.Add(iEquationItem);
        }
        /// <summary>
        /// Uses InnerList, which skips the IEquationItem checks and does not fire
        /// CollectionChanged.
        /// </summary>
        public void AddRange(IEquationItemList iEquationItemList)
        {
            this.InnerList.AddRange(iEquationItemList);
        }
        /// <summary>
        /// Removes the element from the list.
        /// </summary>
        /// <param name="iEquationItem">Element to be removed.</param>
        public void Remove(IEquationItem iEquationItem)
        {
            List.Remove(iEquationItem);
        }
        /// <summary>
        /// Finds the index of the element.
        /// </summary>
        /// <param name="iEquationItem">The element to find the index of.</param>
        /// <returns>The index of the element. -1 if not found.</returns>
        public int GetIndex(IEquationItem iEquationItem)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Pointers must be equal, NOT content.
                if (this[i] == iEquationItem)
                {
                    return i;
                }
            }

            // Not found.
            return -1;
        }
        /// <summary>
        /// Inserts an element to the list at a specified index.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="iEquationItem">The element to insert.</param>
        public void Insert(int index, IEquationItem iEquationItem)
        {
            List.Insert(index, iEquationItem);
        }
        /// <summary>
        /// Returns a value indicating whether the list contains the specified element.
        /// </summary>
        /// <param name="iEquationItem">The element to locate in the list.</param>
        /// <returns>true if the list contains the value; otherwise, false.</returns>
        public bool Contains(IEquationItem iEquationItem)
        {
            // List.Contains uses Equals, unlike GetIndex.
            return List.Contains(iEquationItem);
        }
        #endregion
        #region CollectionBase implementations
        /// <summary>
        /// Ensures that the input is only allowed when it is a type of IEquationItem.
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">Element to insert</param>
        /// <exception cref="ArgumentException">When the input value is not a type of IEquationItem</exception>
        protected override void OnInsert(int index, Object value)
        {
            // Runs before the change, so a non-IEquationItem is rejected and the list stays as it
            // was.
            if (!(value is IEquationItem))
            {
                throw new ArgumentException("value must be of type IEquationItem.", "value");
            }
        }

        /// <summary>
        /// Ensures that the input is only allowed when it is a type of IEquationItem.
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">Element to be removed</param>
        /// <exception cref="ArgumentException">When the input value is not a type of IEquationItem</exception>
        protected override void OnRemove(int index, Object value)
        {
            if (!(value is IEquationItem))
            {
                throw new ArgumentException("value must be of type IEquationItem.", "value");
            }
        }

        /// <summary>
        /// Ensures that the input is only allowed when it is a type of IEquationItem.
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="oldValue">The old element</param>
        /// <param name="newValue">The new element</param>
        /// <exception cref="ArgumentException">When the input value is not a type of IEquationItem</exception>
        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (!(newValue is IEquationItem))
            {
                throw new ArgumentException("newValue must be of type IEquationItem.", "newValue");
            }
        }

        /// <summary>
        /// Ensures that the input is only allowed when it is a type of IEquationItem.
        /// </summary>
        /// <param name="value">Element to be validated</param>
        /// <exception cref="ArgumentException">When the input value is not a type of IEquationItem</exception>
        protected override void OnValidate(Object value)
        {
            if (!(value is IEquationItem))
            {
                throw new ArgumentException("value must be of type IEquationItem.");
            }
        }

        /// <summary>
        /// Fires a collectionChanged event when finished clearing the list
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Each change fires one CollectionChanged after the list is updated.
            OnCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires a collectionChanged event when finished inserting an element into the list
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">The value that were inserted.</param>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);
            OnCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires a collectionChanged event when finished removing an element from the list
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="value">The value that was removed.</param>
        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            OnCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires a collectionChanged event when finished setting an element to the list
        /// </summary>
        /// <param name="index">Index</param>
        /// <param name="oldValue">The old element</param>
        /// <param name="newValue">The new element</param>
        protected override void OnSetComplete(int index, Object oldValue, Object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnCollectionChanged(EventArgs.Empty);
        }
        #endregion

        #region Event collectionchanged
        public event EventHandler CollectionChanged;
        protected virtual void OnCollectionChanged(EventArgs e)
        {
            if (CollectionChanged != null) CollectionChanged(this, e);
        }
        #endregion
    }
}
