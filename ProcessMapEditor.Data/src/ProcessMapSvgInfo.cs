/*
 * Refers to an SVG image by name and loads it on demand. On first use, the XML text is fetched
 * through DataFactory.GetSvgXmlData and parsed into an SvgDocument, and both are cached for later
 * calls. Only ImageName is written to XML. Every Render overload ends in SvgDocument.Render,
 * taking either explicit scale factors or a target size that is turned into scales against the
 * document's view port.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Se.AlteTec.Drawing.Svg;
using Se.AlteTec.Drawing.Svg.Elements;
using System.ComponentModel;

namespace ProcessMapEditor.Data
{
	[DefaultProperty("ImageName")]
	public class ProcessMapSvgInfo
	{
		private string _imageXmlData;
		private string _imageName;
		private SvgDocument _svgDocument;

		[Browsable(false)]
		[XmlIgnore]
		private string ImageXmlData
		{
			get
			{
				if (_imageXmlData == null)
				{
					// Fetched once; a later change to ImageName does not reload the cached text or
					// document.
					_imageXmlData = DataFactory.GetSvgXmlData(ImageName);
				}
				return _imageXmlData;
			}
		}

		[Category("Data")]
		[XmlAttribute("imageName")]
		public string ImageName
		{
			get
			{
				return _imageName;
			}
			set
			{
				_imageName = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public SvgDocument SvgDocument
		{
			get
			{
				if (_svgDocument == null)
				{
					try
					{
						// If parsing throws, the field stays null, so the next access tries again.
						_svgDocument = SvgDocument.GetFromXml(ImageXmlData);
					}
					catch (Exception ex)
					{
						// Only the message is carried into the ApplicationException, not the
						// original exception object.
						throw new ApplicationException(ex.Message);
					}
				}
				return _svgDocument;
			}
		}

		[Browsable(false)]
		[XmlIgnore]
		public SvgRenderHelper SvgRenderHelper
		{
			get
			{
				return this.SvgDocument.SvgRenderHelper;
			}
			set
			{
				this.SvgDocument.SvgRenderHelper = value;
			}
		}

		[XmlIgnore]
		[Browsable(false)]
		public System.Drawing.SizeF ViewPortSize
		{
			get
			{
				return this.SvgDocument.ViewPort;
			}
		}
		
		[XmlIgnore]
		public System.Drawing.PointF[] PathPoints
		{
			get
			{
				return this.SvgDocument.PathPoints;
			}
		}

		public ProcessMapSvgInfo()
		{
		}

		public ProcessMapSvgInfo(string imageName)
		{
			_imageName = imageName;
		}

		public SvgElement GetElementById(string id)
		{
			return SvgDocument.GetElementById(id);
		}


		public void Render(Graphics g, PointF location)
		{
			// Scale factors of 1 draw the image at its view-port size; two floats without a bool
			// select the scale overload, not the size one.
			this.Render(g, location, 1f, 1f);
		}

		public void Render(Graphics g, PointF location, SizeF size, bool keepAspectConstraint)
		{
			this.Render(g, location, size.Width, size.Height, keepAspectConstraint);
		}

		public void Render(Graphics g, PointF location, float width, float height, bool keepAspectConstraint)
		{
			// Example: a 100 by 50 view port and a 200 by 200 target give scaleX 2 and scaleY 4;
			// with keepAspectConstraint both become 2, so the image fits inside the target.
			float scaleX = (float)width / ViewPortSize.Width;
			float scaleY = (float)height / ViewPortSize.Height;

			if (keepAspectConstraint)
			{
				scaleX = scaleY = (float)Math.Min(scaleX, scaleY);
			}

			Render(g, location, scaleX, scaleY);
		}

		public void Render(Graphics g, PointF location, float scaleX, float scaleY)
		{
			SvgDocument.Render(g, location, scaleX, scaleY);
		}

		public override string ToString()
		{
			return ImageName;
		}
	}
}
