using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data
{
	/// <summary>
	/// This class defines the connector line. A connector line consists of 
	/// straight line segments that connect map items to each other.
	/// </summary>
	public class ConnectorLine : ProcessMapObject
	{
		#region Constructor
		[Obsolete("This constructor is only used by serialization")]
		public ConnectorLine()
		{}

		public ConnectorLine(ProcessMap map) 
			: base(map)
		{
			_id = map.ConnectorLines.NextAvailableId;
			map.ConnectorLines.Add(this);
		}
		#endregion

		#region Properties
		#region Overridden properties
		/// <summary>
		/// Unique ID of the connector line. A connector line is required 
		/// to have an ID in the XML.
		/// </summary>
		[XmlAttribute("connectorLineId")]
		public int Id
		{
			get {return _id;}
			set {_id = value;}
		}

		/// <summary>
		/// Line segments that make up this connector line. This must have 
		/// at least one connector line segment in it.
		/// </summary>
		public ConnectorLineSegmentList Segments
		{
			set
			{
				_segments = value;
			}
			get
			{
				if (_segments == null)
				{
					_segments = new ConnectorLineSegmentList();
				}
				return _segments;
			}
		}
		private ConnectorLineSegmentList _segments;
		private int _id = -1;

		/// <summary>
		/// If connected, the start point of this connector line.
		/// </summary>
		[XmlIgnore]
		public ProcessMapItemConnector StartConnector
		{
			set
			{
				_startConnector = value;
				// Stored IDs are cleared first, so assigning null leaves the line detached when it
				// is serialized.
				_startProcessMapItemConnectorId = -1;
				_startProcessMapItemId = -1;

				if (_startConnector != null)
				{
					_startProcessMapItemConnectorId = _startConnector.Id;
					_startProcessMapItemId = _startConnector.Parent.Id;
				}

				// Setting a connector can add segments so the line leaves or enters along the
				// connector's direction.
				EnsureBasicSegments();
			}
			get
			{
				// Resolved lazily from the stored IDs after loading. Only ConnectableMapItem
				// parents have connectors; otherwise the result stays null.
				if (_startConnector == null && StartProcessMapItemId > -1)
				{
					ProcessMapItem parent = this.ProcessMap.MapItems.GetItemById(StartProcessMapItemId);
					if (parent != null && parent is ProcessMapEditor.Data.MapItems.ConnectableMapItem)
					{
						_startConnector = ((ProcessMapEditor.Data.MapItems.ConnectableMapItem)parent).Connectors.GetItemById(
							StartProcessMapItemConnectorId);
					}
				}

				return _startConnector;
			}
		}

		private int _startProcessMapItemId = -1;

		/// <summary>
		/// ID of the map item that this connector line is connected to 
		/// at the beginning.
		/// </summary>
		[XmlAttribute("startProcessMapItemId")]
		public int StartProcessMapItemId
		{
			set {_startProcessMapItemId = value;}
			get {return _startProcessMapItemId;}
		}

		/// <summary>
		/// If connected, the end (or stop) point of this connector line.
		/// </summary>
		[XmlIgnore]
		public ProcessMapItemConnector StopConnector
		{
			set
			{
				_stopConnector = value;
				_stopProcessMapItemConnectorId = -1;
				_stopProcessMapItemId = -1;

				if (_stopConnector != null)
				{
					_stopProcessMapItemConnectorId = _stopConnector.Id;
					_stopProcessMapItemId = _stopConnector.Parent.Id;
				}

				EnsureBasicSegments();
			}
			get
			{
				// Here the check uses the connector ID, not the map item ID as the start getter
				// does; both stay -1 until a connector is set.
				if (_stopConnector == null && StopProcessMapItemConnectorId > -1)
				{
					ProcessMapItem parent = this.ProcessMap.MapItems.GetItemById(StopProcessMapItemId);
					if (parent != null && parent is ProcessMapEditor.Data.MapItems.ConnectableMapItem)
					{
						_stopConnector = ((ProcessMapEditor.Data.MapItems.ConnectableMapItem)parent).Connectors.GetItemById(
							StopProcessMapItemConnectorId);
					}
				}	
				return _stopConnector;
			}
		}

		private int _stopProcessMapItemId = -1;

		/// <summary>
		/// ID of the map item that this connector line is connected to 
		/// at the end.
		/// </summary>
		[XmlAttribute("stopProcessMapItemId")]
		public int StopProcessMapItemId
		{
			set {_stopProcessMapItemId = value;}
			get {return _stopProcessMapItemId;}
		}
		
		private int _startProcessMapItemConnectorId = -1;

		/// <summary>
		/// ID of the connector point that this connector line is connected to 
		/// at the beginning.
		/// </summary>
		[XmlAttribute("startProcessMapItemConnectorId")]
		public int StartProcessMapItemConnectorId
		{
			set {_startProcessMapItemConnectorId = value;}
			get {return _startProcessMapItemConnectorId;}
		}

		private int _stopProcessMapItemConnectorId = -1;

		/// <summary>
		/// ID of the connector point that this connector line is connected to 
		/// at the end.
		/// </summary>
		[XmlAttribute("stopProcessMapItemConnectorId")]
		public int StopProcessMapItemConnectorId
		{
			set {_stopProcessMapItemConnectorId = value;}
			get {return _stopProcessMapItemConnectorId;}
		}

		/// <summary>
		/// The process map that this connector line belongs to.
		/// </summary>
		[XmlIgnore]
		public override ProcessMap ProcessMap
		{
			get {return base.ProcessMap;}
			set
			{
				base.ProcessMap = value;
				// Re-links the parent of each segment and chains each start turn to the previous
				// end turn, because serialized XML does not carry these links. The first segment
				// starts at a plain End.
				for (int i = 0; i < Segments.Count; i++)
				{
					Segments[i].Parent = this;
					if (i == 0)
					{
						Segments[i].SegmentStartPoint = SegmentEndPoints.End;
					}
					else
					{
						Segments[i].SegmentStartPoint = Segments[i-1].SegmentEndPoint;
					}
				}
			}
		}
			

		/// <summary>
		/// This indicates the X coordinate that this line started from in the 
		/// process map when it is not connected to anything anymore.
		/// This is used to write out the line as an object that floats on the 
		/// process map so when it is read in again, it can be shown where it
		/// was left hanging.
		/// It is also internally used to move a line around without actually 
		/// manipulating the segments.
		/// </summary>
		[XmlAttribute("x")]
		public float X
		{
			get {return _location.X;}
			set {_location.X = value;}
		}

		/// <summary>
		/// This indicates the Y coordinate that this line started from in the 
		/// process map when it is not connected to anything anymore.
		/// This is used to write out the line as an object that floats on the 
		/// process map so when it is read in again, it can be shown where it
		/// was left hanging.
		/// It is also internally used to move a line around without actually 
		/// manipulating the segments.
		/// </summary>
		[XmlAttribute("y")]
		public float Y
		{
			get {return _location.Y;}
			set {_location.Y = value;}
		}

		/// <summary>
		/// This indicates the X coordinate that this line started from in the 
		/// process map when it is not connected to anything anymore.
		/// This is used to write out the line as an object that floats on the 
		/// process map so when it is read in again, it can be shown where it
		/// was left hanging.
		/// It is also used internally to move a line around without actually 
		/// manipulating the segments.
		/// </summary>
		[XmlIgnore]
		public PointF Location
		{
			set
			{
				_location = value;
			}
			get
			{
				if (StartConnector != null)
				{
					// If there's any connector at all yet, use its location
					return StartConnector.ProcessMapLocation;
				}
				else
				{
					return _location;
				}
			}
		}
		private PointF _location;

		/// <summary>
		/// This governs the direction of the first segment of the connector 
		/// line when there is no connector to get the StartConnector's 
		/// ConnectorType from.
		/// The StopConnector is also checked first before this is used.
		/// </summary>
		[XmlAttribute("startDirection")]
		public ProcessMapItemConnectorTypes StartDirection
		{
			get 
			{
				// Get the start direction from the connector
				if (StartConnector != null)
				{
					return StartConnector.ConnectorType;
				}

				// Figure out the direction by looking at the opposite end
				if (StopConnector != null)
				{
					ProcessMapItemConnectorTypes stopDir = ProcessMapItemConnector.OppositeDirection(StopConnector.ConnectorType);
					// Walks the turns backward from the stop end to work out which way the first
					// segment runs.
					for (int i = Segments.Count - 1; i > 0; i--)
					{
						stopDir = ProcessMapItemConnector.CalculatePrevoiusDirection(stopDir, Segments[i].SegmentStartPoint);
					}
					return stopDir;
				}
				// if there's no connection at all, just return the direction from the member
				return _startDirection;
			}
			set {_startDirection = value;}
		}
		private ProcessMapItemConnectorTypes _startDirection = ProcessMapItemConnectorTypes.Right;
	
		/// <summary>
		/// This gets or sets the type of line end for the map line.
		/// It simply links to the last line segment's SegmentEndPoint property
		/// </summary>
		[XmlIgnore]
		public SegmentEndPoints LineEndPoint
		{
			get 
			{
				if (Segments.Count == 0)
				{
					return SegmentEndPoints.End;
				}

				return Segments[Segments.Count-1].SegmentEndPoint;
			}
			set
			{
				if (Segments.Count > 0)
				{
					Segments[Segments.Count-1].SegmentEndPoint = value;
				}
			}
		}

		/// <summary>
		/// This is text that is displayed next to the connector line.
		/// </summary>
		[XmlAttribute("text")]
		public string Text
		{
			set
			{
				_text = value;
				// Clears both caches so the label is measured again and repositioned.
				TextRectangle = System.Drawing.Rectangle.Empty;
				_textSize = Size.Empty;
			}
			get
			{
				return _text;
			}
		}
		private string _text;

		/// <summary>
		/// This is the minumum length of a line segment.
		/// </summary>
		public const int MinLength = 10;

		/// <summary>
		/// This gets the size of the text displayed on the map for this connector line.
		/// </summary>
		[XmlIgnore]
		private Size TextSize
		{
			get 
			{
				if (Text == null || Text.Length == 0)
				{
					return Size.Empty;
				}

				if (_textSize == Size.Empty)
				{
					// A throwaway bitmap supplies a Graphics for measuring only. The measured size
					// is cached until Text changes.
					Image dummyImage = new Bitmap(100, 100);
					Graphics dummyGraphics = Graphics.FromImage(dummyImage);
					SizeF size = ProcessMapItem.GetTextSize(dummyGraphics, Text, TextInfo, TextInfo.MaxWidth);
					dummyGraphics.Dispose();
					dummyImage.Dispose();
					_textSize = size.ToSize();
				}

				return _textSize;
			}
		}
		private Size _textSize = Size.Empty;
		private ProcessMapItemConnector _startConnector;
		private ProcessMapItemConnector _stopConnector;

		/// <summary>
		/// This is the text to display on the connector line's location.
		/// </summary>
		[XmlIgnore]
		public RectangleF TextRectangle
		{
			set
			{
				_textRectangle = value;
			}
			get
			{
				// No text means an empty rectangle, and Render then draws nothing.
				if (TextSize == SizeF.Empty)
				{
					return Rectangle.Empty;
				}
				if (_textRectangle == Rectangle.Empty)
				{
					// Any rectangle the cache sees as empty is rebuilt from the midpoint on the
					// next read.
					_textRectangle = new Rectangle(Point.Empty, TextSize);
					UpdateTextPosition();
				}

				return _textRectangle;
			}
		}
		private RectangleF _textRectangle = Rectangle.Empty;

		/// <summary>
		/// This is a cached version of GetOffsetBoundsRectangle()
		/// </summary>
		public RectangleF OffsetBounds
		{
			get 
			{
				// A cache reset to Empty is recomputed on the next read. Callers that change
				// segments reset it.
				if (_offsetBounds == Rectangle.Empty)
				{
					_offsetBounds = GetOffsetBounds();
				}
				return _offsetBounds;
			}
			set {_offsetBounds = value;}
		}
		private RectangleF _offsetBounds = Rectangle.Empty;
		#endregion

		#region Static options
		/// <summary>
		/// The options for the way that the text is displayed on the connector line.
		/// </summary>
		[XmlIgnore]
		public static ProcessMapTextInfo TextInfo = new ProcessMapTextInfo(ProcessMapTextInfoLocation.Center, 1000);
		#endregion

		#endregion
		
		#region Public Methods

		/// <summary>
		/// This makes sure that there are at least the minimum of segments available 
		/// on the connector line.
		/// When the connector is connected to something, additional segments will be 
		/// added (when necessary) so that the line can visually wrap around the 
		/// ProcessMapItem then.
		/// </summary>
		private void EnsureBasicSegments()
		{
			if (StartConnector != null)
			{
				// Make sure the line  is starting in the right direction from the 
				// start connector
				if (Segments.Count == 0)
				{
					try
					{
						ConnectorLineSegment firstSegment = new ConnectorLineSegment(this, false);
						firstSegment.Direction = StartConnector.ConnectorType;
						firstSegment.Length = MinLength;
						Segments.Add(firstSegment);
					}
					catch (Exception)
					{
					}
				}
				else if (Segments[0].Direction != StartConnector.ConnectorType)
				{
					try
					{
						ConnectorLineSegment segment = Segments[0];
						ConnectorLineSegment start = new ConnectorLineSegment(this, false);
						start.Direction = StartConnector.ConnectorType;
						start.Length = ConnectorLine.MinLength;
						start.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(start.Direction, segment.Direction);
						segment.SegmentStartPoint = start.SegmentEndPoint;
						Segments.Insert(0, start);

						// End means the stub doubles back on the next segment. A perpendicular
						// wraparound segment is inserted between them.
						if (start.SegmentEndPoint == SegmentEndPoints.End)
						{
							// If the line turns upon itself, need to add an extra line segment 
							// to avoid clipping
							try
							{
								ConnectorLineSegment wraparound = new ConnectorLineSegment(this, false);
								wraparound.Direction = start.IsHorizontal ? ProcessMapItemConnectorTypes.Up : ProcessMapItemConnectorTypes.Right;
								wraparound.Length = MinLength;
								start.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(start.Direction, wraparound.Direction);
								wraparound.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(wraparound.Direction, segment.Direction);
								wraparound.SegmentStartPoint = start.SegmentEndPoint;
								segment.SegmentStartPoint = wraparound.SegmentEndPoint;
								Segments.Insert(1, wraparound);
							}
							catch (Exception)
							{
							}
						}
					}
					catch (Exception)
					{
					}
				}
			}
			if (StopConnector != null)
			{
				if (Segments.Count == 0)
				{
					try
					{
						ConnectorLineSegment start = new ConnectorLineSegment(this, false);
						start.Direction = StopConnector.ConnectorType;
						start.Length = MinLength;
						Segments.Add(start);
					}
					catch (Exception)
					{
					}
				}
				else
				{
					// The last segment must run against the stop connector's direction, because it
					// enters the connector.
					if (Segments[Segments.Count-1].Direction 
						!= ProcessMapItemConnector.OppositeDirection(StopConnector.ConnectorType))
					{
						try
						{
							ConnectorLineSegment segment = Segments[Segments.Count-1];
							ConnectorLineSegment end = new ConnectorLineSegment(this, false);
							end.Direction = ProcessMapItemConnector.OppositeDirection(StopConnector.ConnectorType);
							end.Length = MinLength;
							segment.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(segment.Direction,
								end.Direction);
							end.SegmentStartPoint = segment.SegmentEndPoint;
							Segments.Add(end);

							if (segment.SegmentEndPoint == SegmentEndPoints.End)
							{
								// if the line turns upon itself, need to add an extra line segment 
								// to avoid clipping
								try
								{
									ConnectorLineSegment wraparound = new ConnectorLineSegment(this, false);
									wraparound.Direction = segment.IsHorizontal ? ProcessMapItemConnectorTypes.Up : ProcessMapItemConnectorTypes.Right;
									wraparound.Length = MinLength;
									segment.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(
										segment.Direction, wraparound.Direction);
									wraparound.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(
										wraparound.Direction, end.Direction);
									wraparound.SegmentStartPoint = segment.SegmentEndPoint;
									end.SegmentStartPoint = wraparound.SegmentEndPoint;
									// Inserted before the new end segment, which is still the last
									// one.
									Segments.Insert(Segments.Count-1, wraparound);
								}
								catch (Exception)
								{
								}
							}
						}
						catch (Exception)
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// This splits a segment in two so that an extra turn is added.
		/// It always splits it in the middle.
		/// </summary>
		private void SplitSegment(int segmentIndex)
		{
			// Splits at the midpoint; both halves are clamped to at least MinLength.
			this.SplitSegment(segmentIndex, Segments[segmentIndex].Length / 2f);
		}

		/// <summary>
		/// This splits a segment in two so that an extra turn is added.
		/// </summary>
		public void SplitSegment(int segmentIndex, float length)
		{
			try
			{
				TextRectangle = System.Drawing.Rectangle.Empty;
				OffsetBounds = System.Drawing.Rectangle.Empty;

				ConnectorLineSegment segment = Segments[segmentIndex];
				// adding an extra turn by splitting in the middle
				ConnectorLineSegment split = new ConnectorLineSegment(this, false);
				ConnectorLineSegment turnSegment = new ConnectorLineSegment(this, false);

				float originalLength = segment.Length;
			
				// Both parts are clamped, so the total can grow. Example: length 14 split at 7
				// gives 10 + 10.
				segment.Length = Math.Max(MinLength, length);
				split.Length = Math.Max(MinLength, originalLength - segment.Length);

				turnSegment.Length = MinLength;
				// The new turn segment always points Up or Right, perpendicular to the segment
				// being split. Its MinLength offset then has to be taken back out of later
				// segments.
				turnSegment.Direction = segment.IsHorizontal ? ProcessMapItemConnectorTypes.Up : ProcessMapItemConnectorTypes.Right;
				split.Direction = segment.Direction;
				split.SegmentEndPoint = segment.SegmentEndPoint;
				segment.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(segment.Direction, turnSegment.Direction);
				turnSegment.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(turnSegment.Direction, split.Direction);
				turnSegment.SegmentStartPoint = segment.SegmentEndPoint;
				split.SegmentStartPoint = turnSegment.SegmentEndPoint;
			
				// These line segments are now adjusted properly
				Segments.Insert(segmentIndex + 1, turnSegment);
				Segments.Insert(segmentIndex + 2, split);

				// Now the segments following it need to be adjusted accordingly
				float dx = turnSegment.IsHorizontal ? turnSegment.DirectionModifier * turnSegment.Length * -1 : 0;
				float dy = !turnSegment.IsHorizontal ? turnSegment.DirectionModifier * turnSegment.Length * -1 : 0;
				int i = segmentIndex + 3;
				while ((dx != 0 || dy != 0) && i < Segments.Count)
				{
					ConnectorLineSegment seg = Segments[i];
					if (seg.IsHorizontal)
					{
						// A later segment pointing the way that cancels the offset simply grows by
						// it, which absorbs it.
						if (dx * seg.DirectionModifier > 0)
						{
							seg.Length += Math.Abs(dx);
							dx = 0;
						}
						else
						{
							bool segmentRemoved;
							float adjDelta;
							float tempDx = ModifyLength(i, Math.Abs(dx) * -1, out segmentRemoved, out adjDelta);
							dx += tempDx * seg.DirectionModifier * -1;
							if (adjDelta != 0)
							{
								dy += adjDelta;
								// restart adjusting from the split segment
								i=segmentIndex+2;
								continue;
							}
						}
					}
					else
					{
						if (dy * seg.DirectionModifier > 0)
						{
							seg.Length += Math.Abs(dy);
							dy = 0;
						}
						else
						{
							bool segmentRemoved;
							float adjDelta;
							float tempDy = ModifyLength(i, Math.Abs(dy) * -1, out segmentRemoved, out adjDelta);
							dy += tempDy * seg.DirectionModifier * -1;
							if (adjDelta != 0)
							{
								dx += adjDelta;
								// restart adjusting from the split segment
								i=segmentIndex+2;
								continue;
							}
						}
					}
					i++;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// This function is used before an adjustment is made when dynamically 
		/// adjusting the line length to make sure there enough line segments 
		/// to allow for dynamic adjustment.
		/// When no start or stop connectors are selected then the lines' start 
		/// and stop points will not wrap around any connectors either so it will 
		/// need to be assured that there are the necessary segments in place so 
		/// that this adjusting it will look good.
		/// </summary>
		public void EnsureSegmentsForLineAdjustments(int dx, int dy)
		{
			// make sure that there are the right minimum segments in place 
			// for line adjustments
			EnsureBasicSegments();

			TextRectangle = Rectangle.Empty;
			OffsetBounds = Rectangle.Empty;

			// The cases below add segments only when the drag delta would need more turns than the
			// line has. 5 units is the slack that counts as collapse.
			switch (Segments.Count)
			{
				case 3:
					// Check to see if the adjustments will make the line shorter than the minimum possibility
					if ((StartConnector != null && StopConnector != null 
						&& StartConnector.ConnectorType 
						== ProcessMapItemConnector.OppositeDirection(StopConnector.ConnectorType))
						&& (
						(Segments[0].IsHorizontal &&
						Segments[0].Length + 
						(Segments[2].Length) + 
						(Segments[0].DirectionModifier * dx) < MinLength)
						|| (!Segments[0].IsHorizontal &&
						Segments[0].Length + 
						(Segments[2].Length) + 
						(Segments[0].DirectionModifier * dy) < MinLength)
						))
					{
						// Both ends face each other and the drag would shrink them below
						// MinLength, so the middle is split to add a detour.
						SplitSegment(1);
					}
					break;
				case 2:
					// Check to see if the adjustments will make the line shorter than the minimum possibility
					if (StartConnector != null || StopConnector != null)
					{
						if (
							(Segments[0].IsHorizontal &&
							Segments[0].Length + 
							(Segments[0].DirectionModifier * dx) < 5f)
							|| (!Segments[0].IsHorizontal &&
									Segments[0].Length + 
									(Segments[0].DirectionModifier * dy) < 5f)
							|| (Segments[1].IsHorizontal &&
									Segments[1].Length + 
									(Segments[1].DirectionModifier * dx) < 5f)
							|| (!Segments[1].IsHorizontal &&
									Segments[1].Length + 
									(Segments[1].DirectionModifier * dy) < 5f)
									)
						{
							int shortSegmentIndex = 0;
							// Picks the index of the shorter segment.
							if (Segments[0].Length < Segments[1].Length)
							{
								shortSegmentIndex = 1;
							}
							SplitSegment(shortSegmentIndex);
						}
					}
					// Check if the adjustments will 
					// move the line through the underside of a ProcessMapItem, in which case 
					// it needs to wrap around the outside of the it
					else if (StartConnector != null)
					{
						// Dragging back across the start item would pull the line through it. A
						// reversed end segment is added so the line goes around.
						if ((Segments[0].IsHorizontal 
							&& dx * Segments[0].DirectionModifier < 0 
							&& Math.Abs(dx) > Segments[0].Length - 5)
							|| (!Segments[0].IsHorizontal 
							&& dy * Segments[0].DirectionModifier < 0 
							&& Math.Abs(dy) > Segments[0].Length - 5))
						{
							ConnectorLineSegment end = new ConnectorLineSegment(this, false);
							end.Direction = ProcessMapItemConnector.OppositeDirection(Segments[0].Direction);
							end.Length = MinLength;
							Segments[1].SegmentEndPoint = ConnectorLineSegment.CalculateTurn(Segments[1].Direction, end.Direction);
							end.SegmentStartPoint = Segments[1].SegmentEndPoint;
							Segments.Add(end);
						}
					}
					else if (StopConnector != null)
					{
						if ((Segments[1].IsHorizontal 
							&& dx * Segments[1].DirectionModifier < 0 
							&& Math.Abs(dx) > Segments[1].Length - 5)
							|| (!Segments[1].IsHorizontal 
							&& dy * Segments[1].DirectionModifier < 0 
							&& Math.Abs(dy) > Segments[1].Length - 5))
						{
							ConnectorLineSegment start = new ConnectorLineSegment(this, false);
							start.Direction = ProcessMapItemConnector.OppositeDirection(Segments[1].Direction);
							start.Length = MinLength;
							start.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(start.Direction,
								Segments[0].Direction);
							Segments[0].SegmentStartPoint = start.SegmentEndPoint;
							Segments.Insert(0, start);
						}
					}
					break;
				case 1:
				{
					ConnectorLineSegment end = Segments[0];
					if (StopConnector != null && StartConnector != null)
					{
						if ((end.IsHorizontal && Math.Abs(dy) > 5) 
							|| (!end.IsHorizontal && Math.Abs(dx) > 5))
						{
							// Need to split the line to add a wrap around
							SplitSegment(0);
						}
					}
					else if (StopConnector != null)
					{
						// add more segments for adjustment
						// the end of the line needs to stay connected to the 
						// stop connector.
						// [  |
						// |xx-----o
						// The above needs to change into
						// [    
						// [  |
						// [|xx-----o
						try
						{
							// only add segments when necessary or they can keep adding up
							if ((end.IsHorizontal && dy != 0)
								|| (!end.IsHorizontal && dx != 0))
							{
								ConnectorLineSegment start = new ConnectorLineSegment(this, false);
								start.Direction = end.IsHorizontal ? ProcessMapItemConnectorTypes.Up : ProcessMapItemConnectorTypes.Right;
								start.Length = MinLength;
								start.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(start.Direction,
									end.Direction);
								end.SegmentStartPoint = start.SegmentEndPoint;
								Segments.Insert(0, start);
							}
						}
						catch (Exception)
						{
						}
					}
					else
					{
						// add more segments for adjustment
						// the end of the line needs to stay connected to the 
						//|xx-----o--]
						// start connector.
						// The above needs to change into
						//|xx-----o
						//|xx-----o-]
						//|xx-----o--]
						try
						{
							// only add segments when necessary or they can keep adding up
							if ((end.IsHorizontal && dy != 0)
								|| (!end.IsHorizontal && dx != 0))
							{
								ConnectorLineSegment next = new ConnectorLineSegment(this, false);
								next.Direction = end.IsHorizontal ? ProcessMapItemConnectorTypes.Up : ProcessMapItemConnectorTypes.Right;
								next.Length = MinLength;
								end.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(end.Direction,
									next.Direction);
								next.SegmentStartPoint = end.SegmentEndPoint;
								Segments.Add(next);
							}
						}
						catch (Exception)
						{
						}
					}
				}
					break;
				case 0:
				{
					// An empty, unattached line is seeded with a Right segment, plus a Down
					// segment for vertical movement over 5.
					if (dx != 0)
					{
						try
						{
							ConnectorLineSegment firstSegment = new ConnectorLineSegment(this, false);
							firstSegment.Direction = ProcessMapItemConnectorTypes.Right;
							firstSegment.Length = MinLength;
							Segments.Add(firstSegment);
						}
						catch (Exception)
						{
						}
					}
					if (Math.Abs(dy) > 5)
					{
						try
						{
							ConnectorLineSegment edge = new ConnectorLineSegment(this, false);
							edge.Direction = ProcessMapItemConnectorTypes.Down;
							edge.Length = MinLength;
							if (Segments.Count == 1)
							{
								Segments[0].SegmentEndPoint = ConnectorLineSegment.CalculateTurn(Segments[0].Direction,
									edge.Direction);
								edge.SegmentStartPoint = Segments[0].SegmentEndPoint;
							}
							Segments.Add(edge);
						}
						catch (Exception)
						{
						}
					}
					break;
				}
			}
		}

		/// <summary>
		/// Checks to see if a ConnectorLineSegment's length can be modified.
		/// If it can be modified it returns a non zero value.
		/// If it can't be modified zero will be returned.
		/// The length will not actually be modified in this mode.
		/// If the segment is removed, the delta of the removed segment will be 
		/// returned and segmentRemoved will be true.
		/// Note that the function won't return the actual delta if the segment gets 
		/// wider than 10 pixels (minimum size of a segment).
		/// </summary>
		/// <param name="segmentIndex">Segment that needs to be modified</param>
		/// <param name="delta">Delta (+ or -) that is to be applied to the segment</param>
		/// <param name="segmentRemoved">True if the line segment ended up being removed (e.g. length 0)</param>
		public float TestModifyLength(int segmentIndex, float delta, out bool segmentRemoved, out float adjDelta)
		{
			return this.TestModifyLength(segmentIndex, delta, out segmentRemoved, out adjDelta, false);
		}

		/// <summary>
		/// Checks to see if a ConnectorLineSegment's length can be modified.
		/// If it can be modified it returns a non zero value.
		/// If it can't be modified zero will be returned.
		/// The length will not actually be modified in this mode.
		/// If the segment is removed, the delta of the removed segment will be 
		/// returned and segmentRemoved will be true.
		/// Note that the function won't return the actual delta if the segment gets 
		/// wider than 10 pixels (minimum size of a segment).
		/// </summary>
		/// <param name="segmentIndex">Segment that needs to be modified</param>
		/// <param name="delta">Delta (+ or -) that is to be applied to the segment</param>
		/// <param name="segmentRemoved">True if the line segment ended up being removed (e.g. length 0)</param>
		public float TestModifyLength(int segmentIndex, float delta, out bool segmentRemoved, out float adjDelta, bool preserveSegments)
		{
			return this.ModifyLength(segmentIndex, delta, out segmentRemoved, out adjDelta, preserveSegments, true);
		}

		/// <summary>
		/// Modifies the length of a line segment by the specified amount.
		/// If the line segment is removed, the delta of the removed segment will be 
		/// returned and segmentRemoved will be true.
		/// </summary>
		/// <param name="segmentIndex">Segment that needs to be modified</param>
		/// <param name="delta">Delta (+ or -) that is to be applied to the segment</param>
		/// <param name="segmentRemoved">True if the line segment ended up being removed (e.g. length 0)</param>
		public float ModifyLength(int segmentIndex, float delta, out bool segmentRemoved, out float adjDelta)
		{
			return this.ModifyLength(segmentIndex, delta, out segmentRemoved, out adjDelta, false, false);
		}

		/// <summary>
		/// Modifies the length of a line segment by the specified amount.
		/// If the line segment is removed, the delta of the removed segment will be 
		/// returned and segmentRemoved will be true.
		/// </summary>
		/// <param name="segmentIndex">Segment that needs to be modified</param>
		/// <param name="delta">Delta (+ or -) that is to be applied to the segment</param>
		/// <param name="segmentRemoved">True if the line segment ended up being removed (e.g. length 0)</param>
		public float ModifyLength(int segmentIndex, float delta, out bool segmentRemoved, out float adjDelta, bool preserveSegments)
		{
			return this.ModifyLength(segmentIndex, delta, out segmentRemoved, out adjDelta, preserveSegments, false);
		}

		/// <summary>
		/// Modifies the length of a line segment by the specified amount.
		/// If the line segment is removed, the delta of the removed segment will be 
		/// returned and segmentRemoved will be true.
		/// </summary>
		/// <param name="segmentIndex">Segment that needs to be modified</param>
		/// <param name="delta">Delta (+ or -) that is to be applied to the segment</param>
		/// <param name="segmentRemoved">True if the line segment ended up being removed (e.g. length 0)</param>
		public float ModifyLength(int segmentIndex, float delta, out bool segmentRemoved, 
			out float adjDelta, bool preserveSegments, bool testMode)
		{
			TextRectangle = System.Drawing.Rectangle.Empty;
			OffsetBounds = System.Drawing.Rectangle.Empty;

			segmentRemoved = false;
			ConnectorLineSegmentList adjustedSegments = this.Segments;
			if (testMode)
			{
				// Test mode works on a cloned list, so the real segments are not reordered. The
				// cache resets above still happen in this mode.
				adjustedSegments = (ConnectorLineSegmentList)adjustedSegments.Clone();
			}
			adjDelta = 0f;
			ConnectorLineSegment segment = adjustedSegments[segmentIndex];

			// common case
			if (segment.Length + delta > 5f
				|| (segmentIndex == 0 && StartConnector != null)
				|| (segmentIndex == adjustedSegments.Count - 1 && StopConnector != null))
			{
				// The return value is the change actually applied after clamping. Example: length
				// 12 with delta -8 clamps to 10 and returns -2.
				float oldLength = segment.Length;
				segment.Length = Math.Max(MinLength, segment.Length + delta);
				delta = segment.Length - oldLength;
				return delta;
			}
			// end common case
			else if (segment.Length + delta > -5f) // MinSize is going below 0 so we can't do anything
			{
				// In preserve mode, or when only one segment is left, the length is reported as
				// not changeable instead of being removed.
				if (preserveSegments
					|| this.Segments.Count == 1)
				{
					return 0f;
				}
				// Need to join or remove segments?
				if (segmentIndex == 0 && adjustedSegments.Count > 1)
				{
					// start segment gets removed
					adjustedSegments[segmentIndex + 1].SegmentStartPoint = SegmentEndPoints.End;
				}
				else if (segmentIndex == adjustedSegments.Count - 1 && segmentIndex > 0)
				{
					// stop segment gets removed
					adjustedSegments[segmentIndex - 1].SegmentEndPoint = SegmentEndPoints.End;
				}
				else
				{
					ConnectorLineSegment firstSegment = adjustedSegments[segmentIndex-1];
					ConnectorLineSegment secondSegment = adjustedSegments[segmentIndex+1];
				
					// When the neighbours run the same way, removing the middle segment makes them
					// collinear, so they merge into one.
					if (firstSegment.Direction == secondSegment.Direction)
					{
						// Two segments can be joined now
						firstSegment.Length += secondSegment.Length;
						firstSegment.SegmentEndPoint = secondSegment.SegmentEndPoint;
						adjustedSegments.Remove(secondSegment);
					}
					else if (segmentIndex == 1 && StartConnector != null && firstSegment.Length < secondSegment.Length
						|| segmentIndex == adjustedSegments.Count - 2 && StopConnector != null && secondSegment.Length < firstSegment.Length)
					{
						// we can't remove segments and turn around towards the start or stop connector
						return 0f;
					}
					else if (firstSegment.Length > secondSegment.Length)
					{
						// Some size will have to be taken out of the second segment
						float segmentLength = firstSegment.Length - secondSegment.Length;
						firstSegment.Length = Math.Max(MinLength, segmentLength);
						// if the length is crunching towards 0, start adjusting another segment too
						// so the distances between the connectors stays the same
						if (segmentLength < MinLength)
						{
							// When the shortened neighbour falls under MinLength, the shortfall
							// comes back as adjDelta on the other axis so connector distances are
							// kept. Example: 12 - 8 = 4 gives a shortfall of 6.
							adjDelta = (MinLength - segmentLength) * -1 * firstSegment.DirectionModifier;
						}

						if (adjustedSegments.Count > segmentIndex + 2)
						{
							// remove the second of the pair
							ConnectorLineSegment beyondSecond = adjustedSegments[segmentIndex+2];
							firstSegment.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(firstSegment.Direction,
								beyondSecond.Direction);
							beyondSecond.SegmentStartPoint = firstSegment.SegmentEndPoint;
						}
						else
						{
							// the next segment after the second is the very last one ending at an endpoint
							firstSegment.SegmentEndPoint = secondSegment.SegmentEndPoint;
						}
						adjustedSegments.Remove(secondSegment);
					}
					else
					{
						// Some size will have to be taken out of the first segment
						float segmentLength = secondSegment.Length - firstSegment.Length;
						secondSegment.Length = Math.Max(MinLength, segmentLength);
						// if the length is crunching towards 0, start adjusting another segment too
						// so the distances between the connectors stays the same
						if (segmentLength < MinLength)
						{
							adjDelta = (MinLength - segmentLength) * (secondSegment.Direction == ProcessMapItemConnectorTypes.Left
								|| firstSegment.Direction == ProcessMapItemConnectorTypes.Up ? 1 : -1);
						}

						// this means we're dealing with the first two segments 
						// if the third is null, set the start point of this one to End.
						if (segmentIndex > 1)
						{
							// remove the first of the pair
							ConnectorLineSegment beforeFirst = adjustedSegments[segmentIndex - 2];
							beforeFirst.SegmentEndPoint = ConnectorLineSegment.CalculateTurn(beforeFirst.Direction,
								secondSegment.Direction);
							secondSegment.SegmentStartPoint = beforeFirst.SegmentEndPoint;
						}
						else
						{
							// the next segment after the first is the very first one 
							secondSegment.SegmentStartPoint = firstSegment.SegmentStartPoint;
						}

						adjustedSegments.Remove(firstSegment);
					}
				}

				// in this case we need to remove the segment anyways
				float segmentSize = segment.Length;
				// The segment is removed after its neighbours are fixed up; the caller gets its
				// negated length.
				adjustedSegments.Remove(segment);
				segmentRemoved = true;
				return 0f - segmentSize;
			}
			else if ((this.StartConnector == null || segmentIndex > 0)
				&& (this.StopConnector == null || segmentIndex < adjustedSegments.Count - 1))
			{
				// There's no more room anymore so the line needs to wrap around to accomodate
				// for the moved segment
				float originalLength = segment.Length;
				segment.Length = Math.Max(MinLength, Math.Abs(segment.Length + delta));
				segment.Direction = ProcessMapItemConnector.OppositeDirection(segment.Direction);
				// Example: original length 20 with delta -40 gives a new length of 20 pointing the
				// other way, so the return value is -40.
				delta = -0f - segment.Length - originalLength;

				// Now that the segment is back to MinLength it needs to be adjusted so 
				// that it doesn't connect at the same stupid spot anymore
				if (segmentIndex > 0)
				{
					ConnectorLineSegment prior = adjustedSegments[segmentIndex - 1];
					// After reversal both turns flip, so the shared end points of the neighbours
					// stay consistent with it.
					prior.SegmentEndPoint = ConnectorLineSegment.FlipTurn(prior.SegmentEndPoint);
					segment.SegmentStartPoint = prior.SegmentEndPoint;
				}
				if (segmentIndex < adjustedSegments.Count - 1)
				{
					ConnectorLineSegment next = adjustedSegments[segmentIndex + 1];
					segment.SegmentEndPoint = ConnectorLineSegment.FlipTurn(segment.SegmentEndPoint);
					next.SegmentStartPoint = segment.SegmentEndPoint;
				}

				return delta;
			}
			return 0f;
		}

		/// <summary>
		/// Updates the position of the text in middle of the connector line 
		/// segments when more segments are added or the length of the segments is 
		/// changed.
		/// </summary>
		public void UpdateTextPosition()
		{
			float totalLength = 0;
			for (int i = 0; i < Segments.Count; i++)
			{
				totalLength += Segments[i].Length;
			}

			// Half the summed segment length, counted down segment by segment; the first segment
			// that drives it below zero holds the midpoint. Example: lengths 10, 30, 20 give 30,
			// then 20, then -10, so the midpoint lies in the second segment.
			float deltaLength = totalLength / 2; // will work down to 0

			// Now find the segment where this half-way point is on
			PointF currentPoint = new Point(0, 0);
			ConnectorLineSegment centerSegment = null;
			for (int i = 0; i < Segments.Count; i++)
			{
				deltaLength -= Segments[i].Length;
				currentPoint = Segments[i].GetEndPoint(currentPoint);
				if (deltaLength < 0)
				{
					centerSegment = Segments[i];
					break;
				}
			}

			if (centerSegment == null)
			{
				return;
			}

			// Text is slightly off because of the thickness of the line.
			// Fix that up first
			PointF fix = ConnectorLineSegment.GetOffset(centerSegment.Direction, deltaLength); // deltaLenth will always be negative if centerSegment isn't null
			currentPoint.X += fix.X;
			currentPoint.Y += fix.Y;

			// The label sits 5 units below a horizontal segment, centred on the midpoint, or 5
			// units right of a vertical one, centred vertically.
			if (centerSegment.IsHorizontal)
			{
				currentPoint.X -= this.TextSize.Width / 2;
				currentPoint.Y += 5;
			}
			else
			{
				currentPoint.X += 5;
				currentPoint.Y -= this.TextSize.Height / 2;
			}

			TextRectangle = new RectangleF(currentPoint, TextSize);
		}

		/// <summary>
		/// Renders the connector line segment on the designated graphics object.
		/// It does not render the endpoints and turn points, because that requires 
		/// transformatio to be applied (on offsets and such).
		/// </summary>
		/// <param name="g">Graphics object to render on</param>
		public void Render(Graphics g)
		{
			if (TextRectangle != Rectangle.Empty)
			{
				g.DrawString(Text, TextInfo.Font, Brushes.Black, TextRectangle, TextInfo.StringFormat);
			}
		}

		/// <summary>
		/// Renders the connector line segment on the designated graphics object.
		/// It does not render the endpoints and turn points, because that requires 
		/// transformatio to be applied (on offsets and such).
		/// </summary>
		/// <param name="g">Graphics object to render on</param>
		public void Render(Graphics g, Point offset)
		{
			Matrix matrix = g.Transform;
			Matrix addmatrix = matrix.Clone();
			// The offset is applied on a clone of the transform and the original is restored
			// afterwards, so the caller's transform is left unchanged.
			addmatrix.Translate( offset.X, offset.Y );
			g.Transform = addmatrix;

			Render(g);

			g.Transform = matrix;
		}

		/// <summary>
		/// This returns the rectangle that the line is contained in when 
		/// moved to "offset" position, relative to the Point(0,0) starting point.
		/// </summary>
		public RectangleF GetOffsetBounds()
		{
			PointF endPoint = new Point(0, 0);
			float minX = 0;
			float minY = 0;
			float maxX = 0;
			float maxY = 0;
			ProcessMapItemConnectorTypes dir = this.StartDirection;
			for (int i = 0; i < Segments.Count; i++)
			{
				ConnectorLineSegment segment = Segments[i];
				// This overwrites each segment's Direction, re-deriving it from StartDirection and
				// the turns, so directions are normalised as a side effect.
				segment.Direction = dir;
				dir = ProcessMapItemConnector.CalculateNewDirection(dir, segment.SegmentEndPoint);
				endPoint = segment.GetEndPoint(endPoint);
				if (endPoint.X < minX)
				{
					minX = endPoint.X;
				}
				if (endPoint.Y < minY)
				{
					minY = endPoint.Y;
				}
				if (endPoint.X > maxX)
				{
					maxX = endPoint.X;
				}
				if (endPoint.Y > maxY)
				{
					maxY = endPoint.Y;
				}
			}
			if (TextRectangle != Rectangle.Empty)
			{
				if (TextRectangle.X < minX)
				{
					minX = TextRectangle.X;
				}
				if (TextRectangle.Y < minY)
				{
					minY = TextRectangle.Y;
				}
				if (TextRectangle.Bottom > maxY)
				{
					maxY = TextRectangle.Bottom;
				}
				if (TextRectangle.Right > maxX)
				{
					maxX = TextRectangle.Right;
				}
			}
			// Bounds are relative to a start point of (0,0) and include the label. The +1 keeps a
			// straight line from having zero width or height.
			return new RectangleF(minX, minY, maxX - minX + 1, maxY - minY + 1);
		}

		#endregion

	}
}
