using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace Se.AlteTec
{
#region BooleanList
	/// <summary>
	/// A list that holds only bool values and raises CollectionChanged after each clear, insert,
	/// remove or set.
	/// </summary>
	public class BooleanList: System.Collections.CollectionBase
	{
		public bool this[int i]
		{
			get{ return ((bool)(List[i]));}
			set{ List[i] = value; }
		}

		public bool LastItem
		{
			// Reading or writing LastItem on an empty list throws ArgumentException, not an index
			// error.
			get { if(Count > 0) return this[Count-1]; throw new ArgumentException("Can't get LastItem when no items exists in the list"); }
			set { if(Count <= 0) throw new ArgumentException("Can't set LastItem when no items exists in the list"); this[Count-1] = value; }
		}
		
		private EventHandler _CollectionChanged;

		public BooleanList()
		{
		}

		public int Add(bool boolean)
		{
			return List.Add(boolean);
		}

		public void AddRange(BooleanList booleanList)
		{
			// Adds to InnerList directly, so there is no type check and no CollectionChanged event
			// for the added items.
			InnerList.AddRange(booleanList);
		}

		public void Remove(bool boolean)
		{
			// Removes only the first matching value.
			List.Remove(boolean);
		}

		public int GetIndex(bool boolean)
		{
			for(int i = 0; i < this.Count; i++)
				if(this[i] == boolean)
					return i;
			return -1;
		}

		public void Insert(int index, bool boolean)
		{
			List.Insert(index, boolean);
		}

		public bool Contains(bool boolean)
		{
			return List.Contains(boolean);
		}
		
		/// <summary>
		/// Pop on an empty list returns false, so the caller cannot tell it apart from popping a
		/// stored false.
		/// </summary>
		public bool Pop()
		{
			if(this.Count == 0) return false;
			bool ret = this.LastItem;
			this.RemoveAt(this.Count - 1);
			return ret;
		}
		
		#region Event Overrides
		/// <summary>
		/// Override the OnInsert method to validate the added boolean value to the collection.
		/// </summary>
		protected override void OnInsert(int index, Object value) 
		{
			// Ensure that the value is a Boolean.
			if (! (value is bool ))
				throw new ArgumentException("value must be of type Boolean.", "value");
		}
	
		// Perform additional custom processes when removing an element
		protected override void OnRemove(int index, Object value) 
		{
			// Ensure that the value is an Boolean.
			if (! (value is bool))
				throw new ArgumentException("value must be of type Boolean.", "value");
		}
	
		protected override void OnSet(int index, Object oldValue, Object newValue) 
		{
			// Ensure that the new value is a Boolean.
			if (! (newValue is bool ))
				throw new ArgumentException("newValue must be of type Boolean.", "newValue");
		}
	
		/// <summary>
		/// Runs before every insert, remove and set, so non-bool values are rejected even when
		/// written through the untyped IList view.
		/// </summary>
		protected override void OnValidate(Object value)
		{
			if (!(value is bool))
				throw new ArgumentException("value must be of type Boolean.");
		}
	
		protected override void OnClearComplete()
		{
			// override this method to notify any necessary monitors that the collection has been changed.
			base.OnClearComplete();
			OnCollectionChanged(EventArgs.Empty);
		}
	
		protected override void OnInsertComplete(int index, Object value)
		{
			// override this method to notify any necessary monitors that the collection has been changed.
			base.OnInsertComplete(index, value);
			OnCollectionChanged(EventArgs.Empty);
		}
	
		protected override void OnRemoveComplete(int index, Object value)
		{
			// override this method to notify any necessary monitors that the collection has been changed.
			base.OnRemoveComplete(index, value);
			OnCollectionChanged(EventArgs.Empty);
		}
	
		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			// override this method to notify any necessary monitors that the collection has been changed.
			base.OnSetComplete(index, oldValue, newValue);
			OnCollectionChanged(EventArgs.Empty);
		}
		#endregion
		#region CollectionChanged Event
		public event EventHandler CollectionChanged
		{
			// Synchronized locks on the instance so adding and removing handlers from more than
			// one thread do not lose each other.
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			add{ _CollectionChanged = (EventHandler)Delegate.Combine( _CollectionChanged, value);}
			[MethodImplAttribute(MethodImplOptions.Synchronized)]
			remove{ _CollectionChanged = (EventHandler)Delegate.Remove( _CollectionChanged, value);}
		}
		
		protected virtual void OnCollectionChanged(EventArgs e)
		{
			// Handlers are called on the thread that changed the list.
			if (_CollectionChanged != null) _CollectionChanged(this, e);
		}
		#endregion
	}
#endregion
}
