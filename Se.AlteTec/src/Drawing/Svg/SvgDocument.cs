using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using MindFusion.Diagramming.WinForms;
using Se.AlteTec.Drawing.Svg.Elements;
using Se.AlteTec.Mathematics.Algebra;
using Se.AlteTec.Mathematics;
using System.Globalization;

namespace Se.AlteTec.Drawing.Svg
{
	/// <summary>
	/// Summary description for SvgDocument.
	/// </summary>
	[XmlRoot(Namespace="http://www.w3.org/2000/svg", ElementName="svg")]
	public class SvgDocument: IXmlSerializable
	{
		/// <summary>
		/// The namespace of the process map attributes (the pm: prefix).
		/// </summary>
		public const string mkNs="http://www.beldavia.se/2005/processMap";
		/// <summary>
		/// Only the value 2 selects the composite diagram rendering and GetShapes; any other
		/// version falls back to a plain rectangle box.
		/// </summary>
		[XmlAttribute("version")]
		public int Version; //This value is described as xsd:int.
		[XmlAttribute("width")]
		public float Width; //This value is described as xsd:float.
		[XmlAttribute("height")]
		public float Height; //This value is described as xsd:float.
		/// <summary>
		/// SizeF.Empty doubles as the "not yet computed" marker for the lazily built view port.
		/// </summary>
		private System.Drawing.SizeF _viewPort=System.Drawing.SizeF.Empty;
		public ArrayList InnerList=new ArrayList();
		[XmlIgnore]
		public System.Drawing.SizeF ViewPort
		{
			get
			{
				if(_viewPort==System.Drawing.SizeF.Empty)
				{
					// The view port is one unit larger than Width and Height in each direction, so
					// a 100x50 document has a 101x51 view port. This is computed once and is not
					// refreshed if Width or Height change later.
					_viewPort=new System.Drawing.SizeF(Width+1,Height+1);
				}
				return _viewPort;
			}
		}
		[XmlIgnore]
		public SvgElement this[int i]
		{
			get
			{
				return (SvgElement)InnerList[i];
			}
			set
			{
				InnerList[i]=value;
			}
		}
		/// <summary>
		/// Looks up a top-level group by id. The table is built on first use and never rebuilt, so
		/// groups added afterwards are not found. Hashtable.Add throws if two top-level groups
		/// share an id, and an unknown id yields null.
		/// </summary>
		private SvgGroup this[string groupId]
		{
			get
			{
				if(_groups==null)
				{
					_groups=new Hashtable();
					for(int i=0;i<this.Count;i++)
					{
						if(this[i] is SvgGroup)
						{
							SvgGroup group=this[i] as SvgGroup;
							_groups.Add(group.Id,group);
						}
					}
				}
				return _groups[groupId] as SvgGroup;
			}
		}
		
		[XmlIgnore]
		public int Count
		{
			get
			{
				return InnerList.Count;
			}
		}
		private Hashtable _groups;
		[XmlIgnore]
		private string _filePath;
		/// <summary>
		/// One serializer is shared by all documents, because building an XmlSerializer for a type
		/// is costly.
		/// </summary>
		static private XmlSerializer _serializer=null;
		private static XmlSerializer Serializer
		{
			get
			{
				if(_serializer==null)
				{
					_serializer=new XmlSerializer(typeof(SvgDocument));
				}
				return _serializer;
			}
		}
		[XmlIgnore]
		public SvgRenderHelper SvgRenderHelper
		{
			get
			{
				if(_svgRenderHelper==null)
				{
					_svgRenderHelper=new SvgRenderHelper();
				}
				return _svgRenderHelper;
			}
			set
			{
				_svgRenderHelper=value;
			}
		}
		private SvgRenderHelper _svgRenderHelper;
		private ScaleGroupFactor _cachedScaleGroupFactor;
		/// <summary>
		/// Holds the scale factors from the last CalculateGroupScalingFactors run. It starts as the
		/// unit factors for the view port, so the first call with matching scales can return early.
		/// </summary>
		private ScaleGroupFactor CachedScaleGroupFactor
		{
			get
			{
				if(_cachedScaleGroupFactor==null)
				{
					_cachedScaleGroupFactor=ScaleGroupFactor.GetUniMatrix(this.ViewPort);
				}
				return _cachedScaleGroupFactor;
			}
			set
			{_cachedScaleGroupFactor=value;}
		}
		/// <summary>
		/// The points of the biggest path of the document, or the corners of the view port when there is no path
		/// </summary>
		[XmlIgnore]
		public System.Drawing.PointF[] PathPoints
		{
			// The group scaling must run before the paths are built, because it rewrites ScaleX
			// and ScaleY on the helper that GetGraphicsPath reads.
			get
			{
				CalculateGroupScalingFactors(this.SvgRenderHelper);
				System.Drawing.Drawing2D.GraphicsPath biggestPath=null;
				double biggestArea=0;
				foreach(SvgElement svgElement in this.InnerList)
				{
					System.Drawing.Drawing2D.GraphicsPath path=svgElement.GetGraphicsPath(this.SvgRenderHelper);
					if(path!=null)
					{
						System.Drawing.RectangleF bounds=path.GetBounds();
						double area=bounds.Width*bounds.Height;
						// Size is compared by bounding-box area. On equal areas the first path
						// wins, and the first non-null path is always taken, even when its area is
						// zero.
						if(biggestPath==null||area>biggestArea)
						{
							biggestPath=path;
							biggestArea=area;
						}
					}
				}
				if(biggestPath==null)
				{
					// With no path, the outline is the scaled view port rectangle, listed
					// clockwise from the origin.
					float scaledWidth=ViewPort.Width*this.SvgRenderHelper.ScaleX;
					float scaledHeight=ViewPort.Height*this.SvgRenderHelper.ScaleY;
					return new System.Drawing.PointF[]
						{
							new System.Drawing.PointF(0,0),
							new System.Drawing.PointF(scaledWidth,0),
							new System.Drawing.PointF(scaledWidth,scaledHeight),
							new System.Drawing.PointF(0,scaledHeight)
						};
				}
				return biggestPath.PathPoints;
			}
		}
		static string STYLE_FRAME="frame";
		static string STYLE_FILL="fill";
		static string STYLE_STROKE="stroke";
		/// <summary>
		/// Cosntructor
		/// </summary>
		public SvgDocument()
		{
		}
		/// <summary>
		/// Creates an instance of SvgDocument based on a file
		/// </summary>
		/// <param name="filePath">The file to be loaded</param>
		public SvgDocument(string filePath):this()
		{
			this._filePath=filePath;
		}
		/// <summary>
		/// Load a Svg file from the specified path
		/// </summary>
		/// <param name="path">The path of the file</param>
		/// <returns>The SvgDocument object representing the file</returns>
		static public SvgDocument GetFromXmlFile(string path)
		{
			// The file is opened read-only with read sharing. GetFromStream closes the reader,
			// which also closes this stream.
			FileStream fs=new System.IO.FileStream(path,FileMode.Open,FileAccess.Read,FileShare.Read);
			XmlTextReader stream=new XmlTextReader(fs);
			SvgDocument result=GetFromStream(stream);
			result._filePath=path;
			return result;
		}
		/// <summary>
		/// Load a Svg document from a XML stream
		/// </summary>
		/// <param name="stream">The XML stream</param>
		/// <returns>The SvgDocument resulting after loading the data</returns>
		static public SvgDocument GetFromStream(XmlTextReader stream)
		{
			if(stream!=null)
			{
				// Clearing the resolver stops DTDs and external entities from being fetched while
				// the template is parsed.
				stream.XmlResolver=null;
			}
			SvgDocument result=(SvgDocument)Serializer.Deserialize(stream);
			// The reader is closed before the references are resolved. A failed Deserialize throws
			// before this line, so the reader stays open in that case.
			stream.Close();
			// Deserialization fills InnerList directly, so each element's Document and group links
			// are set only here.
			result.UpdateElementDocumentReference();
			return result;
		}
		static public SvgDocument GetFromXml(string xml)
		{
			StringReader sr=new StringReader(xml);
			XmlTextReader stream=new XmlTextReader(sr);
			SvgDocument result=GetFromStream(stream);
			return result;
		}
		/// <summary>
		/// Saves the document in the same file it was loaded
		/// </summary>
		public void SaveToXmlFile()
		{
			// This needs a document built with the file-path constructor or loaded through
			// GetFromXmlFile, so that a path is stored.
			this.SaveToXmlFile(this._filePath);
		}
		/// <summary>
		/// Save the document in an XML file
		/// </summary>
		/// <param name="path">The path of the file</param>
		public  void SaveToXmlFile(string path)
		{
			// FileMode.Create truncates any existing file, and no sharing is allowed while it is
			// written.
			FileStream fs=File.Open(path,FileMode.Create,FileAccess.Write,FileShare.None);
			XmlWriter writer=new XmlTextWriter(fs,System.Text.Encoding.UTF8);
			SvgDocument.Serializer.Serialize(writer,this);
			writer.Close();
		}
		/// <summary>
		/// Adds an SvgElement to the document
		/// </summary>
		/// <param name="svgElement">The SvgElement to add</param>
		/// <returns>The index of the element in the document</returns>
		public int Add(SvgElement svgElement)
		{
			// Every element added to the document must point back to it, because rendering and
			// group lookups go through Document.
			svgElement.Document=this;
			return InnerList.Add(svgElement);
		}
		public void Remove(SvgElement svgElement)
		{
			svgElement.Document=null;
			InnerList.Remove(svgElement);
		}
		public void Insert(int index,SvgElement svgElement)
		{
			svgElement.Document=this;
			InnerList.Insert(index,svgElement);
		}
		
		public void Render(System.Drawing.Graphics g,System.Drawing.PointF location,System.Drawing.SizeF size)
		{
			// The scales map the view port onto the requested size. For example, a 101-wide view
			// port drawn 202 wide gives scaleX 2.
			this.Render(g,location,size.Width/this.ViewPort.Width,size.Height/this.ViewPort.Height);
		}
		public void Render(System.Drawing.Graphics g,System.Drawing.PointF location)
		{
			this.Render(g,location,1,1);
		}
		public void Render(System.Drawing.Graphics g,System.Drawing.PointF location,float scaleX,float scaleY)
		{
			// The caller's transform and clip are saved here and restored at the end, so this call
			// leaves the Graphics as it found it.
			System.Drawing.Drawing2D.Matrix orig=g.Transform;
			System.Drawing.Drawing2D.Matrix clone=orig.Clone();
			clone.Translate(location.X,location.Y);
			g.Transform=clone;
			System.Drawing.Region clipRegion=g.Clip;
			RectangleF clipRect=new RectangleF(0,0,this.ViewPort.Width*scaleX,this.ViewPort.Height*scaleY);
			g.SetClip(clipRect);
			// The scales are written into the shared helper, so they persist after this call and
			// affect later PathPoints or rendering.
			this.SvgRenderHelper.ScaleX=scaleX;
			this.SvgRenderHelper.ScaleY=scaleY;
			foreach(SvgElement svgElement in this.InnerList)
			{
				if(svgElement.IsVisible(this.SvgRenderHelper))
				{
					svgElement.Render(g,this.SvgRenderHelper);
				}
			}
			{
				g.SetClip(clipRegion,CombineMode.Replace);
				g.Transform=orig;
			}
		}
		/// <summary>
		/// Renders the SVG Document in a Flowchart making the envelope of the shape of size width-height
		/// </summary>
		/// <param name="flowchart">The Flowchart</param>
		/// <param name="x">The x location of the envelop</param>
		/// <param name="y">The y location of the envelop</param>
		/// <param name="width">The width of the envelop</param>
		/// <param name="height">The height of the envelop</param>
		/// <returns>The Box that was created</returns>
		[CLSCompliant(false)]
		public MindFusion.Diagramming.WinForms.Box Render(MindFusion.Diagramming.WinForms.FlowChart flowchart,int templateID,int zLayer,bool resizable,bool rotate,object processItem,float x,float y,float width,float height, bool affectRouting)
		{
			// In version 2, one custom-shaped master box holds the Element and Decoration parts,
			// and each Text element gets its own box grouped to the master.
			if(this.Version==2)
			{
				ArrayList templates=new ArrayList();
				ArrayList textTemplates=new ArrayList();

				// Do not apply group rendering for default size
				// Get the scale factors for the groups
				CalculateGroupScalingFactors(this.SvgRenderHelper);

				// Set the default scaling factor for default rendering
				this.SvgRenderHelper.ScaleX=100f/this.ViewPort.Width;
				this.SvgRenderHelper.ScaleY=100f/this.ViewPort.Height;
				ArrayList textBoxes=new ArrayList();

				Color backgroundColor=System.Drawing.Color.Empty;
				Color frameColor=System.Drawing.Color.Empty;
				foreach(SvgElement svgElement in this.InnerList)
				{
					if(svgElement.IsVisible(this.SvgRenderHelper))
					{
						// Elements with any other Type, or no Type, are skipped in this mode.
						if(svgElement.Type=="Element")
						{
							templates.AddRange(svgElement.Render(this.SvgRenderHelper));
							// Colours are taken from the first element that defines them, because
							// GetElementColor keeps any colour already found.
							backgroundColor=this.GetElementColor(svgElement,backgroundColor,STYLE_FILL);
							frameColor=this.GetElementColor(svgElement,frameColor,STYLE_FRAME);
						}
						else if(svgElement.Type=="Decoration")
						{
							textTemplates.AddRange(svgElement.Render(this.SvgRenderHelper));
							backgroundColor=this.GetElementColor(svgElement,backgroundColor,STYLE_FILL);
							frameColor=this.GetElementColor(svgElement,frameColor,STYLE_FRAME);
						}
						else if(svgElement.Type=="Text")
						{
							// Create extra boxes for text
							ArrayList elems=new ArrayList();
							elems.AddRange(svgElement.Render(this.SvgRenderHelper));
							ElementTemplate[] elemArray=new ElementTemplate[elems.Count];
							for(int i=0;i<elems.Count;i++)
							{
								elemArray[i]=(ElementTemplate)elems[i];
							}
							
							// Each text box starts with the same bounds as the master and is then
							// attached to the master group below.
							Box box=CreateBox(x,y,width,height,flowchart,affectRouting);

							box.Style=BoxStyle.Custom;
							// The text elements serve as both the outline and the text area of
							// this box. The id "templateID:elementId" matches the shape ids
							// produced by GetShapes.
							box.Shape=new ShapeTemplate(elemArray,new ElementTemplate[]{},elemArray,FillMode.Winding,templateID.ToString()+":"+svgElement.Id);
							StringFormat format=new StringFormat();

							// Adding text formatting
							format.Alignment=StringAlignment.Center;
							format.LineAlignment=StringAlignment.Center;
							box.TextFormat=format;

							// Set the text color
							Color textColor=Color.Empty;

							// The text colour comes from the element's fill style. If it cannot be
							// parsed to a colour, the box keeps its default text colour.
							textColor=ImageUtil.ParseColor(svgElement.Styles["fill"]);
							if(textColor!=Color.Empty)
							{
								box.TextColor=textColor;
							}
							box.Transparent=false;
							box.FillColor=Color.Transparent;
							box.Pen=new MindFusion.Drawing.Pen(Color.Transparent);
							box.ShadowColor=Color.Transparent;
							box.HandlesStyle=HandlesStyle.Invisible;
							box.FillColor=Color.Transparent;
							
							// Rotate the contents of the box
							box.RotateContents=true;
							box.RotationAngle=Convert.ToSingle(svgElement.Angle);
							// Make the text rotation work
							box.PolyTextLayout=true;
							box.Tag=templateID.ToString()+":"+svgElement.Id;
							textBoxes.Add(box);
							
						}
					}
				}
				// If no element defines a fill, the helper's default background is used.
				if(backgroundColor==Color.Empty)
				{
					backgroundColor=this.SvgRenderHelper.DefaultBackgroundColor;
				}

				if(frameColor==Color.Empty)
				{
					// The frame falls back to the helper's default text colour, not to a frame
					// default.
					frameColor=this.SvgRenderHelper.DefaultTextColor;
				}

				ElementTemplate[] elementArray=new ElementTemplate[templates.Count];
				for(int i=0;i<templates.Count;i++)
					elementArray[i]=(ElementTemplate)templates[i];
			
				ElementTemplate[] decorationArray=new ElementTemplate[textTemplates.Count];
				for(int i=0;i<textTemplates.Count;i++)
					decorationArray[i]=(ElementTemplate)textTemplates[i];

				// Create one Box
				Box templateBox=CreateBox(x,y,width,height,flowchart,affectRouting);

				templateBox.Style=BoxStyle.Custom;
				// The master shape has no text area of its own, because text lives in the separate
				// attached boxes.
				templateBox.Shape=new ShapeTemplate(elementArray,decorationArray,new ElementTemplate[]{},FillMode.Winding,templateID.ToString());
				
				// Rotate the contents of the box
				templateBox.RotateContents=true;

				// The Box has all the handles
				templateBox.HandlesStyle=HandlesStyle.All;
				templateBox.FillColor=backgroundColor;
				templateBox.FrameColor=frameColor;
				MindFusion.Drawing.Brush brush=new MindFusion.Drawing.SolidBrush(backgroundColor);
				MindFusion.Drawing.Pen pen=new MindFusion.Drawing.Pen(frameColor,0);
				templateBox.Brush=brush;
				templateBox.Pen=pen;
				// The label handle is always enabled. Resize and rotation handles are added only
				// on request.
				templateBox.EnabledHandles=MindFusion.Diagramming.WinForms.Handles.Label;
				if(resizable==true)
					templateBox.EnabledHandles|=MindFusion.Diagramming.WinForms.Handles.Standard;
				if(rotate==true)
					templateBox.EnabledHandles|=MindFusion.Diagramming.WinForms.Handles.Rotation;
				// The template id is stored as text but hidden by the transparent text colour, so
				// it identifies the box without being drawn.
				templateBox.TextColor=Color.Transparent;
				templateBox.Tag=processItem;
				templateBox.Text=templateID.ToString();
				
				if(textBoxes.Count>0)
				{
					// Create a group based in the first one created (the base shape)
					MindFusion.Diagramming.WinForms.Group group=flowchart.CreateGroup(templateBox);
					// The text boxes keep their own rotation instead of turning with the master.
					group.FollowMasterRotation=false;
					group.AutoDeleteItems=true;
					// With no rotation just attach it to the default points
					for(int i=0;i<textBoxes.Count;i++)
					{
						MindFusion.Diagramming.WinForms.Box box=(MindFusion.Diagramming.WinForms.Box)(textBoxes[i]);
						if(0==box.RotationAngle)
						{
							// An unrotated text box is attached across the master's whole area, 0
							// to 100 percent on both axes.
							group.AttachProportional(
								(MindFusion.Diagramming.WinForms.Node) textBoxes[i],0,0,100,100);
						}
						else
						{
							// With rotation atach to middel of the side
							group.AttachToSideMiddle(
								(MindFusion.Diagramming.WinForms.Node) textBoxes[i],3);
						}
					}
				}
				return templateBox;
			}
			// Old rendering for version 1
			Box box2=CreateBox(x,y,width,height,flowchart,affectRouting);
			box2.ZIndex=1;

			box2.Style=MindFusion.Diagramming.WinForms.BoxStyle.Rectangle;
			box2.HandlesStyle=MindFusion.Diagramming.WinForms.HandlesStyle.All;
			box2.FillColor=Color.Transparent;
			box2.ShadowColor=Color.Transparent;
			box2.Transparent=true;
			box2.TextColor=Color.Transparent;
			box2.Tag=processItem;
			box2.Text="*"+templateID;
			
			return box2;
		}

		/// <summary>
		/// The returned array lists one shape per visible Text element first, in document order,
		/// and the combined Element and Decoration shape last. It returns null unless Version is 2.
		/// </summary>
		public object[] GetShapes(int templateID)
		{
			ArrayList shapes=new ArrayList();
			if(this.Version!=2)
				return null;
			ArrayList templates=new ArrayList();
			ArrayList templatesTexts=new ArrayList();
			// Do not apply group rendering for default size
			// Get the scale factors for the groups
			CalculateGroupScalingFactors(this.SvgRenderHelper);
			// Set the default scaling factor for default rendering
			this.SvgRenderHelper.ScaleX=100f/this.ViewPort.Width;
			this.SvgRenderHelper.ScaleY=100f/this.ViewPort.Height;
			foreach(SvgElement svgElement in this.InnerList)
			{
				if(svgElement.IsVisible(this.SvgRenderHelper))
				{
					if(svgElement.Type=="Element")
					{
						templates.AddRange(svgElement.Render(this.SvgRenderHelper));
					}
					else if(svgElement.Type=="Decoration")
					{
						templatesTexts.AddRange(svgElement.Render(this.SvgRenderHelper));
					}
					else if(svgElement.Type=="Text")
					{
						ArrayList tplTxt=new ArrayList();
						tplTxt.AddRange(svgElement.Render(this.SvgRenderHelper));
						ElementTemplate[] elTpltTxts=new ElementTemplate[tplTxt.Count];
						for(int i=0;i<tplTxt.Count;i++)
						{
							elTpltTxts[i]=(ElementTemplate)tplTxt[i];
						}
						shapes.Add(new ShapeTemplate(elTpltTxts,new ElementTemplate[]{},elTpltTxts,FillMode.Winding,templateID.ToString()+":"+svgElement.Id));
					}
				}
			}
			ElementTemplate[] elTplt=new ElementTemplate[templates.Count];
			for(int i=0;i<templates.Count;i++)
				elTplt[i]=(ElementTemplate)templates[i];
		
			ElementTemplate[] elTpltS=new ElementTemplate[templatesTexts.Count];
			for(int i=0;i<templatesTexts.Count;i++)
				elTpltS[i]=(ElementTemplate)templatesTexts[i];

			
			ShapeTemplate shapeTemplate=new ShapeTemplate(elTplt,elTpltS,new ElementTemplate[]{},FillMode.Winding,templateID.ToString());
			shapes.Add(shapeTemplate);
			ShapeTemplate[] shp=new ShapeTemplate[shapes.Count];
			for(int i=0;i<shp.Length;i++)
			{
				shp[i]=(ShapeTemplate)shapes[i];
			}
			return shp;
			}

		/// <summary>
		/// Search is depth-first in document order, checking each element before descending into a
		/// group. The first match is returned, and null if there is none.
		/// </summary>
		public SvgElement GetElementById(string id)
		{
			for(int i=0;i<this.Count;i++)
			{
				SvgElement ele=this[i];
				if(ele.Id==id)
				{
					return ele;
				}
				if(ele is SvgGroup)
				{
					
					ele=(ele as SvgGroup).GetElementById(id);
					if(ele!=null)
					{
						return ele;
					}
				}
			}
			return null;
		}
		/// <summary>
		/// The fill comes from the first element that has one. An element marked
		/// background-transparent yields Color.Transparent.
		/// </summary>
		public Color GetDefaultBackgroundColor()
		{
			Color backgroundColor=System.Drawing.Color.Empty;
			foreach(SvgElement svgElement in this.InnerList)
			{
				backgroundColor=this.GetElementColor(svgElement,backgroundColor,STYLE_FILL);
				if(System.Drawing.Color.Empty!=backgroundColor)
				{
					break;
				}
			}
			return backgroundColor;
		}
		public Color GetDefaultFrameColor()
		{
			Color frameColor=System.Drawing.Color.Empty;
			foreach(SvgElement svgElement in this.InnerList)
			{
				// Version 1 documents keep the frame colour in the "stroke" style, and later
				// versions keep it in "frame".
				if(this.Version<2)
				{
					frameColor=this.GetElementColor(svgElement,frameColor,STYLE_STROKE);
				}
				else
				{
					frameColor=this.GetElementColor(svgElement,frameColor,STYLE_FRAME);
				}
				if(System.Drawing.Color.Empty!=frameColor)
				{
					break;
				}
			}
			return frameColor;
		}
		/// <summary>
		/// Calculates and applies the needed scale factors to the groups
		/// </summary>
		/// <param name="helper">The helper be various properties needed for the rendering</param>
		/// <returns>The size of the SvgDocument based on the Svg sizes</returns>
		private SizeF CalculateGroupScalingFactors(SvgRenderHelper helper)
		{
			// See which is the view port size for the current scaling factors
			if(this.CachedScaleGroupFactor.IfEqualAssimilate(helper))
			{
				return this.CachedScaleGroupFactor.OutTargetSize;
			}
			// The current size of the Box
			SizeF currentSize=new SizeF(this.ViewPort.Width*helper.ScaleX,this.ViewPort.Height*helper.ScaleY);

			float sx=helper.ScaleX;
			float sy=helper.ScaleY;
			float sp=Math.Max(sx,sy);
			double numericWidth=0;
			EquationExpression widthEQ=null;
			double numericHeight=0;
			EquationExpression heightEQ=null;
			// First we need to know which is the max for the width and eight
			for(int i=0;i<this.InnerList.Count;i++)
			{
				SvgGroup currentGroup=this.InnerList[i] as SvgGroup;
				if(currentGroup!=null)
				{
					Equation eq=currentGroup.RightEquation.Equals("w");
					if(eq.ContainsVariable("sx"))
						eq["sx"]=sx;
					if(eq.ContainsVariable("sp"))
						eq["sp"]=sp;
					// Extents are floored to whole units, so 100.7 becomes 100 before it is
					// compared with the box size.
					double mw=Math.Floor(eq.Solve("w"));
					bool solvedBySp=false;
					if(mw>currentSize.Width)
					{
						// A value of -1 marks that some group overflowed. Further widest-group
						// tracking stops, and the final width rescale is skipped.
						numericWidth=-1;
						// Limit the maximum scale to the biggest store
						eq["w"]=currentSize.Width;
					
						if(eq.ContainsVariable("sx")&&sx>0)
						{
							eq.ClearVariableValue("sx");
							// This solves for the sx that puts the group's right edge exactly on
							// the box width. A negative solution is clamped to 0.
							sx=(float) eq.Solve("sx");
							if(sx<0)
							{
								sx=0;
								eq["sx"]=sx;
							}
							else
							{
								solvedBySp=true;
							}
							
						}
						if(false==solvedBySp)
						{
							if(eq.ContainsVariable("sp")&&sp>0)
							{
								eq.ClearVariableValue("sp");
								// When sp had to shrink, every group depends on it, so the loop
								// restarts from the first group with the new sp. This repeats
								// until no group overflows through sp.
								sp=(float) eq.Solve("sp");
								if(sp<0)
								{
									sp=0;
								}
								// Start the calculation again
								i=-1;
								continue;
							}
							else
							{
								// A group that cannot be fitted by changing a scale widens the box
								// to the group's extent instead.
								currentSize.Width=(float)mw;
							}
						}
					}
					else if(numericWidth>=0)
					{
						// Among groups that fit, the one reaching furthest right is remembered for
						// the rescale after the loop.
						if(mw>numericWidth)
						{
							numericWidth=mw;
							widthEQ=currentGroup.RightEquation;
						}
					}
					
					eq=currentGroup.BottomEquation.Equals("h");
					if(eq.ContainsVariable("sy"))
						eq["sy"]=sy;
					if(eq.ContainsVariable("sp"))
						eq["sp"]=sp;
					double mh=Math.Floor(eq.Solve("h"));
					solvedBySp=false;
					if(mh>currentSize.Height)
					{
						// Limit the maximum scale to the biggest store
						eq["h"]=currentSize.Height;
					
						numericHeight=-1;
					
						if(eq.ContainsVariable("sy")&&sy>0)
						{
							eq.ClearVariableValue("sy");
							sy=(float) eq.Solve("sy");
							if(sy<0)
							{
								sy=0;
								eq["sy"]=sy;
							}
							else
							{
								solvedBySp=true;
							}
						}
						// Unlike the width branch, sp is re-solved here even when sy already
						// fitted. This branch only resets i, so the restart happens through the
						// loop increment.
						if(eq.ContainsVariable("sp")&&sp>0)
						{
							eq.ClearVariableValue("sp");
							sp=(float) eq.Solve("sp");
							if(sp<0)
							{
								sp=0;
							}
							i=-1;
						}
						else
						{
							if(false==solvedBySp)
							{
								currentSize.Height=(float)mh;
							}
						}
					}
					else if(numericHeight>=0)
					{
						if(mh>numericHeight)
						{
							numericHeight=mh;
							heightEQ=currentGroup.BottomEquation;
						}
					}
				}
			}
			// Now that we know that we need to resize the shape recalculate the scaling factors for the groups
			if((numericWidth>0)&&(numericWidth<currentSize.Width)&&widthEQ.ContainsVariable("sx"))
			{
				Equation eqW=widthEQ.Equals("w");
				if(eqW.ContainsVariable("sp"))
					eqW["sp"]=1;
				//first we learn what would happen with a scaling of x= 1
				eqW["sx"]=1;
				eqW.ClearVariableValue("w");
				// difX is the gap between the view port width and the group's right edge at unit
				// scale. For example, a 101-wide view port with the edge at 81 gives difX 20, so
				// the equation becomes w - sx*20 = box width.
				double difX=ViewPort.Width-eqW.Solve("w");
				eqW=widthEQ.Equals("w-sx*"+difX);
				eqW["w"]=currentSize.Width;
				if(eqW.ContainsVariable("sp"))
					eqW["sp"]=sp;
				eqW.ClearVariableValue("sx");
				// The result is floored to three decimals, so 1.23456 becomes 1.234.
				sx=(float)MathUtil.Floor(eqW.Solve("sx"),3);
			}
			if((numericHeight>0)&&(numericHeight<currentSize.Height)&&heightEQ.ContainsVariable("sy"))
			{
				Equation eqH=heightEQ.Equals("h");
				if(eqH.ContainsVariable("sp"))
					eqH["sp"]=1;
				//first we learn what would happen with a scaling of x= 1
				eqH["sy"]=1;
				eqH.ClearVariableValue("h");
				double difY=ViewPort.Height-eqH.Solve("h");
				
				eqH=heightEQ.Equals("h-sy*"+difY);
				eqH["h"]=currentSize.Height;
				
				if(eqH.ContainsVariable("sp"))
					eqH["sp"]=sp;
				eqH.ClearVariableValue("sy");
				sy=(float)MathUtil.Floor(eqH.Solve("sy"),3);
			}
			// The cache stores both the input scales and the adjusted ones, so a later call with
			// the same input can skip the work.
			this.CachedScaleGroupFactor=new ScaleGroupFactor(helper.ScaleX,helper.ScaleY,sx,sy,sp,currentSize);
			helper.ProportionalScale=sp;
			helper.ScaleX=sx;
			helper.ScaleY=sy;
			return currentSize;
		}
		#region Conversion routines
		/// <summary>
		/// Updates all the SvgElements document to point to the document
		/// </summary>
		private void UpdateElementDocumentReference()
		{
			foreach(SvgElement svgElement in this.InnerList)
			{
				svgElement.Document=this;
				if(svgElement is SvgGroup)
				{
					SvgGroup svgGroup=svgElement as SvgGroup;
					// A link naming an unknown group resolves to null. Links are only resolved
					// between top-level groups.
					if(svgGroup.AnchorXLink!=null)
					{
						svgGroup.AnchorXGroup=this[svgGroup.AnchorXLink];
					}
					if(svgGroup.AnchorYLink!=null)
					{
						svgGroup.AnchorYGroup=this[svgGroup.AnchorYLink];
					}
					if(svgGroup.ScaleFactorXLink!=null)
					{
						svgGroup.ScaleFactorXGroup=this[svgGroup.ScaleFactorXLink];
					}
					if(svgGroup.ScaleFactorYLink!=null)
					{
						svgGroup.ScaleFactorYGroup=this[svgGroup.ScaleFactorYLink];
					}
				}
			}
		}
		#endregion
		#region Helpers
	
		/// <summary>
		/// Helper method to get the colors of the elements
		/// </summary>
		/// <param name="element">The element that contains the info on colors</param>
		/// <param name="color">The color already found if any</param>
		/// <param name="type">What style are you looking for</param>
		/// <returns>A determinate color</returns>
		private Color GetElementColor(SvgElement element,Color color,string type)
		{
			// Transparency applies only to the fill lookup and overrides any colour found earlier.
			if(element.BackgroundTransparent&&STYLE_FILL.Equals(type))
			{
				color=System.Drawing.Color.Transparent;
			}
			// A colour that is already set is kept, which makes the first element to supply a
			// colour win.
			if(System.Drawing.Color.Empty==color)
			{
				color=ImageUtil.ParseColor(element.Styles[type]);
			}
			return color;
		}

		/// <summary>
		/// Creates a new box for the flowchart
		/// </summary>
		/// <param name="x">The x position</param>
		/// <param name="y">The y position</param>
		/// <param name="width">The width for the node</param>
		/// <param name="height">The height for the node</param>
		/// <param name="flowchart">The FlowChart where the box belongs</param>
		private static MindFusion.Diagramming.WinForms.Box CreateBox(float x,float y,float width,float height ,MindFusion.Diagramming.WinForms.FlowChart flowchart, bool affectRouting)
		{
			MindFusion.Diagramming.WinForms.Box box=new MindFusion.Diagramming.WinForms.Box(flowchart);
			// Obstacle boxes are avoided when links are routed.
			box.Obstacle=affectRouting;

			box.BoundingRect=new RectangleF(x,y,width,height);
			// The box is added to the diagram at once, honouring the chart's select-after-create
			// setting.
			flowchart.Add(box, flowchart.SelectAfterCreate);

			return box;
		}
#endregion
		#region Implementation of IXmlSerializable
		/// <summary>
		/// Reads the XML of the document
		/// </summary>
		/// <param name="reader">Stream for reading the xml file</param>
		protected void ReadXml(XmlReader reader)
		{
			// The serializer calls this with the reader already on the root element, so the
			// current node is handled before Read moves on. A do-while keeps the root's
			// attributes.
			do
			{
				if(reader.NodeType==XmlNodeType.Element)
				{
					if(reader.Name=="svg")
					{
						if(reader.GetAttribute("version")!=null)
						{
							// Version, rect x and rect y are parsed as integers with the current
							// culture, so a value such as "1.5" throws.
							this.Version=Int32.Parse(reader.GetAttribute("version"));
						}
						if(reader.GetAttribute("width")!=null)
						{
							this.Width=SvgDocument.getFloatAttribute(reader,"width");
						}
						if(reader.GetAttribute("height")!=null)
						{
							this.Height=SvgDocument.getFloatAttribute(reader,"height");
						}
					}
					if(reader.Name=="polyline")
					{
						SvgPolyline svgPolyline=new SvgPolyline();
						if(reader.GetAttribute("points")!=null)
						{
							svgPolyline.Points=reader.GetAttribute("points");
						}
						if(reader.GetAttribute("style")!=null)
						{
							svgPolyline.Style=reader.GetAttribute("style");
						}
						if(reader.GetAttribute("type")!=null)
						{
							svgPolyline.Type=reader.GetAttribute("type");
						}
						// Attributes are matched by the literal prefixed name "pm:...", so the
						// prefix itself must be "pm" in the file.
						if(reader.GetAttribute("pm:backgroundTransparent")!=null)
						{
							svgPolyline.BackgroundTransparent=
								Boolean.Parse(reader.GetAttribute("pm:backgroundTransparent"));
						}
						if(reader.GetAttribute("pm:useDefaultBackground")!=null)
						{
							svgPolyline.UseDefaultBackground=
								Boolean.Parse(reader.GetAttribute("pm:useDefaultBackground"));
						}
						if(reader.GetAttribute("id")!=null)
						{
							svgPolyline.Id=reader.GetAttribute("id");
						}
						if(reader.GetAttribute("angle")!=null)
						{
							svgPolyline.Angle=reader.GetAttribute("angle");
						}
						this.Add(svgPolyline);
					}
					if(reader.Name=="rect")
					{
						SvgRect svgRect=new SvgRect();
						if(reader.GetAttribute("x")!=null)
						{
							svgRect.X=SvgDocument.getFloatAttribute(reader,"x");
						}
						if(reader.GetAttribute("y")!=null)
						{
							svgRect.Y=SvgDocument.getFloatAttribute(reader,"y");
						}
						if(reader.GetAttribute("width")!=null)
						{
							svgRect.Width=SvgDocument.getFloatAttribute(reader,"width");
						}
						if(reader.GetAttribute("height")!=null)
						{
							svgRect.Height=SvgDocument.getFloatAttribute(reader,"height");
						}
						if(reader.GetAttribute("rx")!=null)
						{
							svgRect.RadiusX=SvgDocument.getFloatAttribute(reader,"rx");
						}
						if(reader.GetAttribute("ry")!=null)
						{
							svgRect.RadiusY=SvgDocument.getFloatAttribute(reader,"ry");
						}
						if(reader.GetAttribute("type")!=null)
						{
							svgRect.Type=reader.GetAttribute("type");
						}
						if(reader.GetAttribute("style")!=null)
						{
							svgRect.Style=reader.GetAttribute("style");
						}
						if(reader.GetAttribute("pm:backgroundTransparent")!=null)
						{
							svgRect.BackgroundTransparent=
								Boolean.Parse(reader.GetAttribute("pm:backgroundTransparent"));
						}
						if(reader.GetAttribute("pm:useDefaultBackground")!=null)
						{
							svgRect.UseDefaultBackground=
								Boolean.Parse(reader.GetAttribute("pm:useDefaultBackground"));
						}
						if(reader.GetAttribute("id")!=null)
						{
							svgRect.Id=reader.GetAttribute("id");
						}
						if(reader.GetAttribute("angle")!=null)
						{
							svgRect.Angle=reader.GetAttribute("angle");
						}
						this.Add(svgRect);
					}
					if(reader.Name=="path")
					{
						SvgPath svgPath=new SvgPath();
						if(reader.GetAttribute("d")!=null)
						{
							svgPath.Data=reader.GetAttribute("d");
						}
						if(reader.GetAttribute("style")!=null)
						{
							svgPath.Style=reader.GetAttribute("style");
						}
						if(reader.GetAttribute("pm:backgroundTransparent")!=null)
						{
							svgPath.BackgroundTransparent=
								Boolean.Parse(reader.GetAttribute("pm:backgroundTransparent"));
						}
						if(reader.GetAttribute("pm:useDefaultBackground")!=null)
						{
							svgPath.UseDefaultBackground=
								Boolean.Parse(reader.GetAttribute("pm:useDefaultBackground"));
						}
						if(reader.GetAttribute("type")!=null)
						{
							svgPath.Type=reader.GetAttribute("type");
						}
						if(reader.GetAttribute("id")!=null)
						{
							svgPath.Id=reader.GetAttribute("id");
						}
						if(reader.GetAttribute("angle")!=null)
						{
							svgPath.Angle=reader.GetAttribute("angle");
						}
						this.Add(svgPath);
					}
				}
			}
			while(reader.Read());
		}
		/// <summary>
		/// Writes the XML content for the SvgDocument
		/// </summary>
		/// <param name="writer">Stream to write the xml file</param>
		protected void WriteXml(XmlWriter writer)
		{
			
			// Numbers are written with the current culture's ToString.
			writer.WriteAttributeString("version", this.Version.ToString());
			writer.WriteAttributeString("width", this.Width.ToString());
			writer.WriteAttributeString("height", this.Height.ToString());
			// The pm: attributes below are written by their literal names, so the prefix is declared here.
			writer.WriteAttributeString("xmlns", "pm", null, mkNs);

			object type=null;
			for(int i=0;i<this.InnerList.Count;i++)
			{
				type=this.InnerList[i];
				if(type is SvgPolyline)
				{
					SvgPolyline svgPolyline=(SvgPolyline)type;
					writer.WriteStartElement("polyline");
					if(svgPolyline.Points!=null)
					{
						writer.WriteAttributeString("points", svgPolyline.Points);
					}
					if(svgPolyline.Type!=null)
					{
						writer.WriteAttributeString("type", svgPolyline.Type);
					}
					if(svgPolyline.Style!=null)
					{
						writer.WriteAttributeString("style", svgPolyline.Style);
					}
					if(svgPolyline.BackgroundTransparent.ToString()!=null)
					{
						writer.WriteAttributeString("pm:backgroundTransparent", svgPolyline.BackgroundTransparent.ToString());
					}
					if(svgPolyline.Angle!=null)
					{
						writer.WriteAttributeString("angle", svgPolyline.Angle);
					}
					if(svgPolyline.Id!=null)
					{
						writer.WriteAttributeString("id", svgPolyline.Id);
					}
					if(svgPolyline.UseDefaultBackground.ToString()!=null)
					{
						writer.WriteAttributeString("pm:useDefaultBackground", svgPolyline.UseDefaultBackground.ToString());
					}
					writer.WriteEndElement();
				}
				// Exact type: polylines, rects, circles and ellipses derive from SvgPath and must not be written again as paths.
				if(type.GetType()==typeof(SvgPath))
				{
					SvgPath svgPath=(SvgPath)type;
					writer.WriteStartElement("path");
					if(svgPath.Data!=null)
					{
						writer.WriteAttributeString("d", svgPath.Data);
					}
					if(svgPath.Angle!=null)
					{
						writer.WriteAttributeString("angle", svgPath.Angle);
					}
					if(svgPath.Style!=null)
					{
						writer.WriteAttributeString("style", svgPath.Style);
					}
					if(svgPath.Type!=null)
					{
						writer.WriteAttributeString("type", svgPath.Type);
					}
					if(svgPath.Id!=null)
					{
						writer.WriteAttributeString("id", svgPath.Id);
					}
					if(svgPath.UseDefaultBackground.ToString()!=null)
					{
						writer.WriteAttributeString("pm:useDefaultBackground", svgPath.UseDefaultBackground.ToString());
					}
					if(svgPath.BackgroundTransparent.ToString()!=null)
					{
						writer.WriteAttributeString("pm:backgroundTransparent", svgPath.BackgroundTransparent.ToString());
					}
					writer.WriteEndElement();
				}
				if(type is SvgRect)
				{
					SvgRect svgRect=(SvgRect)type;
					writer.WriteStartElement("rect");
					if(svgRect.Angle!=null)
					{
						writer.WriteAttributeString("angle", svgRect.Angle);
					}
					if(svgRect.Id!=null)
					{
						writer.WriteAttributeString("id", svgRect.Id);
					}
					if(svgRect.X.ToString()!=null)
					{
						writer.WriteAttributeString("x", svgRect.X.ToString());
					}
					if(svgRect.Y.ToString()!=null)
					{
						writer.WriteAttributeString("y", svgRect.Y.ToString());
					}
					if(svgRect.RadiusX.ToString()!=null)
					{
						writer.WriteAttributeString("rx", svgRect.RadiusX.ToString());
					}
					if(svgRect.RadiusY.ToString()!=null)
					{
						writer.WriteAttributeString("ry", svgRect.RadiusY.ToString());
					}
					if(svgRect.Height.ToString()!=null)
					{
						writer.WriteAttributeString("height", svgRect.Height.ToString());
					}
					if(svgRect.Width.ToString()!=null)
					{
						writer.WriteAttributeString("width", svgRect.Width.ToString());
					}
					if(svgRect.UseDefaultBackground.ToString()!=null)
					{
						writer.WriteAttributeString("pm:useDefaultBackground", svgRect.UseDefaultBackground.ToString());
					}
					if(svgRect.BackgroundTransparent.ToString()!=null)
					{
						writer.WriteAttributeString("pm:backgroundTransparent", svgRect.BackgroundTransparent.ToString());
					}
					if(svgRect.Style!=null)
					{
						writer.WriteAttributeString("style", svgRect.Style);
					}
					if(svgRect.Type!=null)
					{
						writer.WriteAttributeString("type", svgRect.Type);
					}
					writer.WriteEndElement();
				}
			}
		}
		#region IXmlSerializable Members

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		
		void System.Xml.Serialization.IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
		{
			this.ReadXml(reader);
		}

		void System.Xml.Serialization.IXmlSerializable.WriteXml(System.Xml.XmlWriter writer)
		{
			this.WriteXml(writer);
		}

		#endregion

		#region Helpers
		/// <summary>
		/// Both '.' and ',' are turned into the current culture's decimal separator before parsing.
		/// For example, "2.5" in a culture that uses ',' becomes "2,5" and parses as 2.5. A missing
		/// attribute throws, so callers check for it first.
		/// </summary>
		private static float getFloatAttribute(XmlReader reader,string attribute)
		{
			string height=reader.GetAttribute(attribute);
			height=height.Replace('.',NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]);
			height=height.Replace(',',NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0]);
			return Single.Parse(height,NumberStyles.Float);
		}

		#endregion
		#endregion
	}
}
