/*
 * Base class for SVG elements that are read from XML attributes and drawn with GDI+. Subclasses
 * supply the geometry through the abstract Render and GetGraphicsPath members. This class turns
 * the inline style string into a key/value table, and builds the fill brush, stroke pen and anchor
 * from that table on first read. Visibility combines the visibility style with the comma-separated
 * user-state lists, which are checked against the render helper's user states. The position of a
 * nested element comes from walking the parent chain and combining each group's offset.
 */
namespace Se.AlteTec.Drawing.Svg.Elements
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using Se.AlteTec.Drawing;

	/// <summary>
	/// Summary description for SvgElement.
	/// </summary>
	public abstract class SvgElement 
	{
		#region Geometry

		public abstract void Render( Graphics g, SvgRenderHelper helper );
		public abstract ArrayList Render( SvgRenderHelper helper );
		public abstract GraphicsPath GetGraphicsPath( SvgRenderHelper helper );
		/// <summary>
		/// Asks for the geometry with no render helper; SvgPath then returns its unscaled,
		/// unrotated path.
		/// </summary>
		public GraphicsPath GetGraphicsPath()
		{
			return GetGraphicsPath( null );
		}

		#endregion Geometry

		#region Style

		/// <summary>
		/// Starts as an empty table. The Style setter can set it to null, and Styles then creates a
		/// new empty table on its next read.
		/// </summary>
		private HashtableString _styles = new HashtableString();

		[XmlAttribute("style")]
		public string Style 
		{ 
			// A null table gives a null attribute value, which XmlSerializer leaves out when
			// writing.
			get { return _styles == null ? null : _styles.ToString( ":", ";" ); }
			set
			{ 
				if( value != null )
				{
					// Whitespace around every ':' and ';' is removed before parsing, so "fill :
					// red ; stroke: blue" becomes "fill:red;stroke:blue".
					string input = Regex.Replace( value, @"\s*([;:])\s*", "$1", RegexOptions.Singleline );
					_styles = HashtableString.Parse( input, ":", ";" );
				} 
				else
				{
					_styles = null;
				}
			}
		}

		[XmlAttribute( Namespace = SvgDocument.mkNs, AttributeName = "useDefaultBackground" )]
		public bool UseDefaultBackground
		{
			get { return _useDefaultBackground; }
			set { _useDefaultBackground = value; }
		}

		[XmlAttribute( Namespace = SvgDocument.mkNs, AttributeName = "visibleInUserState" )]
		public string VisibleInUserState
		{
			get { return _visibleInUserState; }
			set
			{
				// The table is rebuilt only when the text changes. Null clears the table, and
				// IsVisible treats a cleared table as no restriction.
				if( _visibleInUserState != value )
				{
					_visibleInUserState = value;

					if( _visibleInUserState == null )
					{
						_visibleInUserStateTable = null;
					}
					else
					{
						_visibleInUserStateTable = HashtableString.Parse( _visibleInUserState, null, "," );
					}
				}
			}
		}

		[XmlAttribute( Namespace = SvgDocument.mkNs, AttributeName = "hiddenInUserState" )]
		public string HiddenInUserState
		{
			get { return _hiddenInUserState; }
			set
			{
				if( _hiddenInUserState != value )
				{
					_hiddenInUserState = value;

					if( _hiddenInUserState == null )
					{
						_hiddenInUserStateTable = null;
					}
					else
					{
						// The raw text is kept for serialization, and the parsed table is what
						// IsVisible checks against the helper's user states.
						_hiddenInUserStateTable = HashtableString.Parse( _hiddenInUserState, null, "," );
					}
				}
			}
		}

		[XmlIgnore()]
		public HashtableString Styles
		{
			get
			{
				if( _styles == null )
				{
					_styles = new HashtableString();
				}

				return _styles;
			}
			set { _styles = value; }
		}

		[XmlIgnore()]
		protected Brush FillBrush
		{
			get
			{
				// Built from the fill entry once and then reused, so a later change to Style or
				// Styles does not rebuild it.
				if( _fillBrush == null )
				{
					string fill = Styles["fill"];
					_fillBrush = ImageUtil.ParseBrush( ref fill );
				}

				return _fillBrush;
			}
		}

		[XmlIgnore()]
		protected Pen StrokePen
		{
			get
			{
				// Cached in the same way as FillBrush, from the stroke entry.
				if( _strokePen == null )
				{
					string stroke = Styles["stroke"];
					_strokePen = ImageUtil.ParsePen( ref stroke );
				}

				return _strokePen;
			}
		}

		protected AnchorStyles Anchor
		{
			get
			{
				// None marks "not parsed yet". A style whose words are all unrecognised parses to
				// None, so it is parsed again on every read.
				if( _anchor == AnchorStyles.None )
				{
					_anchor = ParseAnchor( Styles["anchor"] );
				}

				return _anchor;
			}
		}

		public static AnchorStyles ParseAnchor( string anchor )
		{
			// A missing or empty value anchors the element to all four sides.
			if( anchor == null || anchor.Length == 0 )
			{
				return ( AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right );
			}

			AnchorStyles anchorStyle = AnchorStyles.None;
			
			// Words are split on single spaces and compared case-insensitively. Unknown words, and
			// the empty strings left by repeated spaces, add nothing: "Top  left" gives Top |
			// Left.
			foreach( string anchorValue in anchor.Split( ' ' ) )
			{
				switch( anchorValue.ToLower() )
				{
					case "top": anchorStyle |= AnchorStyles.Top; break;
					case "bottom": anchorStyle |= AnchorStyles.Bottom; break;
					case "left": anchorStyle |= AnchorStyles.Left; break;
					case "right": anchorStyle |= AnchorStyles.Right; break;
				}
			}

			return anchorStyle;
		}

		public string Visibility
		{
			get
			{ 
				// The value is reduced to one of three words; any text other than hidden or
				// collapse, in any case, counts as visible.
				switch( Styles["visibility", "visible"].ToLower() )
				{
					case "hidden": return "hidden";
					case "collapse": return "collapse";
					default: return "visible";
				}
			}
		}

		public bool IsVisible( SvgRenderHelper helper )
		{
			// Hidden and collapsed elements are never visible. Otherwise, an element with a
			// visible-state table shows only when that table reports any of the helper's
			// user-state keys, and a matching hidden-state table turns it off again. helper is
			// dereferenced only when one of the tables is set.
			if( this.Visibility == "visible" )
			{
				bool visable = false;

				if( _visibleInUserStateTable == null || _visibleInUserStateTable.ContainsAnyKey( helper.UserStates.Keys ) )
				{
					visable = true;
				}

				if( _hiddenInUserStateTable != null && _hiddenInUserStateTable.ContainsAnyKey( helper.UserStates.Keys ) )
				{
					visable = false;
				}

				return visable;
			}

			return false;
		}

		#endregion Style

		#region Properties

		/// <summary>
		/// The id of the element
		/// </summary>
		[XmlAttribute("id")]
		public string Id;

		/// <summary>
		/// The type of the element
		/// </summary>
		[XmlAttribute("type")]
		public string Type;

		[XmlAttribute("angle")]
		public string Angle;

		/// <summary>
		/// None doubles as the not-yet-parsed marker that the Anchor getter tests.
		/// </summary>
		protected AnchorStyles _anchor = AnchorStyles.None;
		private Brush _fillBrush = null;
		private Pen _strokePen = null;
		private bool _useDefaultBackground = false;
		private string _visibleInUserState = null;
		private HashtableString _visibleInUserStateTable = null;
		private string _hiddenInUserState = null;
		private HashtableString _hiddenInUserStateTable = null;
		protected internal SvgDocument Document = null;

		#region ParentElement

		/// <summary>
		/// Assigned from outside this class; ParentElement exposes it read-only, and
		/// CalculateOrigoOffset walks it upwards.
		/// </summary>
		[CLSCompliant( false )]
		protected internal SvgElement _parentElement = null;

		/// <summary>
		/// The parent element
		/// </summary>
		[XmlIgnore()]
		public SvgElement ParentElement
		{
			get { return _parentElement; }
		}

		#endregion ParentElement

		#region BackgroundTransparent

		private bool _backgroundTransparent = false;

		[XmlAttribute(Namespace = SvgDocument.mkNs, AttributeName = "backgroundTransparent")]
		public bool BackgroundTransparent
		{
			get { return _backgroundTransparent; }
			set { _backgroundTransparent = value; }
		}

		#endregion

		#endregion Properties

		protected SvgElement()
		{
		}

		public PointF CalculateOrigoOffset( SvgRenderHelper helper )
		{
			// The offset builds up from (0,0). A group parent adds its own CalculateOffset, and
			// then the parent's recursive call adds everything above it. An element with no parent
			// gives (0,0).
			PointF offset = new PointF( 0, 0 );

			if( ParentElement != null )
			{
				if( ParentElement is SvgGroup )
				{
					SvgGroup group = ParentElement as SvgGroup;
					offset = ImageUtil.Offset( offset, group.CalculateOffset( helper ) );
				}

				offset = ImageUtil.Offset( offset, ParentElement.CalculateOrigoOffset( helper ) );
			}

			return offset;
		}
	}
}
