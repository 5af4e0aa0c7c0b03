/*
 * Converts a map saved in the older ProcessMap XML format into items and arrows on a MindFusion
 * flow chart, returning messages about what could not be carried over. Positions and sizes are
 * converted through the flow chart given to the constructor, while items and arrows are created on
 * the chart passed to LoadOldMap. Old template ids are translated through the SymbolTranslation
 * from DataFactory, templates come from DataFactory's template list, and links are rebuilt as
 * ProcessItemLink strings. Items are converted first and indexed by their old id, so that
 * connector lines can then find both of their ends.
 */
using System;
using System.Collections;
using System.Drawing;
using MindFusion.Diagramming.WinForms;
using MindFusion.Diagramming;

using ProcessMapEditor.Data.MapItems;
using ProcessMapEditor.Data.Templates;

namespace ProcessMapEditor.Data.V2
{
	/// <summary>
	/// Summary description for ProcessMapConversionUtil.
	/// </summary>
	public class ProcessMapConversionUtil
	{
		private MindFusion.Diagramming.WinForms.FlowChart _flowChart;
		private ProcessMapEditor.Data.V2.Conversion.SymbolTranslation _SymbolTranslation;
		private ProcessItemConnector[] _connectors;
		/// <summary>
		/// Set by LoadTemplates; GetTemplateById reads it, so LoadTemplates has to run first.
		/// </summary>
		private ProcessMapItemTemplateList _symbolTemplates;

		[System.CLSCompliant(false)]
		public ProcessMapConversionUtil(MindFusion.Diagramming.WinForms.FlowChart flowChart)
		{
			this._flowChart = flowChart;
		}

		private ProcessMapEditor.Data.V2.Conversion.SymbolTranslation SymbolTranslation
		{
			get
			{
				// Fetched from DataFactory on first read and kept for the life of this object.
				if(null == _SymbolTranslation)
				{
					_SymbolTranslation = _SymbolTranslation = DataFactory.Instance.SymbolTranslation;
				}
				return _SymbolTranslation;
			}
			set
			{
				_SymbolTranslation = value;
			}
		}

		public int DefaultTemplateId
		{
			get
			{
				if(null == this.SymbolTranslation)
				{
					this.SymbolTranslation = DataFactory.Instance.SymbolTranslation;
				}
				return this.SymbolTranslation.DefaultTemplateId;
			}
		}
		public ProcessItemConnector DefaultArrowStartShape
		{
			get
			{
				if(null == this._connectors)
				{
					this._connectors = ProcessItemConnector.ProcessItemConnectorArr;
				}
				ProcessItemConnector tmpDefaultStartConnector = null;
				// An exact name match returns at once; until then the last connector flagged
				// IsDefaultStartConnector is remembered as the fallback, and the first connector
				// is the last resort. A null DefaultArrowStartShape never matches, so only the
				// fallbacks apply.
				foreach(ProcessItemConnector connector in this._connectors)
				{
					if(connector.Name.Equals(this.SymbolTranslation.DefaultArrowStartShape))
					{
						return connector;
					}
					if(connector.IsDefaultStartConnector)
					{
						tmpDefaultStartConnector = connector;
					}
				}
				if(null != tmpDefaultStartConnector)
				{
					return tmpDefaultStartConnector;
				}
				return this._connectors[0];
			}
		}

		public ProcessItemConnector DefaultArrowEndShape
		{
			get
			{
				if(null == this._connectors)
				{
					this._connectors = ProcessItemConnector.ProcessItemConnectorArr;
				}
				// End shapes have no flagged fallback: a missing or unmatched name gives the first
				// connector.
				if(null != this.SymbolTranslation.DefaultArrowEndShape)
				{
					foreach(ProcessItemConnector connector in this._connectors)
					{
						if(this.SymbolTranslation.DefaultArrowEndShape.Equals(connector.Name))
						{
							return connector;
						}
					}
				}
				return this._connectors[0];
			}
		}

		[System.CLSCompliant(false)]
		public ArrayList LoadOldMap(string xmlFile, MindFusion.Diagramming.WinForms.FlowChart _chart)
		{
			ArrayList result = new ArrayList();
			LoadTemplates();
			
			ProcessMapEditor.Data.ProcessMap oldMap = ProcessMapEditor.Data.ProcessMap.LoadFromXml(xmlFile);

			Hashtable itemMap = new Hashtable();

			foreach (ProcessMapItem item in oldMap.MapItems)
			{
				// Old client coordinates are truncated to whole pixels and turned into document
				// coordinates of the constructor's flow chart.
				System.Drawing.PointF itemLocation = this.convertCoordinates(item.X, item.Y);

				int templateId = getNewTemplateId(item.TemplateId);

				// Width and height go through the same point conversion, and the resulting X and Y
				// serve as the new width and height.
				System.Drawing.PointF itemSize = this.convertCoordinates(item.Width, item.Height);

				ProcessItem newItem = new ProcessItem(
					_chart,
					this.GetTemplateById(templateId),
					itemLocation,
					itemSize.X,
					itemSize.Y
					);

				// Hashtable.Add throws on a repeated old item id, which ends the whole conversion.
				itemMap.Add(item.Id, newItem);

				// Landing on the translation's default template marks the item as unmapped, both
				// in its title and in the returned messages.
				if( this.DefaultTemplateId == newItem.ProcessMapTemplate.Id)
				{
					newItem.TitleTextBox.Text = "No valid mapping(templateId="+item.TemplateId+")"; 
					result.Add("No translation for symbol found! TemplateId = "+item.TemplateId); //##Symbol##
				}

				// Color.Empty means the old item had no color of its own, so the default
				// background declared in the old template's SVG icon is used.
				if(System.Drawing.Color.Empty == item.DefaultBackgroundColor)
				{
					newItem.Box.FillColor = item.Template.SvgIconImage.SvgDocument.GetDefaultBackgroundColor();
				}
				else
				{
					newItem.Box.FillColor = item.DefaultBackgroundColor;
				}
				
				
				newItem.Box.FrameColor = item.Template.SvgIconImage.SvgDocument.GetDefaultFrameColor();
				newItem.RotateAngle = item.Rotation;

				if(item is ConnectableMapItem)
				{
					ConnectableMapItem citem = item as ConnectableMapItem;

					if(citem is SvgSymbolMapItem)
					{
						SvgSymbolMapItem ssitem = (SvgSymbolMapItem) citem;

						// Text becomes the comment and Title the title; font, color and alignment
						// are carried over only where both the new text box and the old style
						// exist.
						newItem.CommentText = ssitem.Text;
						if ( null != newItem.CommentTextBox && null != ssitem.TextInfo )
						{
							newItem.CommentTextBox.TextFormat = this.getTextFormat(ssitem.TextInfo.Location);
							newItem.CommentTextBox.Font		  = ssitem.TextInfo.Font;
							newItem.CommentTextBox.TextColor  = ssitem.TextInfo.FontColor;
						}
						
						newItem.TitleText = ssitem.Title;
						if(  null != newItem.TitleTextBox && null != ssitem.TitleInfo )
						{
							newItem.TitleTextBox.TextFormat = this.getTextFormat(ssitem.TitleInfo.Location);
							newItem.TitleTextBox.Font		= ssitem.TitleInfo.Font;
							newItem.TitleTextBox.TextColor  = ssitem.TitleInfo.FontColor;
						}
					}
				}

				if(item is SwimlaneMapItem)
				{
					SwimlaneMapItem swItem = (SwimlaneMapItem) item;
					// A swimlane's role becomes the title, overwriting the unmapped notice if one
					// was set above.
					newItem.TitleText = swItem.Role;
				}

				// Convert the documents
				if(null != item.Documents && item.Documents.Count > 0)
				{
					if(null == newItem.Links)
					{
						newItem.Links = new ProcessItemLinks();
					}
					foreach(DocumentLink oldLink in item.Documents)
					{
						// Templates with LinksDisabled drop each document with a message naming
						// it; a null result from createLink is skipped.
						if(newItem.ProcessMapTemplate.LinksDisabled)
						{
							result.Add("Link removed since new template disallow links! "+this.getNameAndURL(oldLink)); //##Symbol##
						}
						else
						{
							ProcessItemLink newLink = createLink(oldLink);
							if(null != newLink)
							{
								newItem.Links.Add(newLink);
							}
						}
					}
				}

				// Convert the links
				if(-1 != item.ChildProcessId)
				{
					// A ChildProcessId of -1 means no child process; any other value becomes one
					// more ProcessMap link.
					if(newItem.ProcessMapTemplate.LinksDisabled)
					{
						result.Add("Link removed since new template disallow links! "+this.getNameAndURL(item)); //##Symbol##
					}
					else
					{
						ProcessItemLink link = createLink(item);
						if(null == newItem.Links)
						{
							newItem.Links = new ProcessItemLinks();
						}
						newItem.Links.Add(link);
					}
				}
			}

			// Create all the connectors
			foreach (ConnectorLine cline in oldMap.ConnectorLines)
			{
				ProcessItem start = null;
				if(itemMap.ContainsKey(cline.StartProcessMapItemId))
				{
					start = itemMap[cline.StartProcessMapItemId] as ProcessItem;
				}
				ProcessItem end = null;
				if(itemMap.ContainsKey(cline.StopProcessMapItemId))
				{
					end = itemMap[cline.StopProcessMapItemId] as ProcessItem;
				}
				// Lines whose ends are not among the converted items are dropped with a message.
				if(null == start || null == end)
				{
					result.Add("Connection removed since it's not possible to identify either startpoint or endpoint for connection"); //##Symbol##
				}
				else
				{
					int startPortId=0;
					if(start.ProcessMapTemplate is ConnectableTemplate)
					{
						ProcessMapItemConnectorTypes connectorType = cline.StartConnector.ConnectorType;
						ConnectableTemplate ctemplate = (ConnectableTemplate)start.ProcessMapTemplate;
						// The port is the index of the template connector whose type matches the
						// old start connector; the loop does not stop, so the last match wins and
						// no match leaves 0. For connectors [Top, Bottom, Left, Bottom] and type
						// Bottom the port is 3.
						for(int portCounter=0;portCounter<ctemplate.Connectors.Count;portCounter++)
						{
							if(ctemplate.Connectors[portCounter].ConnectorType == connectorType)
							{
								startPortId = portCounter;
							}
						}
					}
					int endPortId=0;
					if(end.ProcessMapTemplate is ConnectableTemplate)
					{
						ProcessMapItemConnectorTypes connectorType = cline.StopConnector.ConnectorType;
						ConnectableTemplate ctemplate = (ConnectableTemplate)end.ProcessMapTemplate;
						for(int portCounter=0;portCounter<ctemplate.Connectors.Count;portCounter++)
						{
							if(ctemplate.Connectors[portCounter].ConnectorType == connectorType)
							{
								endPortId = portCounter;
							}
						}
					}
					MindFusion.Diagramming.WinForms.Arrow newArrow = null;
					// A failing CreateArrow skips only this line, recording the exception message.
					try
					{
						newArrow = _chart.CreateArrow(
							start.Box, startPortId,
							end.Box, endPortId);
					}
					catch(Exception challe)
					{
						result.Add("Error while converting connection! : "+challe.Message); //##Symbol##
						continue;
					}
					// Both heads come from the translation's default shapes, not from the old
					// line.
					newArrow.ArrowBase = (MindFusion.Diagramming.WinForms.ArrowHead)DefaultArrowStartShape.Head;
					newArrow.ArrowHead = (MindFusion.Diagramming.WinForms.ArrowHead)DefaultArrowEndShape.Head;
					MindFusion.Diagramming.WinForms.PointCollection apoints = newArrow.ControlPoints;
					PointF tmpPnt = apoints.GetAt(0); // Only one and it's the start of the arrow
					// The arrow's own first point stays; the routing the chart created is replaced
					// by the old segments.
					apoints.Clear();
					apoints.Add(tmpPnt);
					tmpPnt = cline.Location;
					ProcessMapItemConnectorTypes currentDirection = cline.StartDirection;
					// Walking from cline.Location, each segment's end point is computed from the
					// previous one and converted to document coordinates; each old segment is also
					// given the direction it starts in, and the next direction follows from that
					// direction and its end point.
					for(int segCounter=0;segCounter<cline.Segments.Count;segCounter++)
					{
						ConnectorLineSegment oldSegment = cline.Segments[segCounter];
						oldSegment.Direction = currentDirection;
						currentDirection = ProcessMapItemConnector.CalculateNewDirection(currentDirection, oldSegment.SegmentEndPoint);
						tmpPnt = oldSegment.GetEndPoint(tmpPnt);
						apoints.Add(convertCoordinates(tmpPnt));
					}
					newArrow.UpdateFromPoints();
				}
			}
			return result;
		}

		private ProcessMapItemTemplate GetTemplateById(int id)
		{
			// DataFactory is asked only when the cached list lacks the id, and the template it
			// returns is added to that list.
			if(null == this._symbolTemplates.GetItemById(id))
			{
				this._symbolTemplates.Add(
					DataFactory.Instance.GetTemplateById(id)
					);
			}
			return this._symbolTemplates.GetItemById(id);
		}

		private void LoadTemplates()
		{
			if(null == this._symbolTemplates)
			{
				this._symbolTemplates = DataFactory.Instance.MapItemTemplates;
			}	
		}

		private System.Drawing.PointF convertCoordinates(System.Drawing.PointF oldPoint)
		{
			// Casting truncates toward zero: (12.7, -3.4) becomes (12, -3) before ClientToDoc.
			System.Drawing.Point tmpPointToConvert = new Point((int) oldPoint.X, (int) oldPoint.Y);
			return this._flowChart.ClientToDoc(tmpPointToConvert);
		}

		private System.Drawing.PointF convertCoordinates(float x, float y)
		{
			System.Drawing.Point tmpPointToConvert = new Point((int) x, (int) y);
			return this._flowChart.ClientToDoc(tmpPointToConvert);
		}

		private int getNewTemplateId(int oldTemplateId)
		{
			if(null == this.SymbolTranslation)
			{
				this.SymbolTranslation = DataFactory.Instance.SymbolTranslation;
			}
			return this.SymbolTranslation.getNewTemplateId(oldTemplateId);
		}

		private int getDefaultTemplateId()
		{
			if(null == this.SymbolTranslation)
			{
				this.SymbolTranslation = DataFactory.Instance.SymbolTranslation;
			}
			return this.SymbolTranslation.DefaultTemplateId;
		}

		private ProcessItemLink createLink(ProcessMapItem oldItem)
		{
			string linkName = oldItem.ChildProcessName;
			string target = oldItem.ChildProcessTarget;
			string URL = DataFactory.Instance.GetLinkURL(oldItem.ChildProcessId);
			// Link strings are '|' + target + '|||' + name + '|||' + URL; target _self, name Sub
			// and URL u give |_self|||Sub|||u.
			string linkstring = "|"+target+"|||"+linkName+"|||"+URL;
			ProcessItemLink newLink = new ProcessItemLink(
				linkName,
				linkstring,
				DocumentTypes.ProcessMap);

			return newLink;
		}

		private string getNameAndURL(ProcessMapItem oldItem)
		{
			string linkName = oldItem.ChildProcessName;
			string URL = DataFactory.Instance.GetLinkURL(oldItem.ChildProcessId);
			return "Name = "+linkName+", URL = "+URL;
		}

		private string getNameAndURL(DocumentLink oldLink)
		{
			string linkName = oldLink.Name;
			string URL;
			// A DocumentType left at its default value is treated like ProcessMap, so the URL
			// comes from the page id rather than UrlLink.
			if(default(DocumentTypes) == oldLink.DocumentType || DocumentTypes.ProcessMap == oldLink.DocumentType )
			{
				URL = DataFactory.Instance.GetLinkURL(oldLink.PageID);
			}
			else
			{
				URL = oldLink.UrlLink;
			}
			return "Name = "+linkName+", URL = "+URL;
		}

		public ProcessItemLink createLink(DocumentLink oldLink)
		{
			string targetName = oldLink.Target;
			string linkName = oldLink.Name;
			string URL;
			// Same URL rule as getNameAndURL(DocumentLink), so the messages and the links agree.
			if(default(DocumentTypes) == oldLink.DocumentType || DocumentTypes.ProcessMap == oldLink.DocumentType )
			{
				URL = DataFactory.Instance.GetLinkURL(oldLink.PageID);
			}
			else
			{
				URL = oldLink.UrlLink;
			}
			string linkString = "|"+targetName+"|||"+linkName+"|||"+URL;
			ProcessItemLink newLink = new ProcessItemLink(
				oldLink.Name,
				linkString,
				oldLink.DocumentType);
			return newLink;
		}

		private StringFormat getTextFormat(ProcessMapTextInfoLocation location)
		{
			StringFormat sformat = new StringFormat();
			// Always centered vertically; a location other than Left, Center or Right keeps
			// StringFormat's default horizontal alignment, Near.
			sformat.LineAlignment = StringAlignment.Center;

			if( ProcessMapTextInfoLocation.Left == location )
			{
				sformat.Alignment = StringAlignment.Near;
			}
			else if (ProcessMapTextInfoLocation.Center == location )
			{
				sformat.Alignment = StringAlignment.Center;
			}
			else if (ProcessMapTextInfoLocation.Right == location )
			{
				sformat.Alignment = StringAlignment.Far;
			}
			return sformat;
		}
	}
}
