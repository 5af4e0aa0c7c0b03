/*
 * Models one straight, axis-aligned piece of a connector line: a direction, a length and what
 * happens at its end, with helpers that turn these into point offsets and turns. A segment belongs
 * to a ConnectorLine and takes its ProcessMap from it. The parent constructors can append the new
 * segment to the parent's Segments list, while the copy constructor and Clone never do. Of the
 * properties declared here, only Length and SegmentEndPoint are written as XML attributes.
 * SegmentStartPoint mirrors the previous segment's end point and is filled in by the owning list.
 */
using System;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Drawing;

using ProcessMapEditor.Data.Design;

namespace ProcessMapEditor.Data
{
	public class ConnectorLineSegment: ProcessMapObject, ICloneable
	{
		private float _length;
		private SegmentEndPoints _SegmentEndPoint;
		private SegmentEndPoints _SegmentStartPoint;
		/// <summary>
		/// Drives GetEndPoint, DirectionModifier and IsHorizontal; it is not serialized.
		/// </summary>
		private ProcessMapItemConnectorTypes _direction;
		private ConnectorLine _parent;

		[XmlAttribute("length")]
		public float Length 
		{
			get 
			{
				return _length;
			}
			set 
			{
				_length = value;
			}
		}

		[XmlAttribute("segmentEndPoint")]
		public SegmentEndPoints SegmentEndPoint
		{
			get 
			{
				return _SegmentEndPoint;
			}
			set 
			{
				_SegmentEndPoint = value;
			}
		}

		[XmlIgnore]
		public SegmentEndPoints SegmentStartPoint
		{
			get 
			{
				return _SegmentStartPoint;
			}
			set 
			{
				_SegmentStartPoint = value;
			}
		}

		[XmlIgnore]
		public ProcessMapItemConnectorTypes Direction
		{
			get 
			{
				return _direction;
			}
			set 
			{
				_direction = value;
			}
		}

		/// <summary>
		/// Sign of the segment's travel along its axis: +1 for Right and Down, -1 for Up, Left and
		/// any other value, matching GetOffset, where Down adds to Y.
		/// </summary>
		public int DirectionModifier
		{
			get
			{
				if (Direction == ProcessMapItemConnectorTypes.Right || Direction == ProcessMapItemConnectorTypes.Down)
				{
					return 1;
				}
				return -1;
			}
		}

		/// <summary>
		/// Up and Down are vertical; Left, Right and any other value count as horizontal.
		/// </summary>
		public bool IsHorizontal
		{
			get
			{
				switch (Direction)
				{
					case ProcessMapItemConnectorTypes.Up:
					case ProcessMapItemConnectorTypes.Down:
						return false;
					case ProcessMapItemConnectorTypes.Left:
					case ProcessMapItemConnectorTypes.Right:
					default:
						return true;
				}
			}
		}

		[XmlIgnore]
		public ConnectorLine Parent 
		{
			get
			{
				return _parent;
			}
			// Copies the parent's ProcessMap onto this segment, so a null value throws; assigning
			// here does not add the segment to the parent's Segments.
			set
			{
				_parent = value;
				this.ProcessMap = _parent.ProcessMap;
			}
		}

		[Obsolete("This constructor is only used by serialization", false)]
		public ConnectorLineSegment()
		{
		}

		public ConnectorLineSegment(ConnectorLine parent) : this(parent, true)
		{
		}
		/// <summary>
		/// The base constructor already receives parent.ProcessMap, so the field is set directly
		/// rather than through the Parent setter; with addToParent true the segment is appended to
		/// parent.Segments.
		/// </summary>
		public ConnectorLineSegment(ConnectorLine parent, bool addToParent) : base(parent.ProcessMap)
		{
			_parent = parent;
			if (addToParent)
			{
				this.Parent.Segments.Add(this);
			}
		}

		/// <summary>
		/// Copies direction, length and both end points but passes false, so the copy shares the
		/// source's parent without being added to its Segments.
		/// </summary>
		public ConnectorLineSegment(ConnectorLineSegment segment) : this(segment.Parent, false)
		{
			_direction = segment.Direction;
			_length = segment.Length;
			_SegmentEndPoint = segment.SegmentEndPoint;
			_SegmentStartPoint = segment.SegmentStartPoint;
		}

		/// <summary>
		/// Mirrors a turn, TurnLeft to TurnRight and back; any other end point is returned as is.
		/// </summary>
		public static SegmentEndPoints FlipTurn(SegmentEndPoints endPoint)
		{
			switch (endPoint)
			{
				case SegmentEndPoints.TurnLeft:
					return SegmentEndPoints.TurnRight;
				case SegmentEndPoints.TurnRight:
					return SegmentEndPoints.TurnLeft;
				default:
					return endPoint;
			}
		}

		/// <summary>
		/// Clockwise quarter turns (Up then Right, Right then Down, and so on) give TurnRight, and
		/// counterclockwise ones give TurnLeft; same or opposite directions give End. Example: Left
		/// then Up is clockwise, so TurnRight.
		/// </summary>
		public static SegmentEndPoints CalculateTurn(ProcessMapItemConnectorTypes startDirection, ProcessMapItemConnectorTypes endDirection)
		{
			if ((startDirection == ProcessMapItemConnectorTypes.Up && endDirection == ProcessMapItemConnectorTypes.Right) || 
				(startDirection == ProcessMapItemConnectorTypes.Right && endDirection == ProcessMapItemConnectorTypes.Down) || 
				(startDirection == ProcessMapItemConnectorTypes.Down && endDirection == ProcessMapItemConnectorTypes.Left) || 
				(startDirection == ProcessMapItemConnectorTypes.Left && endDirection == ProcessMapItemConnectorTypes.Up))
			{
				return SegmentEndPoints.TurnRight;
			}
			if ((startDirection == ProcessMapItemConnectorTypes.Up && endDirection == ProcessMapItemConnectorTypes.Left) ||
				(startDirection == ProcessMapItemConnectorTypes.Right && endDirection == ProcessMapItemConnectorTypes.Up) ||
				(startDirection == ProcessMapItemConnectorTypes.Down && endDirection == ProcessMapItemConnectorTypes.Right) ||
				(startDirection == ProcessMapItemConnectorTypes.Left && endDirection == ProcessMapItemConnectorTypes.Down))
			{
				return SegmentEndPoints.TurnLeft;
			}
			return SegmentEndPoints.End;
		}

		/// <summary>
		/// Example: from (10, 20), a segment with Direction Up and Length 5 ends at (10, 15), since
		/// Up subtracts from Y.
		/// </summary>
		public PointF GetEndPoint(PointF startPoint)
		{
			PointF offset = GetOffset(Direction, Length);
			return new PointF(startPoint.X + offset.X, startPoint.Y + offset.Y);
		}

		/// <summary>
		/// An unknown direction gives an empty offset, so the end point equals the start point.
		/// </summary>
		public static PointF GetOffset(ProcessMapItemConnectorTypes direction, float length)
		{
			switch (direction)
			{
				case ProcessMapItemConnectorTypes.Up:
					return new PointF(0, -length);
				case ProcessMapItemConnectorTypes.Down:
					return new PointF(0, length);
				case ProcessMapItemConnectorTypes.Left:
					return new PointF(-length, 0);
				case ProcessMapItemConnectorTypes.Right:
					return new PointF(length, 0);
				default:
					return PointF.Empty;
			}
		}

		public object Clone()
		{
			return new ConnectorLineSegment(this);
		}
	}
}
