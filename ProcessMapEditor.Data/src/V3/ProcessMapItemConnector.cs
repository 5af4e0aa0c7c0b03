using System.Drawing;
using System.Xml.Serialization;


namespace ProcessMapEditor.Data.V3
{
    public class ProcessMapItemConnector : ProcessMapObject
    {
        /// <summary>
        /// -1 marks a connector that has not been given an id yet; NextAvailableId never hands out
        /// a value below 1.
        /// </summary>
        private int _id = -1;
        private PointF _location;
        /// <summary>
        /// Empty means the bounds still have to be computed; the Bounds getter fills them lazily
        /// from Location and Size.
        /// </summary>
        private Rectangle _bounds = Rectangle.Empty;
        /// <summary>
        /// Matches the DefaultValue(11) attribute on Width and Height, so a default-sized connector
        /// writes no width or height attributes.
        /// </summary>
        private SizeF _size = new SizeF(11.0f, 11.0f);
        private ProcessMapItemConnectorTypes _connectorType = ProcessMapItemConnectorTypes.Up;



        #region Properties

        /// <summary>
        /// The ProcessMapItemConnector ID.
        /// </summary>
        [XmlAttribute("connectorId")]
        [System.ComponentModel.Category("Identification")]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }//eof property



        /// <summary>
        /// The x-coordinate of the center of this control.
        /// </summary>
        [System.ComponentModel.Category("Layout")]
        [XmlAttribute("x")]
        public float X
        {
            get
            {
                return _location.X;
            }
            set
            {
                // Changing X or Y resets _bounds the same way setting Location does.
                _location.X = value;
                _bounds = Rectangle.Empty;
            }
        }//eof property



        /// <summary>
        /// The y-coordinate of the center of this control.
        /// </summary>
        [XmlAttribute("y")]
        [System.ComponentModel.Category("Layout")]
        public float Y
        {
            get
            {
                return _location.Y;
            }
            set
            {
                _location.Y = value;
                _bounds = Rectangle.Empty;
            }
        }//eof property



        /// <summary>
        /// Location of the center of this control. Computed from X and Y.
        /// </summary>
        [XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public PointF Location
        {
            get
            {
                return _location;
            }
            set
            {
                _location = value;
                // Resets the cached bounds so the next read of Bounds recomputes them around the
                // new centre.
                _bounds = Rectangle.Empty;
            }
        }//eof property



        /// <summary>
        /// <see cref="Bounds"/> will default to be a square enclosing the circle
        /// with the same width and height, with (Left, Top) being the Location plus (-Width/2, -Height/2).
        /// </summary>
        [XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public Rectangle Bounds
        {
            get
            {
                // Comparing with RectangleF.Empty works through the implicit
                // Rectangle-to-RectangleF conversion. A real zero-size rectangle at the origin
                // also counts as empty and is recomputed on every read.
                if (_bounds == System.Drawing.RectangleF.Empty)
                {
                    PointF topLeft = this.Location;
                    topLeft = new PointF(this.Location.X - (this.Size.Width / 2), this.Location.Y - (this.Size.Height / 2));
                    // The casts truncate toward zero. For example, centre (20, 30) with size 11
                    // gives a top-left of (14.5, 24.5), so the bounds are (14, 24, 11, 11).
                    _bounds = new Rectangle((int)topLeft.X, (int)topLeft.Y, (int)this.Size.Width, (int)this.Size.Height);
                }

                return _bounds;
            }
            set
            {
                // A value set here is kept until the location or size is changed. Setting
                // Rectangle.Empty brings back the computed default.
                _bounds = value;
            }
        }//eof property



        /// <summary>
        /// Indicates whether the connector is being hoovered.
        /// </summary>
        [XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public bool IsHoovering { get; set; }



        /// <summary>
        /// The width of the ProcessMapItemConnector.
        /// </summary>
        [System.ComponentModel.DefaultValue(11)]
        [System.ComponentModel.Category("Layout")]
        [XmlAttribute("width")]
        public float Width
        {
            get
            {
                return _size.Width;
            }
            set
            {
                // Like X and Y, the Width and Height setters reset the cached bounds, as
                // assigning Size does.
                _size.Width = value;
                _bounds = Rectangle.Empty;
            }
        }//eof width



        /// <summary>
        /// The height of the ProcessMapItemConnector.
        /// </summary>
        [System.ComponentModel.DefaultValue(11)]
        [System.ComponentModel.Category("Layout")]
        [XmlAttribute("height")]
        public float Height
        {
            get
            {
                return _size.Height;
            }
            set
            {
                _size.Height = value;
                _bounds = Rectangle.Empty;
            }
        }//eof height



        /// <summary>
        /// The Size of the ProcessMapItemConnector. Computed from Width and Height.
        /// </summary>
        [XmlIgnore()]
        [System.ComponentModel.Browsable(false)]
        public SizeF Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
                _bounds = Rectangle.Empty;
            }
        }//eof Size



        /// <summary>
        /// The type of the ProcessMapItemConnector.
        /// </summary>
        [XmlAttribute("connectorType")]
        [System.ComponentModel.Category("Behavior")]
        public ProcessMapItemConnectorTypes ConnectorType
        {
            get
            {
                return _connectorType;
            }
            set
            {
                _connectorType = value;
            }
        }//eof property

        #endregion



        #region Public methods

        /// <summary>
        /// Returns the identifier for this ProcessMapItemConnector.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return this.Id.ToString();
        }//eof method



        /// <summary>
        /// Returns the opposite direction of supplied <see paramref="startDirection"/>.
        /// </summary>
        /// <param name="startDirection"></param>
        /// <returns></returns>
        public static ProcessMapItemConnectorTypes OppositeDirection(ProcessMapItemConnectorTypes startDirection)
        {
            switch (startDirection)
            {
                case ProcessMapItemConnectorTypes.Up: return ProcessMapItemConnectorTypes.Down;
                case ProcessMapItemConnectorTypes.Down: return ProcessMapItemConnectorTypes.Up;
                case ProcessMapItemConnectorTypes.Left: return ProcessMapItemConnectorTypes.Right;
                case ProcessMapItemConnectorTypes.Right: return ProcessMapItemConnectorTypes.Left;

                // Any value other than the four directions, including an undefined enum value,
                // maps to itself.
                default: return startDirection;
            }
        }//eof method

        #endregion
    }//eof class
}//eof namespace
