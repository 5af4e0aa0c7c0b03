/*
 * Holds the ordered segments of a connector line and keeps each segment's SegmentStartPoint equal
 * to the previous segment's SegmentEndPoint. Insert and the indexer setter resync all start points
 * after changing the list. Add and Remove leave the start points as they are until
 * UpdateSegmentStartPoints runs. The copy constructor and Clone build a list of cloned segments
 * that keep their original parents.
 */
using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	public class ConnectorLineSegmentList: System.Collections.CollectionBase, ICloneable
	{
		// Typesafe indexer.
		public ConnectorLineSegment this[int i]
		{
			get
			{
				return (ConnectorLineSegment)List[i];
			}
			set
			{
				List[i] = value;
				UpdateSegmentStartPoints();
			}
		}

		public ConnectorLineSegmentList()
		{
		}

		/// <summary>
		/// Each segment is cloned through its copy constructor, so the clones are not appended to
		/// their parent's Segments; an empty source gives an empty list.
		/// </summary>
		public ConnectorLineSegmentList(ConnectorLineSegmentList list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				this.Add((ConnectorLineSegment)list[i].Clone());
			}
		}

		// Wrapper to the List.Add.
		public int Add(ConnectorLineSegment connectorLineSegment)
		{
			return List.Add(connectorLineSegment);
		}

		// Wrapper to the List.Remove()
		public void Remove(ConnectorLineSegment connectorLineSegment)
		{
			List.Remove(connectorLineSegment);
		}

		/// <summary>
		/// Compares by reference and returns the first match, or -1 if the segment is absent.
		/// </summary>
		public int GetIndex(ConnectorLineSegment connectorLineSegment)
		{
			for (int i=0; i < Count; i++)
			{
				if (this[i] == connectorLineSegment)
				{
					return i;
				}
			}
			return -1;
		}

		// Wrapper to the List.Insert()
		public void Insert(int index, ConnectorLineSegment connectorLineSegment)
		{
			List.Insert(index, connectorLineSegment);
			UpdateSegmentStartPoints();
		}

		/// <summary>
		/// The first segment's start point is never set here. Example: with end points TurnRight,
		/// TurnLeft and End, the second and third segments get start points TurnRight and TurnLeft.
		/// </summary>
		public void UpdateSegmentStartPoints()
		{
			for (int i = 1; i < Count; i++)
			{
				this[i].SegmentStartPoint = this[i - 1].SegmentEndPoint;
			}
		}

		protected override void OnInsert(int index, object value)
		{
			if (value.GetType() != typeof(ConnectorLineSegment))
			{
				throw new ArgumentException("value must be of type ConnectorLineSegment.", "value");
			}
		}

		protected override void OnRemove(int index, object value)
		{
			if (value.GetType() != typeof(ConnectorLineSegment))
			{
				throw new ArgumentException("value must be of type ConnectorLineSegment.", "value");
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (newValue.GetType() != typeof(ConnectorLineSegment))
			{
				throw new ArgumentException("newValue must be of type ConnectorLineSegment.", "newValue");
			}
		}

		/// <summary>
		/// The exact-type check rejects subclasses of ConnectorLineSegment as well as other types.
		/// </summary>
		protected override void OnValidate(object value)
		{
			if (value.GetType() != typeof(ConnectorLineSegment))
			{
				throw new ArgumentException("value must be of type ConnectorLineSegment.");
			}
		}

		public object Clone()
		{
			return new ConnectorLineSegmentList(this);
		}
	}
}
