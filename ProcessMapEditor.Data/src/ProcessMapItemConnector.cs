/*
 * Models a small connection handle attached to a ConnectableMapItem. Its position is stored
 * relative to the parent item, while ProcessMapLocation and IsPointInsideConnector work in map
 * coordinates by adding the parent's location. The constructor registers the connector in the
 * parent's connector list under the next id that list offers. Bounds is cached and recomputed
 * after Location or Size is assigned. The static direction helpers rotate or reverse a
 * ProcessMapItemConnectorTypes value for a segment turn.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using ProcessMapEditor.Data.MapItems;

namespace ProcessMapEditor.Data
{
    public class ProcessMapItemConnector : ProcessMapObject
    {

        #region Private attributes

        /// <summary>
        /// The default width and height. It is also the DefaultValue for the width and height
        /// attributes, so XmlSerializer leaves those attributes out when they equal 11.
        /// </summary>
        private const int itemSize = 11;

        private PointF _location;

        private int _id = -1;
        /// <summary>
        /// Rectangle.Empty marks the cached bounds as not yet computed. The Location and Size
        /// setters reset it so the next read recomputes them.
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;
        private SizeF _size = new SizeF(itemSize, itemSize);
        private ProcessMapItemConnectorTypes _connectorType = ProcessMapItemConnectorTypes.Up;
        private ConnectableMapItem _parent;

        private bool _isHoovering;

        #endregion

        #region Public attributes

        [XmlAttribute("connectorId"), Category("Identification")]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [XmlAttribute("x"), Category("Layout")]
        public float X
        {
            get { return _location.X; }
            set { _location.X = value; }
        }

        [XmlAttribute("y"), Category("Layout")]
        public float Y
        {
            get { return _location.Y; }
            set { _location.Y = value; }
        }

        [XmlIgnore, Browsable(false)]
        public PointF Location
        {
            get { return _location; }
            set
            {
                _location = value;
                _bounds = Rectangle.Empty;
            }
        }

        [XmlIgnore, Browsable(false)]
        public PointF ProcessMapLocation
        {
            get 
            {
                PointF location;
                // The connector's own location is truncated to whole numbers through Point before
                // the parent's location is added. Example: a connector at (5.7, 3.2) on a parent
                // at (100, 50) yields (105, 53). Parent must be set before this is read.
                location = new Point((int)(this.Location.X),(int)(this.Location.Y));
                location.X += this.Parent.Location.X;
                location.Y += this.Parent.Location.Y;
                return location;
            }
        }

        [XmlIgnore, Browsable(false)]
        public Rectangle Bounds
        {
            get
            {
                // Empty means the cache holds nothing yet. It is replaced by a rectangle centred
                // on Location. Example: Location (20, 30) with size 11 by 11 gives a corner at
                // (14.5, 24.5), truncated to Rectangle(14, 24, 11, 11).
                if ((RectangleF)_bounds == RectangleF.Empty)
                {
                    PointF point;
                    point = new PointF((Location.X - this.Size.Width / 2.0f), (Location.Y - Size.Height / 2.0f));
                    
                    _bounds = new Rectangle((int)(point.X), (int)(point.Y), (int)Size.Width, (int)Size.Height);

                }
                return _bounds;
            }
            set { _bounds = value; }
        }

        [XmlIgnore, Browsable(false)]
        public bool IsHoovering {
            get { return _isHoovering; }
            set { _isHoovering = value; }
        }

        [XmlAttribute("width"), DefaultValue(itemSize), Category("Layout")]
        public float Width
        {
            get { return _size.Width; }
            set { _size.Width = value; }
        }

        [XmlAttribute("height"), DefaultValue(itemSize), Category("Layout")]
        public float Height
        {
            get { return _size.Height; }
            set { _size.Height = value; }
        }

        [XmlIgnore, Browsable(false)]
        public SizeF Size
        {
            get { return _size; }
            set
            {
                _size = value;
                _bounds = Rectangle.Empty;
            }
        }

        [XmlAttribute("connectorType"), Category("Behavior")]
        public ProcessMapItemConnectorTypes ConnectorType
        {
            get { return _connectorType; }
            set { _connectorType = value; }

        }

        [XmlIgnore, Browsable(false)]
        public ConnectableMapItem Parent
        {
            get { return _parent; }
            // Assigning a parent also copies the parent's current ProcessMap onto this connector,
            // so both refer to the same map at that moment.
            set { _parent = value; ProcessMap = _parent.ProcessMap; }
        }

        #endregion

        /// <summary>
        /// The false argument makes using this constructor a build warning rather than an error, so
        /// XmlSerializer can still create instances through it.
        /// </summary>
        [Obsolete("This constructor is only used by serialization", false)]
        public ProcessMapItemConnector() { }

        public ProcessMapItemConnector(ConnectableMapItem parent, ProcessMapItemConnectorTypes connectorType, PointF location, SizeF size)
            : base(parent.ProcessMap)
        {
            this._parent = parent;
            // The id is read from NextAvailableId before this connector joins the list. The
            // constructor ends by adding itself, so callers receive a connector that is already
            // registered with its parent.
            this._id = this.Parent.Connectors.NextAvailableId;
            this._connectorType = connectorType;
            this._location = location;
            this._size = size;
            this.Parent.Connectors.Add(this);
        }

        /// <summary>
        /// Tests a map-coordinate point against a box of the connector's size centred on
        /// ProcessMapLocation, with the edges counted as inside. Example: for centre (105, 53) and
        /// size 11 the half-size is 5.5, so (110, 58) is inside and (111, 53) is outside.
        /// </summary>
        public bool IsPointInsideConnector(Point point)
        {
            PointF processMapLocation = this.ProcessMapLocation;

            if (Math.Abs((point.X - processMapLocation.X)) <= this.Size.Width / 2.0f)
            {
                if (Math.Abs((point.Y - processMapLocation.Y)) <= this.Size.Height / 2.0f)
                {
                    return true;
                }
            }
            return false;
        }

        public override string ToString()
        {
            // Shows the bare id; for example, id 3 gives "3".
            return "" + Id;
        }

        /// <summary>
        /// TurnLeft rotates counter-clockwise: Up to Left, Left to Down, Down to Right, Right to
        /// Up. TurnRight rotates clockwise. Any other end point, or a direction outside these four,
        /// returns the start direction unchanged.
        /// </summary>
        public static ProcessMapItemConnectorTypes CalculateNewDirection(ProcessMapItemConnectorTypes startDirection, SegmentEndPoints endPoint)
        {
            switch (endPoint)
            {
                case SegmentEndPoints.TurnLeft:
                    switch (startDirection)
                    {
                        case ProcessMapItemConnectorTypes.Up:
                            return ProcessMapItemConnectorTypes.Left;
                        case ProcessMapItemConnectorTypes.Left:
                            return ProcessMapItemConnectorTypes.Down;
                        case ProcessMapItemConnectorTypes.Down:
                            return ProcessMapItemConnectorTypes.Right;
                        case ProcessMapItemConnectorTypes.Right:
                            return ProcessMapItemConnectorTypes.Up;
                    }
                    break;
                case SegmentEndPoints.TurnRight:
                    switch (startDirection)
                    {
                        case ProcessMapItemConnectorTypes.Up:
                            return ProcessMapItemConnectorTypes.Right;
                        case ProcessMapItemConnectorTypes.Left:
                            return ProcessMapItemConnectorTypes.Up;
                        case ProcessMapItemConnectorTypes.Down:
                            return ProcessMapItemConnectorTypes.Left;
                        case ProcessMapItemConnectorTypes.Right:
                            return ProcessMapItemConnectorTypes.Down;
                    }
                    break;
            }
            return startDirection;
        }

        /// <summary>
        /// Works back from a segment's end direction: the direction is reversed first, then the
        /// turn is applied. Example: end Up with TurnLeft reverses to Down and turns to Right.
        /// </summary>
        public static ProcessMapItemConnectorTypes CalculatePrevoiusDirection(ProcessMapItemConnectorTypes endDirection, SegmentEndPoints startPoint)
        {
            return CalculateNewDirection(OppositeDirection(endDirection), startPoint);
        }

        /// <summary>
        /// Values other than the four handled directions come back unchanged.
        /// </summary>
        public static ProcessMapItemConnectorTypes OppositeDirection(ProcessMapItemConnectorTypes startDirection)
        {
            switch (startDirection)
            {
                case ProcessMapItemConnectorTypes.Up:
                    return ProcessMapItemConnectorTypes.Down;
                case ProcessMapItemConnectorTypes.Left:
                    return ProcessMapItemConnectorTypes.Right;
                case ProcessMapItemConnectorTypes.Down:
                    return ProcessMapItemConnectorTypes.Up;
                case ProcessMapItemConnectorTypes.Right:
                    return ProcessMapItemConnectorTypes.Left;
            }
            return startDirection;
        }

    }
}
