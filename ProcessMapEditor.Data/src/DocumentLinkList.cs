using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	/// <summary>
	/// A collection of <see cref="DocumentLink"/> objects.
	/// </summary>
	public class DocumentLinkList : CollectionBase
	{
		/// <summary>
		/// The setter goes through List, so OnSet validates the value and OnSetComplete raises
		/// CollectionChanged.
		/// </summary>
		public DocumentLink this[int i]
		{
			get { return (DocumentLink)this.List[i]; }
			set { this.List[i] = value; }
		}



		/// <summary>
		/// Default constructor.
		/// </summary>
		public DocumentLinkList() : base()
		{
		}//eof constructor



		/// <summary>
		/// Copy constructor. Shallow copy.
		/// </summary>
		/// <param name="list"></param>
		public DocumentLinkList(DocumentLinkList list)
		{
			// Copy items from the original object to the new object.
			if (list != null)
			{
				// Going straight to InnerList skips validation and raises no change notice; this
				// is fine because nobody can be subscribed during construction. The source items
				// are shared, not cloned.
				InnerList.AddRange(list);
            }
		}//eof constructor



		/// <summary>
        /// Add <see paramref="documentLink"/> to the list and return the index of
		/// the item that got added.
		/// </summary>
		/// <param name="documentLink"></param>
		/// <returns></returns>
        public int Add(DocumentLink documentLink)
		{
            return this.List.Add(documentLink);
		}//eof method



		public void AddRange(DocumentLinkList list)
		{
			if (list != null)
			{
				// Adds without per-item validation, then raises one notice for the whole batch
				// instead of one per item. An empty list still raises the notice.
				this.InnerList.AddRange(list);
				this.OnCollectionChanged(EventArgs.Empty);
			}
		}//eof method



		/// <summary>
        /// Remove <see paramref="documentLink"/> from the list.
		/// </summary>
        /// <param name="documentLink"></param>
        public void Remove(DocumentLink documentLink)
        {
            this.List.Remove(documentLink);
        }//eof method



		/// <summary>
        /// Get the index of the specified <see paramref="documentLink"/>.
		/// </summary>
        /// <param name="documentLink"></param>
		/// <returns></returns>
        public int GetIndex(DocumentLink documentLink)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Matches by reference, so an equal but distinct DocumentLink instance yields -1.
                if (ReferenceEquals(this[i], documentLink))
                {
                    return i;
                }
            }

            return -1;
		}//eof method



        public void SetIndex(DocumentLink documentLink, int index)
        {
            // Works on InnerList, so moving an item raises no CollectionChanged and runs no
            // validation. The index counts positions after removal, and Insert throws if it is out
            // of range. Links not in the list are ignored.
            if (this.InnerList.Contains(documentLink))
            {
                this.InnerList.Remove(documentLink);
                this.InnerList.Insert(index, documentLink);
            }
        }//eof method



		/// <summary>
		/// Requires the exact DocumentLink type, so subclasses are rejected. A null value throws
		/// NullReferenceException from GetType rather than ArgumentException.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			// Apply validating rules upon the item that wants to be inserted.
            if (value.GetType() != typeof(DocumentLink))
			{
                throw new ArgumentException("value must be of type DocumentLink.", "value");
			}
		}//eof method



		protected override void OnRemove(int index, Object value)
		{
			// Apply validating rules upon the item that wants to be removed.
            if (value.GetType() != typeof(DocumentLink))
			{
                throw new ArgumentException("value must be of type DocumentLink.", "value");
			}
		}//eof method



		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			// Apply validating rules upon the item that wants to be set.
            if (newValue.GetType() != typeof(DocumentLink))
			{
                throw new ArgumentException("newValue must be of type DocumentLink.", "newValue");
			}
		}//eof method



		protected override void OnValidate(Object value)
		{
			// Apply validating rules upon the item that wants to be validated.
            if (value.GetType() != typeof(DocumentLink))
			{
                throw new ArgumentException("value must be of type DocumentLink.");
			}
		}//eof method



		#region Event handling

		private event EventHandler _onCollectionChanged;
		/// <summary>
		/// An explicit add and remove over a private delegate, so subscribers can only be notified
		/// through OnCollectionChanged.
		/// </summary>
		public event EventHandler CollectionChanged
		{
			add
			{
				this._onCollectionChanged += value;
			}
        
			remove
			{
				this._onCollectionChanged -= value;
			}
		}//eof method



		protected virtual void OnCollectionChanged(EventArgs e)
		{
			// The null check skips raising the event when there are no subscribers.
			if(this._onCollectionChanged!=null)
			{
				this._onCollectionChanged(this, e);
			}
		}//eof method

		#endregion



		#region handling events raised by the base
		/// <summary>
		/// Each completed change made through the List API raises exactly one CollectionChanged
		/// after the base handling.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			this.OnCollectionChanged(EventArgs.Empty);
		}//eof eof



		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete (index, value);
			this.OnCollectionChanged(EventArgs.Empty);
		}//eof method



		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete (index, value);
			this.OnCollectionChanged(EventArgs.Empty);
		}//eof method



		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete (index, oldValue, newValue);
			this.OnCollectionChanged(EventArgs.Empty);
		}//eof method

		#endregion
	}
}
