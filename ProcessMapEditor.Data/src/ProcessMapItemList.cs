using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	/// <summary>
	/// A collection of <see cref="ProcessMapItem"/> objects.
	/// </summary>
	public class ProcessMapItemList : CollectionBase
	{
		/// <summary>
		/// Indexing operator.
		/// </summary>
		public ProcessMapItem this[int i]
		{
			get { return (ProcessMapItem)this.List[i]; }
			set { this.List[i] = value; }
		}


		/// <summary>
		/// The next available Id because the deleting in the process map
		/// editor does not properly update the Id gap.
		/// </summary>
		public int NextAvailableId
		{
			get
			{
				// Starts at 1, so an empty list yields 1 and the result is never below 1. Items
				// with ids 1, 2 and 5 give 6; the gap at 3 and 4 is never reused.
				int nextAvailableId = 1;
				for (int i = 0; i < this.Count; i++)
				{
					// Overflows to int.MinValue if an item already has Id int.MaxValue, and the
					// Max then keeps the previous value.
					nextAvailableId = Math.Max(nextAvailableId, 1 + this[i].Id);
				}

				return nextAvailableId;
			}
		}//eof property



		/// <summary>
		/// Add <see paramref="processMapItem"/> to the list and return the index of
		/// the item that got added.
		/// </summary>
		/// <param name="processMapItem"></param>
		/// <returns></returns>
		public int Add(ProcessMapItem processMapItem)
		{
			return this.List.Add(processMapItem);
		}//eof method



		/// <summary>
		/// Remove <see paramref="processMapItem"/> from the list.
		/// </summary>
		/// <param name="processMapItem"></param>
		public void Remove(ProcessMapItem processMapItem)
		{
			this.List.Remove(processMapItem);
		}//eof method



		/// <summary>
		/// Get the index of the specified <see paramref="processMapItem"/>.
		/// </summary>
		/// <param name="processMapItem"></param>
		/// <returns></returns>
		public int GetIndex(ProcessMapItem processMapItem)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// Matches by reference, not Equals, so an equal but distinct instance is not found
				// and yields -1.
				if (ReferenceEquals(this[i], processMapItem))
				{
					return i;
				}
			}

			return -1;
		}//eof method



		/// <summary>
		/// Insert the specified <see paramref="processMapItem"/> at the specified
		/// <see paramref="index"/>.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="processMapItem"></param>
		public void Insert(int index, ProcessMapItem processMapItem)
		{
			this.List.Insert(index, processMapItem);
		}//eof method



		/// <summary>
		/// Gets the index of the <see cref="ProcessMapItem"/> with the
		/// specified <see paramref="id"/>.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public int GetIndexById(int id)
		{
			// Returns the first match only; duplicate ids are not detected and later duplicates
			// are unreachable through this method.
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Id == id)
				{
					return i;
				}
			}

			return -1;
		}//eof method



		/// <summary>
		/// Get the <see cref="ProcessMapItem"/> with the specified
		/// <see paramref="id"/>.
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public ProcessMapItem GetItemById(int id)
		{
			int index = this.GetIndexById(id);
			if(index >=0)
			{
				return this[index];
			}

			return null;
		}//eof method



		/// <summary>
		/// Sort by the ZLayerOrder of the process map items in <see cref="ProcessMapItem"/> list.
		/// </summary>
		/// <param name="ascend"></param>
		public void SortByZLayerOrder(bool ascend)
		{
			if (ascend)
			{
				// Sorting InnerList directly bypasses the OnSet hooks, so no validation runs while
				// items are reordered.
				this.InnerList.Sort(ProcessMapItemByZLayerOrderComparer.Ascend);
			}
			else
			{
				this.InnerList.Sort(ProcessMapItemByZLayerOrderComparer.Descend);
			}
		}//eof method


		#region overridden methods from base

		/// <summary>
		/// Together with OnSet and OnValidate, this keeps the list holding only ProcessMapItem
		/// instances, so the casts in the indexer cannot fail. A null value also fails the check
		/// and is rejected.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			// Apply validating rules upon the item that wants to be inserted.
			if (!(value is ProcessMapItem))
			{
				throw new ArgumentException("value must be of type ProcessMapItem.", "value");
			}
		}//eof method



		protected override void OnRemove(int index, Object value)
		{
			// Apply validating rules upon the item that wants to be removed.
			if (!(value is ProcessMapItem))
			{
				throw new ArgumentException("value must be of type ProcessMapItem.", "value");
			}
		}//eof method



		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			// Apply validating rules upon the item that wants to be set.
			if (!(newValue is ProcessMapItem))
			{
				throw new ArgumentException("newValue must be of type ProcessMapItem.", "newValue");
			}
		}//eof method



		protected override void OnValidate(Object value)
		{
			// Apply validating rules upon the item that wants to be validated.
			if (!(value is ProcessMapItem))
			{
				throw new ArgumentException("value must be of type ProcessMapItem.");
			}
		}//eof method

		#endregion
	}//eof class
}//eof namespace
