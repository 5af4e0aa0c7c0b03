/*
 * Wraps one item on a process-map FlowChart, either a symbol built from a ProcessMapItemTemplate
 * or a plain text box, and exposes its title, comment, fonts, rotation, default colours, z-order
 * and links. New-format symbols are rendered from the template's SVG into a MindFusion Box, and
 * their text and fonts live on text boxes in that Box's subordinate group, tagged
 * "templateId:elementId". Old-format symbols keep title and comment in fields and draw through a
 * lazily created SvgSymbolMapItem in Render, with Reshape fitting its logical size to the text.
 * Most lookups are computed on first use and cached, so the box and template must be set before
 * they are read. Constructors pick the format and build the box, and CopyToChart and
 * SetDataAfterPaste rebuild an item around another chart or box.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Se.AlteTec.Drawing.Svg.Elements;

using MindFusion.Diagramming.WinForms;
using Se.AlteTec.Drawing;
using ProcessMapEditor.Data.MapItems;
using ProcessMapEditor.Data.Templates;

namespace ProcessMapEditor.Data.V2
{
	public class ProcessItem
	{

		#region Inner class Types
		/// <summary>
		/// Kind of item. The constructors here assign only Symbol or Text; the public setter can
		/// store the other values, which the type checks then treat like Text.
		/// </summary>
		public enum ItemType
		{
			Unknown			= 0,
			Symbol			= 1,
			Text			= 2,
			Picture			= 3,
			ImageMap		= 4,
		};

		/// <summary>
		/// How a symbol is drawn. OldFormat goes through SymbolMapItem and Render; NewFormat uses
		/// the rendered Box and its text boxes.
		/// </summary>
		public enum SymbolType
		{
			Unknown			= 0,
			OldFormat		= 1,
			NewFormat		= 2,
		};
		#endregion


		#region Instance Variables

		// we are keeping the shapeTemplate array used when rendering svg
		// so we can to do searches in these, for instance to find the title
		// box when we need to resize the  stuff
		private ShapeTemplate[] _shapes;

		private Box _titleTextBox; // if we a storing an concreted instance of the Mind Fusion Node /Box of the title textbox this is it.
		private Box _commentTextBox;

		/// <summary>
		/// Symbol or Text. It decides whether the template's flags (resize, rotate, routing) apply
		/// or the permissive defaults of true.
		/// </summary>
		private ItemType _processItemType;

		/// <summary>
		/// Drawing format chosen by the constructor in use or by InitBoxFromTemplate. It is
		/// read-only from outside through Type.
		/// </summary>
		private ProcessItem.SymbolType _type;

        /// <summary>
        /// Template the symbol was built from. Name, the text infos, the SVG document and the
        /// resize and rotate flags all read through it, so it must be set for Symbol items.
        /// </summary>
        private ProcessMapItemTemplate _processMapTemplate;

		/// <summary>
		/// The ProcessMapItem used when rendering backwards (old format)
		/// </summary>
		private SvgSymbolMapItem _processMapItem;

	    /// <summary>
	    /// Chart that owns the box. Old-format text setters invalidate it after reshaping.
	    /// </summary>
	    private FlowChart _flowchart;

        /// <summary>
        /// MindFusion node for this item. Its Tag is set back to this item by the box-wrapping
        /// constructors.
        /// </summary>
        private Box _box;

        /// <summary>
        /// Cache filled by TextElements from the box's subordinate group. Once non-null it is never
        /// rebuilt.
        /// </summary>
        private Box[] _textElements;

        /// <summary>
        /// TitleTextInfo caches this on first read, while CommentTextInfo overwrites
        /// _commentTextInfo on every read.
        /// </summary>
        private ProcessMapTextInfo _titleTextInfo = null;
        private ProcessMapTextInfo _commentTextInfo = null;


        /// <summary>
        /// Old-format title and comment. New-format items keep their text on the text boxes
        /// instead.
        /// </summary>
        private string _titleText;
        private string _commentText;
        private ProcessItemLinks _links = null;
        private float _rotateAngle = 0;

        private string _text = null;

        /// <summary>
        /// Color.Empty means "not yet read from the SVG"; the Default*Color getters fill these on
        /// first access.
        /// </summary>
        private Color _defaultElementFillColor = Color.Empty;
        private Color _defaultElementFrameColor = Color.Empty;
        private Color _defaultTextColor = Color.Empty;

		#endregion


		#region Properties

        private ShapeTemplate[] Shapes
        {
            get { return _shapes; }
            set { _shapes = value; }
        }

        /// <summary>
        /// Finds the title text box by matching each text element's Tag against
        /// "templateId:titleBoundsId", e.g. "P7:titleRect". If several match, the last one wins.
        /// The box is cached once found, while a miss leaves the field null, so the search runs
        /// again on the next read.
        /// </summary>
        [CLSCompliant(false)]
	    public Box TitleTextBox
	    {
            get
            {
                if (_titleTextBox == null && TextElements != null)
                {
                    foreach( Box b in TextElements )
                        if( (string)b.Tag == _processMapTemplate.Id + ":" + TitleTextInfo.TextSvgBoundsId )
                            _titleTextBox = b;
                }
                return _titleTextBox;
            }
	    }

        /// <summary>
        /// Same lookup as TitleTextBox, keyed on the comment text info's bounds id, and cached the
        /// same way.
        /// </summary>
        [CLSCompliant(false)]
        public Box CommentTextBox
        {
            get
            {
                if (_commentTextBox == null && TextElements != null)
                {
                    foreach (Box b in TextElements)
                        if ((string)b.Tag == _processMapTemplate.Id + ":" + CommentTextInfo.TextSvgBoundsId)
                            _commentTextBox = b;
                }
                return _commentTextBox;
            }
        }

        public ItemType ProcessItemType {
            get { return this._processItemType; }
			set { _processItemType = value; }
        }

        public ProcessItem.SymbolType Type
        {
            get { return this._type; }
        }

        public ProcessMapItemTemplate ProcessMapTemplate 
        { 
            get { return _processMapTemplate; }
            set { _processMapTemplate = value; }
        }

        /// <summary>
        /// Created on first read, around a new, empty ProcessMap. The template must be an
        /// SvgSymbolTemplate or the cast throws. Old-format fonts, title, comment and Render all go
        /// through this instance.
        /// </summary>
        public SvgSymbolMapItem SymbolMapItem
        {
            get
            {

                if (_processMapItem == null)
                {
                    ProcessMapEditor.Data.ProcessMap processMap = new ProcessMapEditor.Data.ProcessMap();
                    _processMapItem = new SvgSymbolMapItem(processMap,
                      (SvgSymbolTemplate)ProcessMapTemplate);
                }
                return _processMapItem;
            }
        }

        public string Name
        {
            get { return _processMapTemplate.Name; }
        }

		[CLSCompliant(false)]
		public FlowChart FlowChart 
		{
			get { return _flowchart; }
			set { _flowchart = value; }
		}

		[CLSCompliant(false)]
		public Box Box 
		{
			get { return _box; }
		}

        /// <summary>
        /// Builds the cache on first use. Every attached object is cast to Box, then each node is
        /// placed at its own index only when a shape in Shapes has an Id equal to its Tag, which
        /// also assigns that shape to the node. A node with no matching shape leaves a null entry.
        /// When there is no subordinate group or it is empty, nothing is cached and a new empty
        /// array is returned on each call, so the build is tried again later.
        /// </summary>
        [CLSCompliant(false)]
        public Box[] TextElements
        {
            get
            {
                if (_textElements == null)
                {
                    System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
                    if (_box.SubordinateGroup != null && _box.SubordinateGroup.AttachedObjects.Count > 0 )
                    {
                        for (int i = 0; i < _box.SubordinateGroup.AttachedObjects.Count; i++)
                        {
                            Box box = (Box)_box.SubordinateGroup.AttachedObjects[i];
                            arrayList.Add(box);
                        }


                        // assign shape to Mind Fusion node
                        _textElements = new Box[arrayList.Count];
                        for (int i = 0; i < arrayList.Count; i++)
                        {
                            Box node = (Box)arrayList[i];
                            for (int j = 0; j < Shapes.Length; j++)
                            {
                                if (Shapes[j].Id == (string)node.Tag)
                                {
                                    _textElements[i] = node;
                                    _textElements[i].Shape = Shapes[j];
                                }
                            }
                        }
                    }
                }
                if (_textElements == null)
                    return new Box[0];
                else
                    return _textElements;
            }
        }

        /// <summary>
        /// Cached after the first read, and only filled when the template's runtime type is exactly
        /// SvgSymbolTemplate; subclasses are not matched and leave it null.
        /// </summary>
        public ProcessMapTextInfo TitleTextInfo
        {
            get
            {
                if (_titleTextInfo == null && _processMapTemplate.GetType() == typeof(SvgSymbolTemplate))
                {
                    SvgSymbolTemplate template = (SvgSymbolTemplate)_processMapTemplate;
                    _titleTextInfo = template.TitleInfo;
                }
                return _titleTextInfo;
            }
        }

        /// <summary>
        /// Unlike TitleTextInfo, this is re-read from the template on every call. When the template
        /// is not exactly an SvgSymbolTemplate it returns whatever was stored last, initially null.
        /// </summary>
        public ProcessMapTextInfo CommentTextInfo
        {
            get
            {
                if ( _processMapTemplate.GetType() == typeof(SvgSymbolTemplate))
                {
                    SvgSymbolTemplate template = (SvgSymbolTemplate)_processMapTemplate;
                    _commentTextInfo = template.TextInfo;
                }
                return _commentTextInfo;
            }
        }

        /// <summary>
        /// New format reads and writes the title text box: reading gives "" and writing is ignored
        /// when there is no such box. Old format stores the text, pushes it to SymbolMapItem,
        /// reruns Reshape so the logical size grows to fit, and invalidates the chart so the change
        /// is drawn.
        /// </summary>
        public string TitleText
        {
            get 
            {
                if ( this.Type == SymbolType.NewFormat)
                {
                    if (TitleTextBox != null)
                    {
                        return    this.TitleTextBox.Text;
                    }
                    else
                    {
                        return "";
                    }

                }
                else
                {
                    return _titleText;
                }
            }
            set 
            {
                if (this.Type == SymbolType.NewFormat)
                {
                    //it's a new format 
                    if( TitleTextBox != null )
                        this.TitleTextBox.Text = value;
                }
                else
                {
                    _titleText = value;
                    if (SymbolMapItem != null)
                    {
                        SymbolMapItem.Title = _titleText;
                        Reshape();
                        _flowchart.Invalidate();
                    }
                }
            }
        }
 

        /// <summary>
        /// Chooses its branch by the SVG document's version rather than by Type. Version 2 uses the
        /// title text box, giving null or ignoring the set when that box is missing. Any other
        /// version uses the font on SymbolMapItem's title info.
        /// </summary>
        public Font TitleFont
        {
	        get 
            {
                if (this.ProcessMapTemplate.SvgIconImage.SvgDocument.Version == 2)
                {
                    if (TitleTextBox == null)
                        return null;
                    return TitleTextBox.Font;
                }
                else
                {
                    return this.SymbolMapItem.TitleInfo.Font;
                }
            }
	        set 
            {
                if (this.ProcessMapTemplate.SvgIconImage.SvgDocument.Version == 2)
                {
					if (TitleTextBox != null)
						TitleTextBox.Font = value;
                }
                else
                {
                    this.SymbolMapItem.TitleInfo.Font = value;
                }
            }
        }

 
	    /// <summary>
	    /// Mirrors TitleText for the comment: the comment box in the new format, or _commentText
	    /// plus Reshape and invalidation in the old one.
	    /// </summary>
	    public string CommentText
        {
            get
            {
                if (this.Type == SymbolType.NewFormat)
                {
                    if (CommentTextBox == null)
                        return "";
                    return this.CommentTextBox.Text;
                }
                else
                    return _commentText;
            }
            set 
            {
                if (this.Type == SymbolType.NewFormat)
                {
                    if (CommentTextBox != null)
                        this.CommentTextBox.Text = value;
                }
                else
                {
                    _commentText = value;
                    if (SymbolMapItem != null)
                    {
                        SymbolMapItem.Text = _commentText;
                        Reshape();
                        _flowchart.Invalidate();
                    }
                }
            }
        }


        /// <summary>
        /// Mirrors TitleFont: the comment box for SVG version 2, otherwise SymbolMapItem's text
        /// info.
        /// </summary>
        public Font CommentFont
        {
            get
            {
                if (this.ProcessMapTemplate.SvgIconImage.SvgDocument.Version == 2)
                {
                    if (CommentTextBox == null)
                        return null;
                    return CommentTextBox.Font;
                }
                else
                {
                    return this.SymbolMapItem.TextInfo.Font;
                }
            }
            set
            {
                if (this.ProcessMapTemplate.SvgIconImage.SvgDocument.Version == 2)
                {
					if (CommentTextBox != null)
						CommentTextBox.Font = value;
                }
                else
                {
                    SymbolMapItem.TextInfo.Font = value;
                }
            }
        }        
	    
        /// <summary>
        /// Shared by reference. CopyToChart clones it only when it has entries, and VisualizeLinks
        /// shows a shadow only when it is non-empty.
        /// </summary>
        public ProcessItemLinks Links
        {
            get { return _links; }
            set { _links = value; }
        }

		/// <summary>
		/// Text items just move their box. For new-format symbols the text boxes are pushed to the
		/// bottom first and the symbol box last, so the symbol box ends up lowest and its text
		/// stays above it.
		/// </summary>
		public void SendToBack()
		{
			if( _processItemType == ItemType.Text )
			{
				_box.ZBottom();
				return;
			}
				
			if( this.Type == SymbolType.NewFormat )
			{
				if( TextElements != null )
				{
					for( int  i = 0; i < TextElements.Length; i++ )
					{
						Box textElement = TextElements[ i ];
						textElement.ZBottom();
					}
				}
				this._box.ZBottom();
			}
			else
			{
				this._box.ZBottom();
			}
		}
		/// <summary>
		/// The reverse order of SendToBack: the symbol box is raised first and its text boxes after
		/// it, so the text is drawn on top of the symbol.
		/// </summary>
		public void BringToFront()
		{
			if( _processItemType == ItemType.Text )
			{
				_box.ZTop();
				return;
			}

			if( this.Type == SymbolType.NewFormat )
			{
				this._box.ZTop();
				if(this.TextElements.Length > 0 )
				{
					for( int  i = 0; i < TextElements.Length; i++ )
					{
						Box textElement = TextElements[ i ];
						textElement.ZTop();
					}
				}
			}
			else
			{
				this._box.ZTop();
			}

		}

		/// <summary>
		/// If true the user might resize the object
		/// </summary>
		public bool Sizeable 
		{
			get 
			{ 
				// Symbols follow the template's flag; text items and every other kind are always
				// resizable.
				if( _processItemType == ItemType.Symbol )
					return _processMapTemplate.Resizable;
				
				return true;
			}
		}

		/// <summary>
		/// If true the user might rotate the object
		/// </summary>
		public bool RotateEnabled 
		{
			get 
			{ 
				// Symbols follow the template's Rotate flag; every other kind can rotate.
				if( _processItemType == ItemType.Symbol )
					return _processMapTemplate.Rotate;
				
				return true;
			}
		}

		/// <summary>
		/// Getter and setter both force the stored angle to 0 while rotation is disabled, so a
		/// disabled symbol always reports 0.
		/// </summary>
		public float RotateAngle
		{
			get 
			{
				if( RotateEnabled == false ) 
					_rotateAngle = 0;

				return _rotateAngle;
			}
            set 
			{
				if( RotateEnabled == false ) 
					_rotateAngle = 0;
				else
					_rotateAngle = value;

				_box.RotationAngle = _rotateAngle;
				// Each attached text box gets an angle from the SVG "Text" element whose Id ends
				// its Tag. For example, with the box at 30 and the element at 90, rotating content
				// gives 120; otherwise the text keeps 90 whatever the box angle is. The default is
				// 0 when no element matches.
				if( _box.SubordinateGroup != null )
				{
					for( int  i = 0; i < _box.SubordinateGroup.AttachedObjects.Count; i++ )
					{
						Box textElement = (Box)_box.SubordinateGroup.AttachedObjects[ i ];
						// find the original angle
						float angle = 0;
						System.Collections.ArrayList  list = this.ProcessMapTemplate.SvgIconImage.SvgDocument.InnerList;
						for(int j = 0; j < list.Count; j++ )
						{
							SvgElement element = (SvgElement)list[j];
							if( "Text" == element.Type && textElement.Tag.ToString().EndsWith(element.Id) )
							{
								angle = Convert.ToSingle( element.Angle );
								break;
							}
						}
						// Set the angle
						// If we should rotate the content we need to add inner svg angle
						// otherwise we set the content angle to the inne svg angle
						if(this.RotateContent)
						{
							textElement.RotationAngle = _box.RotationAngle + angle;
							textElement.RotateContents = true;
						}
						else
						{
							textElement.RotationAngle = angle;;
							textElement.RotateContents = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// If true the user might rotate the content
		/// </summary>
		public bool RotateContent 
		{
			// Symbols follow the template; other kinds rotate their content. RotateAngle uses this
			// to decide whether the text boxes add the box angle.
			get 
			{ 
				if( _processItemType == ItemType.Symbol )
					return _processMapTemplate.RotateContent;
				
				return true;
			}
		}



		/// <summary>
		/// Width and Height come from the live box bounds, so they follow user resizing. Reshape
		/// and GetDefinedRegions depend on them.
		/// </summary>
		public System.Single Width
        {
            get
            {
                RectangleF boundingRect = _box.BoundingRect;
                return boundingRect.Width;
            }
        }

        public System.Single Height
        {
            get
            {
                RectangleF boundingRect = _box.BoundingRect;
                return boundingRect.Height;
            }
        }

        /// <summary>
        /// Writes through to the box so the chart shows the value. The getter returns only what was
        /// set here, not edits made on the box itself.
        /// </summary>
        public string Text 
		{
            get { return _text; }
			set 
			{ 
				_text = value; 
				_box.Text = _text;
			}
        }

		public bool AffectRouting 
		{
			get 
			{
				// Symbols follow the template's routing flag; other kinds always affect link
				// routing.
				if( _processItemType == ItemType.Symbol )
					return _processMapTemplate.AffectRouting;
				
				return true; 
			}
		}

		/// <summary>
		/// Scans every SVG element of type "Element" and keeps the fill of the last one. If the
		/// parsed result is itself Color.Empty, the scan repeats on each read; setting Color.Empty
		/// forces a rescan.
		/// </summary>
		public Color DefaultElementFillColor
		{
			get
			{
				if( _defaultElementFillColor == Color.Empty )
				{
					System.Collections.ArrayList  list = this.ProcessMapTemplate.SvgIconImage.SvgDocument.InnerList;
					foreach( SvgElement element in list )
					{
						if( "Element" == element.Type )
							_defaultElementFillColor = ImageUtil.ParseColor( ((string)element.Styles[ "Fill" ]) );
					}
				}
				return _defaultElementFillColor;
			}
			set { _defaultElementFillColor = value; }
		}

		/// <summary>
		/// Same scan as DefaultElementFillColor, reading the "Frame" style of the last "Element".
		/// </summary>
		public Color DefaultElementFrameColor
		{
			get
			{
				if( _defaultElementFrameColor == Color.Empty )
				{
					System.Collections.ArrayList  list = this.ProcessMapTemplate.SvgIconImage.SvgDocument.InnerList;
					foreach( SvgElement element in list )
					{
						if( "Element" == element.Type )
							_defaultElementFrameColor = ImageUtil.ParseColor( ((string)element.Styles[ "Frame" ]) );
					}
				}
				return _defaultElementFrameColor;
			}
			set { _defaultElementFrameColor = value; }
		}

		/// <summary>
		/// Takes the "Fill" style of the last "Text" element, cached the same way as the other
		/// defaults.
		/// </summary>
		public Color DefaultTextColor
		{
			get
			{
				if( _defaultTextColor == Color.Empty )
				{
					System.Collections.ArrayList  list = this.ProcessMapTemplate.SvgIconImage.SvgDocument.InnerList;
					foreach( SvgElement element in list )
					{
						if( "Text" == element.Type )
							_defaultTextColor = ImageUtil.ParseColor( ((string)element.Styles[ "Fill" ]) );
					}
				}
				return _defaultTextColor;
			}
			set { _defaultTextColor = value; }
		}

	    #endregion


		#region Constructors
		
		/// <summary>
		/// Bounds recorded by the last Reshape. While empty, Render runs Reshape first, and Reshape
		/// only sets the render scale while it is empty.
		/// </summary>
		private RectangleF _oldBounds = RectangleF.Empty;

		/// <summary>
		/// Builds a symbol from a serialized tag without a chart or box. A tag whose second '|'
		/// field starts with '*' is old format, e.g. "T1|*|..."; any other non-empty tag, or a null
		/// or empty tag, gives the new format, which reads nothing more from the tag.
		/// </summary>
		public ProcessItem(ProcessMapItemTemplate template, string tag)
		{
			_processItemType		= ItemType.Symbol;
			_processMapTemplate			= template;
		
			if( tag != null && tag.Length > 0 ) // Old format
			{
				string[] strings = tag.Split('|');
				if (strings[1].Substring(0,1) == "*")
				{
					this._type = SymbolType.OldFormat;
				}
				else
				{
					this._type = SymbolType.NewFormat;
				}

				if( this.Type == SymbolType.OldFormat )
				{
					// Formato T1|*|F,T|TE1|F,T|ME2| 
					string[] titleStrings = strings[2].Split(',');
					// In the old tag layout T1|*|F,T|TE1|F,T|ME2, field 2 holds the title font
					// (name, size, bold, italic), field 3 the title text, field 4 the comment font
					// and field 5 the comment text, each '|' in them written as "&#124;". The texts go
					// to the fields only: this item has no box or chart to reshape, and LoadMap copies
					// them to the item on the chart.
					_titleText			= strings[3].Replace("&#124;", "|");
					// Bold and italic flags are parsed from strings such as "True"/"False" and
					// combined into one FontStyle. The title font uses world units, while the
					// comment font below uses the Font constructor's default unit.
					string titleFontName = titleStrings[0];
					// SerializeTag writes the size with a '.' separator whatever the culture.
					float titleFontSize = Convert.ToSingle(titleStrings[1], System.Globalization.CultureInfo.InvariantCulture);
					bool titleBoldFont = Convert.ToBoolean(titleStrings[2]      );
					bool titleItalicFont = Convert.ToBoolean(titleStrings[3]      );
                    
					if ( titleBoldFont && titleItalicFont )
						TitleFont = new Font( titleFontName, titleFontSize, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.World );
					else if ( titleBoldFont )
						TitleFont = new Font( titleFontName, titleFontSize, FontStyle.Bold, GraphicsUnit.World );
					else if ( titleItalicFont )
						TitleFont = new Font( titleFontName, titleFontSize, FontStyle.Italic, GraphicsUnit.World );
					else
						TitleFont = new Font( titleFontName, titleFontSize, GraphicsUnit.World );

					string[] commentString = strings[4].Split(',');
					_commentText			= strings[5].Replace("&#124;", "|");
					string commentFontName = commentString[0];
					float commentFontSize = Convert.ToSingle(commentString[1], System.Globalization.CultureInfo.InvariantCulture);
					bool commentBoldFont = Convert.ToBoolean(commentString[2]      );
					bool commentItalicFont = Convert.ToBoolean(commentString[3]      );
					if ( commentBoldFont && commentItalicFont )
						CommentFont = new Font( commentFontName, commentFontSize, FontStyle.Bold | FontStyle.Italic );
					else if ( commentBoldFont )
						CommentFont = new Font( commentFontName, commentFontSize, FontStyle.Bold );
					else if ( commentItalicFont )
						CommentFont = new Font( commentFontName, commentFontSize, FontStyle.Italic );
					else
						CommentFont = new Font( commentFontName, commentFontSize );
					
				}
			}
			else
			{
				this._type = SymbolType.NewFormat;
			}
		}

        /// <summary>
        /// Wraps an existing box, for example one loaded from a saved chart. The box's Tag points
        /// back here so code holding only the box can reach the item, and InitBoxFromTemplate then
        /// decides the format from the template's shapes.
        /// </summary>
        [CLSCompliant(false)]
        public ProcessItem( FlowChart flowchart, Box box, ProcessMapItemTemplate template )
        {
            _flowchart = flowchart;
            _processMapTemplate = template;
			_processItemType		= ItemType.Symbol;			
            _box = box;
			_box.Tag = this;
            InitBoxFromTemplate();
        }

        /// <summary>
        /// Renders a new symbol at the given location at the template's own size. Version 2 SVG
        /// gives the new format; anything else gives the old one.
        /// </summary>
        [CLSCompliant(false)]
        public ProcessItem( FlowChart flowchart, ProcessMapItemTemplate template, PointF location )
        {			
			_processItemType		= ItemType.Symbol;			
			_flowchart = flowchart;

			this._processMapTemplate = template;

            if (_processMapTemplate.SvgIconImage.SvgDocument.Version == 2)
			{
                _type = ProcessItem.SymbolType.NewFormat;
			}
			else
			{
				_type = ProcessItem.SymbolType.OldFormat;
			}

			// Each side is clamped to the template minimum separately, e.g. a 40x30 template with
			// minimum 50x20 renders at 50x30.
			float renderingWidth = _processMapTemplate.Width;
			float renderingHeight = _processMapTemplate.Height;
			if (_processMapTemplate.Width < _processMapTemplate.MinimumWidth)
            {
				renderingWidth = _processMapTemplate.MinimumWidth;
            }
			if (_processMapTemplate.Height < _processMapTemplate.MinimumHeight)
            {
				renderingHeight = _processMapTemplate.MinimumHeight;
            }
			
			this._box = _processMapTemplate.SvgIconImage.SvgDocument.Render(
				flowchart,
				_processMapTemplate.Id,
				_processMapTemplate.ZLayer,
				_processMapTemplate.Resizable, 
				_processMapTemplate.Rotate,
				this,
				location.X,
				location.Y,
				renderingWidth,
				renderingHeight,
				_processMapTemplate.AffectRouting);
			
            // assign shape		
			this.Shapes = (ShapeTemplate[])this._processMapTemplate.SvgIconImage.SvgDocument.GetShapes(_processMapTemplate.Id);
			
            // Adding anchorpoints
            float factorX = 100.0f / _processMapTemplate.SvgIconImage.SvgDocument.Width;
            // Connector positions are scaled to a 0–100 range relative to the SVG size, e.g. X 50
            // on a 200-wide SVG gives 25. The cast to short drops the fraction.
            float factorY = 100.0f / _processMapTemplate.SvgIconImage.SvgDocument.Height;            
            SvgSymbolTemplate svgTemp = (SvgSymbolTemplate)_processMapTemplate;
			
			_box.AnchorPattern = new AnchorPattern();
            for (int i = 0; i < svgTemp.Connectors.Count; i++)
            {
                AnchorPoint a = new AnchorPoint((short)(svgTemp.Connectors[i].X * factorX), (short)(svgTemp.Connectors[i].Y * factorY));
                a.MarkStyle = MarkStyle.Rectangle;
                a.AllowIncoming = true;
                a.AllowOutgoing = true;
                _box.AnchorPattern.Points.Add(a);
            }

			if( this._type == SymbolType.NewFormat )
			{
				// Text boxes share the symbol's anchor pattern so links can attach to them too,
				// and they get the template's title and comment fonts in world units.
				for( int i = 0; i < this.TextElements.Length; i++)
				{
					this.TextElements[i].AnchorPattern = this._box.AnchorPattern;
				}

				if( TitleTextBox != null )
				{
					TitleTextBox.Font = new Font( TitleTextInfo.Font.FontFamily, TitleTextInfo.Font.Size, TitleTextInfo.Font.Style, GraphicsUnit.World );
					TitleTextBox.TextFormat = TitleTextInfo.StringFormat;
				}

				if( CommentTextBox != null )
				{
					CommentTextBox.Font = new Font( CommentTextInfo.Font.FontFamily, CommentTextInfo.Font.Size, CommentTextInfo.Font.Style, GraphicsUnit.World );
					CommentTextBox.TextFormat = CommentTextInfo.StringFormat;
				}

			}
			// Run last so the freshly built text boxes sit above the symbol box.
			this.BringToFront();
        }

        /// <summary>
        /// Like the location-only constructor but with an explicit size, still clamped to the
        /// template minimums. This overload always uses the new format, whatever the SVG version.
        /// </summary>
        [CLSCompliant(false)]
        public ProcessItem( FlowChart flowchart, ProcessMapItemTemplate template, PointF location, float width, float height)
        {			
			_processItemType		= ItemType.Symbol;			
			_flowchart = flowchart;

			_processMapTemplate = template;
			
			float renderingWidth = width;
			float renderingHeight = height;
			if (width < _processMapTemplate.MinimumWidth)
            {
				renderingWidth = _processMapTemplate.MinimumWidth;
            }
			if (height < _processMapTemplate.MinimumHeight)
            {
				renderingHeight = _processMapTemplate.MinimumHeight;
            }
			// set right format
			this._type = SymbolType.NewFormat;

			this._box = _processMapTemplate.SvgIconImage.SvgDocument.Render(
				flowchart,
				_processMapTemplate.Id,
                _processMapTemplate.ZLayer,
				_processMapTemplate.Resizable, 
				_processMapTemplate.Rotate,
				this,
				location.X,
				location.Y,
				renderingWidth,
				renderingHeight,
				template.AffectRouting);
			
			// assign shape		
			this.Shapes = (ShapeTemplate[])_processMapTemplate.SvgIconImage.SvgDocument.GetShapes(_processMapTemplate.Id);

			// Making the factorYs
			float factorX = 100.0f / _processMapTemplate.SvgIconImage.SvgDocument.Width;
			// Same 0–100 scaling as the other constructor: a connector at Y 30 on a 60-high SVG
			// becomes 50.
			float factorY = 100.0f / _processMapTemplate.SvgIconImage.SvgDocument.Height;

			// Adding the connectors
			SvgSymbolTemplate svgTemp = (SvgSymbolTemplate) _processMapTemplate;
			
			_box.AnchorPattern = new AnchorPattern();

			for( int i = 0; i < svgTemp.Connectors.Count; i++ )
			{
				AnchorPoint a = new AnchorPoint(
					(short)( svgTemp.Connectors[ i ].X * factorX ), 
					(short)( svgTemp.Connectors[ i ].Y * factorY ) );
				a.MarkStyle = MarkStyle.Rectangle;
				a.AllowIncoming = true;
				a.AllowOutgoing = true;
				_box.AnchorPattern.Points.Add(a);
			}

			if( this._type == SymbolType.NewFormat )
			{
				for( int i = 0; i < this.TextElements.Length; i++)
				{
					this.TextElements[i].AnchorPattern = this._box.AnchorPattern;
				}

				if( TitleTextBox != null )
				{
					TitleTextBox.Font = new Font( TitleTextInfo.Font.FontFamily, TitleTextInfo.Font.Size, TitleTextInfo.Font.Style, GraphicsUnit.World );
				}

				if( CommentTextBox != null )
				{
					// The comment font size is derived as size*2+2, e.g. 8 becomes 18. Neither
					// font's TextFormat is copied here.
					CommentTextBox.Font = new Font( CommentTextInfo.Font.FontFamily, CommentTextInfo.Font.Size * 2 + 2, CommentTextInfo.Font.Style, GraphicsUnit.World );
				}
			}
			this.BringToFront();
        }

		#endregion


        /// <summary>
        /// Creates a text item with no box or chart; members that touch the box need one before
        /// they can be used.
        /// </summary>
        public ProcessItem()
        {
			_processItemType = ItemType.Text;
        }

		/// <summary>
		/// Wraps an existing text box, keeping its current rotation as the stored angle and
		/// pointing its Tag back at this item.
		/// </summary>
		[CLSCompliant(false)]
		public ProcessItem( FlowChart flowchart, Box box )
		{
			_flowchart = flowchart;
			_processItemType	= ItemType.Text;
			_rotateAngle = box.RotationAngle;
			_box = box;
			_box.Tag = this;
		}

		#region SvgSymbolMapItem Methods
		/// <summary>
		/// Measures the old-format title and comment with a temporary bitmap the size of the box,
		/// used only to obtain a Graphics. It returns null when neither text is set or the box
		/// truncates to under 1 pixel in either dimension; connector bounds are added only when at
		/// least one text rectangle was measured.
		/// </summary>
		private RectangleF[] GetDefinedRegions()
		{
			System.Collections.ArrayList list = new System.Collections.ArrayList();

			if (SymbolMapItem.Text != null || SymbolMapItem.Title != null)
			{
				if ((int)Width > 0 && (int)Height > 0)
				{
					Image image = new Bitmap((int)Width, (int)Height);
					Graphics g = Graphics.FromImage(image);

					if (SymbolMapItem.Text != null)
						list.Add(ProcessMapItem.GetTextRectangle(g, SymbolMapItem.Text, SymbolMapItem.TextInfo, SymbolMapItem.OriginalSize, new PointF(0, 0)));

					if (SymbolMapItem.Title != null)
						list.Add(ProcessMapItem.GetTextRectangle(g, SymbolMapItem.Title, SymbolMapItem.TitleInfo, SymbolMapItem.OriginalSize, new PointF(0, 0)));

					g.Dispose();
					image.Dispose();
				}
			}

			if (list.Count == 0)
				return null;


			for (int i = 0; i < SymbolMapItem.Connectors.Count; i++)
				list.Add((RectangleF)SymbolMapItem.Connectors[i].Bounds);



			return (RectangleF[])list.ToArray(typeof(RectangleF));
		}

		/// <summary>
		/// Grows the old-format logical size to cover every region. For size 100x60 with a text
		/// rect at (-10,5,50,20) and a title at (0,50,120,20), the extent is 120 wide and 70 high;
		/// the negative left of -10 is then added, giving 130x70. On the first run only, the render
		/// scale becomes box size over that, e.g. 260/130 = 2.
		/// </summary>
		private void Reshape()
		{
			PointF relativeLocation = new PointF(0, 0);

			PointF negativeBounds = new PointF(0, 0);

			SizeF sizeAdaption = SymbolMapItem.Size;
			sizeAdaption = new SizeF(sizeAdaption.Width, SymbolMapItem.Size.Height);

			RectangleF[] regions = GetDefinedRegions();

			for (int loop = 0; regions != null && loop < regions.Length; loop++)
			{
				RectangleF region = regions[loop];
				if (region.Top < negativeBounds.Y)
					negativeBounds.Y = region.Top;

				if (region.Left < negativeBounds.X)
					negativeBounds.X = region.Left;

				if (region.Top + region.Height > sizeAdaption.Height)
					sizeAdaption.Height = region.Top + region.Height;

				if (region.Left + region.Width > sizeAdaption.Width)
					sizeAdaption.Width = region.Left + region.Width;
			}

			if (negativeBounds.X < 0 || negativeBounds.Y < 0)
			{
				sizeAdaption.Width -= negativeBounds.X;
				sizeAdaption.Height -= negativeBounds.Y;

				relativeLocation.X = -negativeBounds.X;
				relativeLocation.Y = -negativeBounds.Y;
			}

			float scaleX, scaleY;

			if (_oldBounds == RectangleF.Empty)
			{
				scaleX = Width / sizeAdaption.Width;
				scaleY = Height / sizeAdaption.Height;
				SymbolMapItem.RenderHelper.ScaleX = scaleX;
				SymbolMapItem.RenderHelper.ScaleY = scaleY;
			}

			PointF newLocation = new PointF(_box.BoundingRect.X, _box.BoundingRect.Y);
			// The box keeps its place and size; Render maps the grown logical size onto it, and
			// _oldBounds records it, which stops later Render calls from reshaping again.
			_box.BoundingRect = new RectangleF(newLocation.X, newLocation.Y, Width, Height);

			SymbolMapItem.Width = sizeAdaption.Width;
			SymbolMapItem.Height = sizeAdaption.Height;

			_oldBounds = _box.BoundingRect;
		}

#endregion

        /// <summary>
        /// New format is chosen when the SVG document yields shapes. The box takes the shape whose
        /// Id equals the template Id. Move is always enabled, the eight resize handles only when
        /// Sizeable, and the rotate handle only when RotateEnabled. A null result means the old
        /// format.
        /// </summary>
        private void InitBoxFromTemplate()
        {
            Shapes = (ShapeTemplate[])_processMapTemplate.SvgIconImage.SvgDocument.GetShapes(_processMapTemplate.Id);
            if ( Shapes != null)
            {
                _type = ProcessItem.SymbolType.NewFormat;
                for (int i = 0; i < Shapes.Length; i++)
                {
                    if (Shapes[i].Id == _processMapTemplate.Id.ToString())
                    {
                        _box.Shape = Shapes[i];
                    }
                }
				
				_box.EnabledHandles = Handles.Move;
				
				if( this.Sizeable )
					_box.EnabledHandles |= Handles.ResizeTopLeft | Handles.ResizeTopRight | Handles.ResizeBottomRight | Handles.ResizeBottomLeft
						| Handles.ResizeTopCenter | Handles.ResizeMiddleRight | Handles.ResizeBottomCenter | Handles.ResizeMiddleLeft;

				if( this.RotateEnabled )
					_box.EnabledHandles |= Handles.Rotate;

                try
                {
                    if (this.TextElements.Length > 0)	// Do nothing we just want to force it to create the textbox if there isn't any and to ignore text blocks
                    {
                    }
                }
                catch
                {
                    // We don't care if an exception happens here
                }

                
            }
            else
            {
                _type = ProcessItem.SymbolType.OldFormat;
            }

        }

        #region Draw
        /// <summary>
        /// Only old-format items draw here; new-format items draw nothing in this method. After the
        /// one-time Reshape, the map item is placed at the box corner and scaled to the box, e.g. a
        /// 260-wide box over a logical width of 130 gives scaleX 2.
        /// </summary>
        public void Render( System.Drawing.Graphics g )
        {
            // If this is an object created in an old project, we need to 
            // render it using the old method
            if ( Type == ProcessItem.SymbolType.OldFormat )
            {
				if (_oldBounds == RectangleF.Empty)
					Reshape();

				float scaleX = Box.BoundingRect.Width / SymbolMapItem.Size.Width;
				float scaleY = Box.BoundingRect.Height / SymbolMapItem.Size.Height;

				SymbolMapItem.X = Box.BoundingRect.X;
				SymbolMapItem.Y = Box.BoundingRect.Y;
				SymbolMapItem.RenderHelper.ScaleX = scaleX;
				SymbolMapItem.RenderHelper.ScaleY = scaleY;

				SymbolMapItem.Render(g);
            }
        }
        #endregion Draw

		#region CopyToChart
		/// <summary>
		/// Symbols are rebuilt from the template at the same location on the target chart, then
		/// text, fonts and angle are copied. Text items get a copy of their box, which is added to
		/// the target. Any other item type yields null. CopyProperties then copies the box's size,
		/// angle and appearance.
		/// </summary>
		[CLSCompliant(false)]
		public ProcessItem CopyToChart( FlowChart target )
		{
			ProcessItem clone = null;

			switch ( this.ProcessItemType )
			{
				case ItemType.Symbol:
					clone = new ProcessItem( target, this.ProcessMapTemplate, Box.BoundingRect.Location );
					clone.TitleText = this.TitleText;
					clone.TitleFont = this.TitleFont;
					clone.CommentFont = this.CommentFont;
					clone.CommentText = this.CommentText;
					clone.RotateAngle = this.RotateAngle;
					break;
				case ItemType.Text:
					Box textBox = new Box(this.Box);
					clone = new ProcessItem(target,textBox);
					target.Add(textBox);
					break;
			}
			if ( clone != null && this.Links != null && this.Links.Count > 0 )
			{
				clone.Links = this.Links.Clone();
			}
			if ( clone != null ) CopyProperties(this.Box, clone.Box);

			return clone;

		}

		/// <summary>
		/// Visualise Links by adding shadowOffset
		/// </summary>
		/// <param name="box">The box to visualise Links for</param>
		[CLSCompliant(false)]
		public void VisualizeLinks( Box box )
		{
			// The box's Tag must hold a ProcessItem or the cast throws. It shows a 1,1 shadow only
			// when that item has links and the configuration enables link visualisation, and
			// clears the shadow otherwise. It acts on the given box, not on this item's box.
			ProcessItem boxProccessItem = (ProcessItem)box.Tag;
			if(boxProccessItem.Links != null && 
				boxProccessItem.Links.Count > 0 &&
				DataFactory.Instance.Configuration.MenuVisualizeLinks )
			{
				box.ShadowOffsetX = 1.0f;
				box.ShadowOffsetY = 1.0f;
				box.ShadowColor = Color.FromArgb(255, 110, 110, 140);
			}
			else
			{
				box.ShadowOffsetX = 0f;
				box.ShadowOffsetY = 0f;
				box.ShadowColor = Color.Transparent;
			}
		}



		private void CopyProperties(Box source, Box target)
		{			
			
			// Resize keeps the target's position and takes the source's size; the remaining lines
			// copy appearance and behaviour flags one by one.
			target.Resize(source.BoundingRect.Width, source.BoundingRect.Height);
			target.FillColor = source.FillColor;
			target.Font = source.Font;
			target.TextColor = source.TextColor;
			target.TextFormat = source.TextFormat;
			target.Text = source.Text;
			target.Style = source.Style;
			target.Image = source.Image;
			target.Expanded = source.Expanded;
			target.HandlesStyle = source.HandlesStyle;
			target.HyperLink = source.HyperLink;
			target.ImageAlign = source.ImageAlign;
			target.Locked = source.Locked;
			target.Obstacle = source.Obstacle;
			target.Pen = source.Pen;
			target.PenDashStyle = source.PenDashStyle;
			target.PenWidth = source.PenWidth;
			target.Printable = source.Printable;
			target.RotationAngle = source.RotationAngle;
			target.ShadowColor = source.ShadowColor;
			target.ShadowOffsetX = source.ShadowOffsetX;
			target.ShadowOffsetY = source.ShadowOffsetY;
			target.ShapeOrientation = source.ShapeOrientation;
			target.Style = source.Style;
			target.ToolTip = source.ToolTip;
			target.Transparent = source.Transparent;
			target.Weight = source.Weight;
		}
		#endregion

		#region Set data after paste
		/// <summary>
		/// Rebinds this item to a pasted box and its chart, then reruns InitBoxFromTemplate so the
		/// shape, handles and format match the template again.
		/// </summary>
		[CLSCompliant(false)]
		public void SetDataAfterPaste(FlowChart flowchart, Box box)
		{
			_box = box;
			_flowchart = flowchart;		
			this.InitBoxFromTemplate();
		}
		#endregion

    }
}
