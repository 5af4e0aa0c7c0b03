/*
 * A typed collection of ProcessMapItemConnector objects built on CollectionBase, with lookup by Id
 * or by item and insertion at a given position. Its hooks use is checks, so subclasses are
 * accepted and null is rejected. Duplicate Ids are not checked.
 */
namespace ProcessMapEditor.Data
{
	using System;

	public class ProcessMapItemConnectorList : System.Collections.CollectionBase
	{
		public ProcessMapItemConnector this [int i]
		{
			get {return (ProcessMapItemConnector) List[i];}
			set {List[i] = value;}
		}
   
		public int NextAvailableId
		{
			get
			{
				// search for next unused id
				int nextAvailableId = 1;
				for (int i = 0; i < Count; i++)
				{
                    // Id is cast to int; the result is one above the largest Id present, or 1 when
                    // the list is empty. For example, Ids 1, 2 and 5 give 6.
                    nextAvailableId = Math.Max(nextAvailableId, (int) this[i].Id + 1);
				}

				return nextAvailableId;
			}
		}
	
		public ProcessMapItemConnectorList()
		{
		}

		public int Add (ProcessMapItemConnector processMapItemConnector)
		{
			return List.Add(processMapItemConnector);
		}

		public void Remove (ProcessMapItemConnector processMapItemConnector)
		{
			List.Remove(processMapItemConnector);
		}

		/// <summary>
		/// Compares items with == and returns the first position holding the given connector, or
		/// -1.
		/// </summary>
		public int GetIndex(ProcessMapItemConnector processMapItemConnector)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i] == processMapItemConnector)
				{
					return i;
				}
			}
			return -1;
		}

		public void Insert(int index, ProcessMapItemConnector processMapItemConnector)
		{
			List.Insert(index, processMapItemConnector);
		}

		/// <summary>
		/// Returns the first match, so duplicate Ids resolve to the earliest entry.
		/// </summary>
		public int GetIndexById(int id)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Id == id)
				{
					return i;
				}
			}
			return -1;
		}

		public ProcessMapItemConnector GetItemById(int id)
		{
			int index = GetIndexById(id);
			if (index >= 0)
			{
				return this[index];
			}
			return null;
		}

		#region Overriden methods
		protected override void OnInsert(int index, Object value)
		{
			if ( !( value is ProcessMapItemConnector ) )
				throw new ArgumentException("value must be of type ProcessMapItemConnector.", "value");
		}   

		protected override void OnRemove(int index, Object value)
		{
			if ( !( value is ProcessMapItemConnector ) )
				throw new ArgumentException("value must be of type ProcessMapItemConnector.", "value");
		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if ( !( newValue is ProcessMapItemConnector ) )
				throw new ArgumentException( "newValue must be of type ProcessMapItemConnector.", "newValue");
		}      

		protected override void OnValidate(Object value)
		{
			if ( !( value is ProcessMapItemConnector ) )
				throw new ArgumentException("value must be of type ProcessMapItemConnector.");
		}   
		#endregion
	}
}
