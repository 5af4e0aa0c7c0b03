using System;
using System.Collections;

namespace ProcessMapEditor.Data.V3
{
	/// <summary>
	/// A collection of <see cref="ProcessMapItemConnector"/> objects.
	/// </summary>
	public class ProcessMapItemConnectorList : CollectionBase
	{
		/// <summary>
		/// Indexing operator.
		/// </summary>
		public ProcessMapItemConnector this[int i]
		{
			// Both indexer accessors go through List, so the cast on get is guarded by the type
			// checks in OnSet and OnValidate.
			get { return (ProcessMapItemConnector)this.List[i]; }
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
                // Starts at 1, so an empty list yields 1. Connectors with ids 2 and 7 give 8; the
                // largest id plus one is returned and gaps are not reused.
                int nextAvailableId = 1;
				for (int i=0; i<this.Count; i++)
				{
                    // An Id of int.MaxValue makes 1 + Id wrap to int.MinValue, which Max discards.
                    nextAvailableId = Math.Max(nextAvailableId, 1 + this[i].Id);
				}

			    return nextAvailableId;
			}
		}//eof property



		/// <summary>
		/// Add <see paramref="processMapItemConnector"/> to the list and return the index of
		/// the item that got added.
		/// </summary>
		/// <param name="processMapItemConnector"></param>
		/// <returns></returns>
		public int Add(ProcessMapItemConnector processMapItemConnector)
		{
			return this.List.Add(processMapItemConnector);
		}//eof method



		/// <summary>
		/// Remove <see paramref="processMapItemConnector"/> from the list.
		/// </summary>
		/// <param name="processMapItemConnector"></param>
		public void Remove(ProcessMapItemConnector processMapItemConnector)
		{
			this.List.Remove(processMapItemConnector);
		}//eof method



		/// <summary>
		/// Get the index of the specified <see paramref="processMapItemConnector"/>.
		/// </summary>
		/// <param name="processMapItemConnector"></param>
		/// <returns></returns>
		public int GetIndex(ProcessMapItemConnector processMapItemConnector)
		{
			for (int i = 0; i < this.Count; i++)
			{
				// Matches by reference, not Equals, so only the exact instance is found.
				if (ReferenceEquals(this[i], processMapItemConnector))
				{
                    return i;
				}
			}

		    return -1;
		}//eof method



		/// <summary>
		/// Insert the specified <see paramref="processMapItemConnector"/> at the specified
		/// <see paramref="index"/>.
		/// </summary>
		/// <param name="index"></param>
		/// <param name="processMapItemConnector"></param>
		public void Insert(int index, ProcessMapItemConnector processMapItemConnector)
		{
			this.List.Insert(index, processMapItemConnector);
		}//eof method



        /// <summary>
        /// Gets the index of the <see cref="ProcessMapItemConnector"/> with the
        /// specified <see paramref="id"/>.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetIndexById(int id)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Connectors still carrying the default Id of -1 all match a lookup for -1, and
                // only the first of them is returned.
                if (this[i].Id == id)
                {
                    return i;
                }
            }

            return -1;
        }//eof method



        /// <summary>
        /// Get the <see cref="ProcessMapItemConnector"/> with the specified
        /// <see paramref="id"/>.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ProcessMapItemConnector GetItemById(int id)
        {
            int index = this.GetIndexById(id);
            if (index >= 0)
            {
                return this[index];
            }

            return null;
        }//eof method

		#region overridden methods from base



		/// <summary>
		/// Together with OnSet and OnValidate, this keeps the list holding only
		/// ProcessMapItemConnector instances. A null value fails the is test and is rejected with
		/// ArgumentException.
		/// </summary>
		protected override void OnInsert(int index, Object value)
		{
			// Apply validating rules upon the item that wants to be inserted.
			if (!(value is ProcessMapItemConnector ))
			{
				throw new ArgumentException("value must be of type ProcessMapItemConnector.", "value");
			}
		}//eof method



		protected override void OnRemove(int index, Object value)
		{
			// Apply validating rules upon the item that wants to be removed.
			if (!(value is ProcessMapItemConnector ))
			{
				throw new ArgumentException("value must be of type ProcessMapItemConnector.", "value");
			}
		}//eof method



		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			// Apply validating rules upon the item that wants to be set.
			if (!(newValue is ProcessMapItemConnector ))
			{
				throw new ArgumentException("newValue must be of type ProcessMapItemConnector.", "newValue");
			}
		}//eof method



		protected override void OnValidate(Object value)
		{
			// Apply validating rules upon the item that wants to be validated.
			if (!(value is ProcessMapItemConnector ))
			{
				throw new ArgumentException("value must be of type ProcessMapItemConnector.");
			}
		}//eof method

		#endregion
	}//eof class
}//eof namespace
