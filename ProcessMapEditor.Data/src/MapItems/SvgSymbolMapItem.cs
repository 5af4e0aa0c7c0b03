/*
 * A map item drawn from its SvgSymbolTemplate's SVG image, with a text and a title written over
 * it. A child process or any attached document selects the template's shadow image when one
 * exists, otherwise its plain image. Text and title styles are per-item clones of the template's,
 * and each render scales both the SVG and the text by the RenderHelper's factors.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

using Se.AlteTec.Drawing.Svg;

using ProcessMapEditor.Data.Templates;

namespace ProcessMapEditor.Data.MapItems
{
	/// <summary>
	/// Summary description for SvgSymbolMapItem.
	/// </summary>
	public class SvgSymbolMapItem : ConnectableMapItem, ISvgImageItem
	{
		private string _text;
		public string Text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
			}
		}

		private string _title;
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		[XmlIgnore]
		public bool ShowShadowImage
		{
			get
			{
				// A ChildProcessId of zero or below counts as no child process.
				return ChildProcessId > 0 || Documents.Count > 0;
			}
		}

		[XmlIgnore]
		public override ProcessMap ProcessMap
		{
			get
			{
				return base.ProcessMap;
			}
			set
			{
				base.ProcessMap = value;
				
				//update connectors
				for (int i = 0; i < this.Connectors.Count; i++)
				{
					// Runs on every map assignment, so connectors that came in through the
					// Connectors setter, as from deserialization, point back at this item.
					this.Connectors[i].Parent = this;
				}
			}
		}

		private ProcessMapTextInfo _textInfo;
		[XmlIgnore]
		public ProcessMapTextInfo TextInfo
		{
			get
			{
				// A copy of the template's, made on first read and excluded from XML, so a font set
				// on one item leaves the other items of the template as they are.
				if(_textInfo == null)
				{
					_textInfo = (ProcessMapTextInfo)this.SvgSymbolTemplate.TextInfo.Clone();
				}
				return _textInfo;
			}
		}

		private ProcessMapTextInfo _titleInfo;
		[XmlIgnore]
		public ProcessMapTextInfo TitleInfo
		{
			get
			{
				// Cloned on first read, like TextInfo, so a title style changed on this item stays
				// on this item.
				if(_titleInfo == null)
				{
					_titleInfo = (ProcessMapTextInfo)this.SvgSymbolTemplate.TitleInfo.Clone();
				}
				return _titleInfo;
			}
		}

		private ProcessMapSvgInfo CurrentSvgInfo
		{
			get
			{
				// The image objects belong to the template and are shared between its items, so
				// this item's RenderHelper is written into the chosen one on every read, just
				// before use.
				if(ShowShadowImage && SvgSymbolTemplate.SvgShadowImage != null)
				{
					//assure render helper
					SvgSymbolTemplate.SvgShadowImage.SvgRenderHelper = RenderHelper;
					return SvgSymbolTemplate.SvgShadowImage;
				}
				else if(SvgSymbolTemplate.SvgImage != null)
				{
					//assure render helper
					SvgSymbolTemplate.SvgImage.SvgRenderHelper = RenderHelper;
					return SvgSymbolTemplate.SvgImage;
				}
				else
				{
					return null;
				}
			}
		}

		public ProcessMapSvgInfo BoundingSvgInfo
		{
			get
			{
				return CurrentSvgInfo;
			}
		}

		public SvgSymbolTemplate SvgSymbolTemplate
		{
			get
			{
				return this.Template as SvgSymbolTemplate;
			}
		}

		[Obsolete("This constructor is only used by serialization", false)]
		public SvgSymbolMapItem()
		{
			// Only used by serialization!!
		}
		public SvgSymbolMapItem(ProcessMap map, SvgSymbolTemplate template) : base (map, template)
		{
		}

		public override void Render(Graphics g, System.Drawing.PointF offset)
		{
			// Drawn size used to lay out the text: a 100 x 40 item at ScaleX 2 and ScaleY 1.5
			// gives 200 x 60.
			SizeF scaledSize = new SizeF(
				this.Size.Width*RenderHelper.ScaleX,
				this.Size.Height*RenderHelper.ScaleY);

			this.CurrentSvgInfo.Render(g, offset, RenderHelper.ScaleX, RenderHelper.ScaleY);

			DrawText(g, this._text, TextInfo, scaledSize, offset,this.CurrentSvgInfo);
			DrawText(g, this._title, TitleInfo, scaledSize, offset, this.CurrentSvgInfo);
		}
	}
}
