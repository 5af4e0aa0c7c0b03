/*
 * A typed collection of ConnectorLine objects built on CollectionBase, with lookups by Id and by
 * attached connector. The OnInsert, OnSet, OnRemove and OnValidate hooks compare the exact runtime
 * type, so they reject subclasses of ConnectorLine as well as other types. OnInsert refuses a line
 * whose Id is already used at another position. OnSet refuses a replacement whose Id differs from
 * the line it replaces. NextAvailableId supplies fresh Ids for new lines.
 */
namespace ProcessMapEditor.Data
{
	using System;
	using System.Xml.Serialization;
	using System.Windows.Forms;

	public class ConnectorLineList : System.Collections.CollectionBase
	{
		/// <summary>
		/// Returns one more than the largest Id present, or 1 when the list is empty. For example,
		/// Ids 3 and 7 give 8. Gaps left by removed lines are not reused.
		/// </summary>
		public int NextAvailableId
		{
			get
			{
				// search for next unused id
				int nextAvailableId = 1;
				for (int i = 0; i < Count; i++)
				{
					nextAvailableId = Math.Max(nextAvailableId, this[i].Id + 1);
				}

				return nextAvailableId;
			}
		}

		public ConnectorLine this [int i]
		{
			get{return (ConnectorLine) List[i];}
			set{List[i] = value;}
		}
   
		public ConnectorLineList(){}

		public int Add (ConnectorLine connectorLine)
		{
			return List.Add(connectorLine);
		}

		public ConnectorLine GetConnectorLineById(int id)
		{
			int index = GetIndexById(id);
			if ( index >= 0)
			{
				return this[index];
			}
			return null;
		}

		public int GetIndexById(int id)
		{
			for (int i = 0; i < Count; i++)
			{
				if ( this[i].Id == id )
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Scans in list order and returns the first line whose start or stop connector equals the
		/// given one, or null if there is none. If several lines touch the connector, only the
		/// earliest is returned.
		/// </summary>
		public ConnectorLine GetConnectorLineConnectedToConnector(ProcessMapItemConnector connector)
		{
			for (int i = 0; i < Count; i++)
			{
				if ( this[i].StartConnector == connector || this[i].StopConnector == connector )
				{
					return this[i];
				}
			}

			return null;
		}
        
		public void Remove (ConnectorLine connectorLine)
		{
			List.Remove(connectorLine);
		}

		#region Overriden methods
		protected override void OnInsert(int index, Object value)
		{
			if ( value.GetType() != typeof ( ConnectorLine ) )
				throw new ArgumentException("value must be of type ConnectorLine.", "value");

			ConnectorLine connectorLine = (ConnectorLine) value;
			int indexById = GetIndexById(connectorLine.Id);

			// index == -1 => ID doesn't exist
			// index == index =>  you're not inserting a new item with a preexisting id, there's no need to check if it's allready there
			if ( indexById >= 0 && indexById != index )
			{
				throw new ArgumentException("Can't insert multiple ConnectorLine with the same Id.", "value");
			}
		}   

		protected override void OnRemove(int index, Object value)
		{
			if ( value.GetType() != typeof ( ConnectorLine) )
				throw new ArgumentException("value must be of type ConnectorLine.", "value");

		}

		protected override void OnSet(int index, Object oldValue, Object newValue)
		{
			if ( newValue.GetType() != typeof ( ConnectorLine) )
				throw new ArgumentException("newValue must be of type ConnectorLine.", "newValue");

			ConnectorLine oldConnectorLine = (ConnectorLine) oldValue;
			ConnectorLine newConnectorLine = (ConnectorLine) newValue;

			// Only the Id is compared, so a replacement may differ from the old line in every
			// other respect.
			if ( oldConnectorLine.Id != newConnectorLine.Id )
				throw new ArgumentException("Can't change id of a ConnectorLine.", "value");
		}      

		protected override void OnValidate(Object value)
		{
			if ( value.GetType() != typeof ( ConnectorLine ) )
				throw new ArgumentException("value must be of type ConnectorLine.");
		}   
		#endregion
	}
}
