using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Se.AlteTec.Drawing
{
	public class ImageUtil
	{

		#region Resize image

		/// <summary>
		/// A fixed "." decimal separator keeps number text independent of the current culture.
		/// </summary>
		private static NumberFormatInfo _simpleNumberFormatInfo;
		
		private static NumberFormatInfo SimpleNumberFormatInfo
		{
			get
			{
				if(_simpleNumberFormatInfo == null)
				{
					_simpleNumberFormatInfo = new NumberFormatInfo();
					_simpleNumberFormatInfo.NumberDecimalSeparator = ".";
					_simpleNumberFormatInfo.NumberGroupSeparator = " ";
				}
				return _simpleNumberFormatInfo;
			}
		}
		#endregion Resize image

		private ImageUtil()
		{
		}

		/// <summary>
		/// Resizes an image file and creates a new image which is saved in the destination
		/// file.
		/// </summary>
		/// <param name="srcFile">The FileInfo object of the source file.</param>
		/// <param name="dstFile">The FileInfo object of the destination file.</param>
		/// <param name="width">Where to fit the image to.</param>
		/// <param name="height">Where to fit the image to.</param>
		/// <param name="restrainProportions">True if it should limit the new image inside its size.
		/// Otherwise it will adjust the proportions of the image.</param>
		/// <returns>True if succeded</returns>
		public static bool ResizeImage(System.IO.FileInfo srcFile, System.IO.FileInfo dstFile, int width, int height, bool restrainProportions)
		{
			return ResizeImage(srcFile.FullName, dstFile.FullName, width, height, restrainProportions);
		}

		/// <summary>
		/// Resizes an image file and creates a new image which is saved in the destination
		/// file.
		/// </summary>
		/// <param name="srcFile">The source file.</param>
		/// <param name="dstFile">The destination file.</param>
		/// <param name="width">Where to fit the image to.</param>
		/// <param name="height">Where to fit the image to.</param>
		/// <param name="restrainProportions">True if it should limit the new image inside its size.
		/// Otherwise it will adjust the proportions of the image.</param>
		/// <returns>True if succeded</returns>
		public static bool ResizeImage(string srcFile, string dstFile, int width, int height, bool restrainProportions)
		{
			// Any failure, including a missing file or an unknown format, is reported only as
			// false.
			try
			{
				Image img = Image.FromFile(srcFile);
				{
					// When the size is unchanged, the same image object comes back. It is then
					// disposed once, as img.
					Image resImg = ResizeImage(img, width, height, restrainProportions);
					resImg.Save(dstFile, img.RawFormat);
					resImg.Dispose();
					img.Dispose();
					return true;
				}
			}
			catch(Exception)
			{
			}

			return false;
		}

		/// <summary>
		/// Resizes an image and returns the resized image from which the costless can be disposed.
		/// </summary>
		/// <param name="img">The image which will be resized.</param>
		/// <param name="width">Where ti fit the image to.</param>
		/// <param name="height">Where to fit the image to.</param>
		/// <param name="restrainProportions">True if it should limit the new image inside its size.
		/// Otherwise it will adjust the proportions of the image.</param>
		/// <returns>An new image which fits within param width and height</returns>
		public static Image ResizeImage(Image img, int width, int height, bool restrainProportions)
		{
			// A width or height of zero or less keeps the original dimension.
			if(width <= 0)
			{
				width = img.Width;
			}
			if(height <= 0)
			{
				height = img.Height;
			}
			if(width == img.Width && height == img.Height)
			{
				// Returns the input itself and not a copy, so the caller must not dispose both.
				return img;
			}

			if(restrainProportions)
			{
				// Fits inside width x height. For example, 400x200 into 100x100 gives 100x50.
				double imageRatio = (double)img.Width / img.Height;
				double newImageRatio = (double)width / height;
				if(imageRatio > newImageRatio)
				{
					// The image is wider than new image
					height = (int)((double)width / img.Width * img.Height);
				}
				else
				{
					width = (int)((double)height / img.Height * img.Width);
				}
			}

			Bitmap bmpResized = new Bitmap(width, height);
			Graphics g = Graphics.FromImage(bmpResized);
			g.DrawImage(img, 0, 0, width, height);
			g.Dispose();

			return bmpResized;
		}

		/// <summary>
		/// Get image size for a file
		/// </summary>
		/// <param name="srcFile">Image file</param>
		/// <returns>A size that corresponds the image size in the file</returns>
		public static Size GetImageSize(string srcFile)
		{
			Image img = null;
			try
			{
				img = Image.FromFile(srcFile);
				return img.Size;
			}
			catch
			{
			}
			finally
			{
				if(img != null)
				{
					img.Dispose();
				}
			}
			return Size.Empty;
		}

		/// <summary>
		/// Crop an image to remove unvanted width and height
		/// </summary>
		/// <param name="img">Image to crop</param>
		/// <param name="region">Region to extract</param>
		/// <returns>A new image that only consist of the specified region</returns>
		public static Bitmap CropImage(Bitmap img, Rectangle region)
		{
			// Disposes the source image, so the caller must use only the returned bitmap
			// afterwards.
			Bitmap bmpCropped = new Bitmap(region.Width, region.Height);
			Graphics g = Graphics.FromImage(bmpCropped);
			g.DrawImage(img, 0, 0, region, System.Drawing.GraphicsUnit.Pixel);
			g.Dispose();

			img.Dispose();

			return bmpCropped;
		}

		/// <summary>
		/// Remove edges from a picture.
		/// </summary>
		/// <param name="img">The image to remove bounds from</param>
		/// <param name="edgeColor">The color of the edge</param>
		/// <returns>A square image</returns>
		public static Bitmap RemoveEdge(Bitmap img, Color edgeColor)
		{
			// Scans from each side for the first pixel that differs from edgeColor, then crops
			// once. GetPixel is slow on large images.
			Rectangle rect = new Rectangle(0, 0, img.Width, img.Height);
			bool res = false;
			int eColor = edgeColor.ToArgb(); 
			// -1 means no differing pixel found yet. The loops stop on the first hit.
			int foundPixel = -1;

			// Left edge
			for(int x = 0; foundPixel == -1 && x < img.Width; x++)
			{
				for(int y = 0; foundPixel == -1 && y < img.Height; y++)
				{
					Color pixel = img.GetPixel(x, y);
					if(pixel.ToArgb() != eColor)
					{
						foundPixel = x;
						if(foundPixel != rect.X)
						{
							res = true;
							rect.X = foundPixel;
						}
					}
				}
			}

			// Top edge
			foundPixel = -1;
			for(int y = 0; foundPixel == -1 && y < img.Height; y++)
			{
				for(int x = 0; foundPixel == -1 && x < img.Width; x++)
				{
					Color pixel = img.GetPixel(x, y);
					if(pixel.ToArgb() != eColor)
					{
						foundPixel = y;
						if(foundPixel != rect.Y)
						{
							rect.Y = foundPixel;
							res = true;
						}
					}
				}
			}

			// Right edge
			foundPixel = -1;
			for(int x = img.Width - 1; foundPixel == -1 && x >= 0; x--)
			{
				for(int y = 0; foundPixel == -1 && y < img.Height; y++)
				{
					if(img.GetPixel(x, y).ToArgb() != eColor)
					{
						// The +1 turns the column index into an exclusive right edge. For example,
						// a hit at x=9 with X=2 gives Width 8.
						foundPixel = x + 1;
						if(foundPixel - rect.X != rect.Width)
						{
							rect.Width = foundPixel - rect.X;
							res = true;
						}
					}
				}
			}

			// Bottom
			foundPixel = -1;
			for(int y = img.Height - 1; foundPixel == -1 && y >= 0; y--)
			{
				for(int x = 0; foundPixel == -1 && x < img.Width; x++)
				{
					if(img.GetPixel(x, y).ToArgb() != eColor)
					{
						foundPixel = y + 1;
						if(foundPixel - rect.Y != rect.Height)
						{
							rect.Height = foundPixel - rect.Y;
							res = true;
						}
					}
				}
			}

			// When nothing changed, the original bitmap is returned and not disposed.
			if(res == true)
			{
				img = CropImage(img, rect);
			}

			return img;
		}

		#region Colors
		
		public static string ColorToRgbString(Color col)
		{
			// Empty maps to null, so the attribute can be left out when written.
			if(col.Equals(Color.Empty))
			{
				return null;
			}
			return "RGB(" + col.R + "," + col.G + "," + col.B + ")";
		}

		/// <summary>
		/// Like ColorToRgbString, with the alpha: ARGB(a,r,g,b). ParseColor reads it back.
		/// </summary>
		public static string ColorToArgbString(Color col)
		{
			if(col.Equals(Color.Empty))
			{
				return null;
			}
			return "ARGB(" + col.A + "," + col.R + "," + col.G + "," + col.B + ")";
		}

		public static Color ParseColor(string col)
		{
			if(col == null)
			{
				return Color.Empty;
			}
			Color res = Color.Empty;
			try
			{
				// Hex value?
				// #EEEECC
				Match m = Regex.Match(col, @"#([0-9a-f]{2})([0-9a-f]{2})([0-9a-f]{2})", RegexOptions.IgnoreCase);
				if(m.Success == true)
				{
					// Yes, uses `#' followed by 6 hex digits
					int red = Int32.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
					int green = Int32.Parse(m.Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
					int blue = Int32.Parse(m.Groups[3].Value, System.Globalization.NumberStyles.HexNumber);
					return Color.FromArgb(red, green, blue);
				}

				// ARGB value
				// ARGB(128,255,255,255)
				m = Regex.Match(col, @"ARGB\s*\(\s*(\d{1,3})\s*,\s*(\d{1,3})\s*,\s*(\d{1,3})\s*,\s*(\d{1,3})\s*\)", RegexOptions.IgnoreCase);
				if(m.Success == true)
				{
					return Color.FromArgb(Int32.Parse(m.Groups[1].Value), Int32.Parse(m.Groups[2].Value), Int32.Parse(m.Groups[3].Value), Int32.Parse(m.Groups[4].Value));
				}

				// RGB value
				// RGB(255,255,255)
				m = Regex.Match(col, @"RGB\s*\(\s*(\d{1,3})\s*,\s*(\d{1,3})\s*,\s*(\d{1,3})\s*\)", RegexOptions.IgnoreCase);
				if(m.Success == true)
				{
					int red = Int32.Parse(m.Groups[1].Value);
					int green = Int32.Parse(m.Groups[2].Value);
					int blue = Int32.Parse(m.Groups[3].Value);
					// Parts over 255 make FromArgb throw. The catch then returns Color.Empty.
					return Color.FromArgb(red, green, blue);
				}

				// Unknown names give Color.Empty, so the brush parsing below keeps them as rest
				// data. The SVG "none" (no paint) stays a transparent colour, so an unfilled
				// element still supplies its colour first.
				Color named = Color.FromName(col);
				if(named.IsKnownColor || String.Compare(col, "none", true) == 0)
				{
					return named;
				}

			}
			catch(Exception Ex)
			{
				string msg = Ex.Message;
			}
			return res;
		}
		#endregion Colors
		#region Pen

		/// <summary>
		/// Parse data to set up a pen
		/// </summary>
		/// <param name="data">Data to set up a pen from</param>
		/// <returns>A pen</returns>
		public static Pen ParsePen(string data)
		{
			return ParsePen(ref data);
		}

		/// <summary>
		/// Parse data to set up a pen
		/// </summary>
		/// <param name="data">Data to set up a pen from</param>
		/// <returns>A pen</returns>
		[CLSCompliant(false)]
		public static Pen ParsePen(ref string data)
		{
			// The ref parameter returns whatever text was not used as width, dash style or colour.
			if(data == null)
			{
				return null;
			}

			// Parts 
			float penWidth = 1;
			DashStyle dstyle = DashStyle.Solid;
			string brushString = null;

			foreach(string part in data.Split(' '))
			{
				string penPart = part.Trim();
				if(penPart.Length == 0)
				{
					continue;
				}
				// Pen Width
				if(Regex.IsMatch(penPart, @"^\d*\.?\d*$"))
				{
					// Only number, width
					penWidth = float.Parse(penPart, SimpleNumberFormatInfo);
				}
					
					// DashStyle
				else if(Regex.IsMatch(penPart, @"^solid|dash|dot|dashdot|dashdotdot$", RegexOptions.IgnoreCase))
				{
					// Dash style
					dstyle = ParseDashStyle(penPart);
				}
				else
				{
					// Brush
					if(brushString != null)
					{
						brushString += " ";
					}
					brushString += penPart;
				}
			}

			// Pen
			Brush brush = ParseBrush(ref brushString);
			data = brushString;
			Pen pen = new Pen(brush, penWidth);
			pen.DashStyle = dstyle;

			return pen;
		}

		/// <summary>
		/// Parse data to set up a brush
		/// </summary>
		/// <param name="data">Data to set up a brush from</param>
		/// <returns>A brush</returns>
		public static Brush ParseBrush(string data)
		{
			return ParseBrush(ref data);
		}

		/// <summary>
		/// Parse data to set up a brush
		/// </summary>
		/// <param name="data">Data to set up a brush from</param>
		/// <returns>A brush</returns>
		[CLSCompliant(false)]
		public static Brush ParseBrush(ref string data)
		{
			if(data == null)
			{
				return null;
			}
			Color col = Color.Empty;
			string restData = null;

			foreach(string part in data.Split(' '))
			{
				string brushPart = part.Trim();
				if(brushPart.Length == 0)
				{
					continue;	
				}

				// Color (Predefined name, hex (#FFFFFF) or rgb (RGB(255,255,255)
				Color newCol = ParseColor(brushPart);
				// Only parts that give Color.Empty go to the rest data. When several colours
				// appear, the last one wins.
				if(newCol == Color.Empty)
				{
					if(restData != null)
					{
						restData += " ";
					}
					restData += brushPart;
				}
				else
				{
					col = newCol;
				}
			}
			data = restData;

			return new SolidBrush(col);
		}

		/// <summary>
		/// Parse a string to get corresponding DashStyle.
		/// Returns DashStyle.Solid if value not known.
		/// </summary>
		/// <param name="val">User specified string.</param>
		/// <returns>DashStyle</returns>
		public static DashStyle ParseDashStyle(string val)
		{
			if(val == null)
			{
				return DashStyle.Solid;
			}
				
			switch(val.ToLower())
			{
				case "dash":
					return DashStyle.Dash;
				case "dot":
					return DashStyle.Dot;
				case "dashdot":
					return DashStyle.DashDot;
				case "dashdotdot":
					return DashStyle.DashDotDot;
				case "custom":
					return DashStyle.Custom;
				case "solid":
				default:
					return DashStyle.Solid;
			}
		}

		#endregion Pen
		#region Colors

		public static Color[] ParseColors(string strColors)
		{
			if(strColors == null || strColors.Trim().Length == 0)
			{
				return null;
			}
			// Grouping on parentheses keeps the commas inside RGB(r,g,b) from splitting a colour.
			Se.AlteTec.Text.StringTokenizer tokenizer = new Se.AlteTec.Text.StringTokenizer(strColors, new string[] { "," });
			tokenizer.GroupingTokens.Add("(", ")");
			tokenizer.IncludeWhiteSpaceInDelimiters = true;
			return ParseColors(tokenizer.Split());
		}

		public static Color[] ParseColors(string[] strColors)
		{
			// Parts that cannot be parsed stay as Color.Empty, so the result has the same length
			// as the input.
			Color[] colors = new Color[strColors.Length];
			for(int i = 0; i < colors.Length; i++)
			{
				Color c = ParseColor(strColors[i]);
				colors[i] = c;
			}

			return colors;
		}

		#endregion Colors
		#region Points

		public static PointF[] ParsePointF(string coordinates)
		{
			if(coordinates == null)
			{
				return null;
			}
			string[] parts = coordinates.Split(',');
			if(parts.Length < 2)
			{
				return null;
			}
			// Expects comma-separated x,y pairs. An odd trailing value is ignored; "1,2,3" gives
			// one point.
			PointF[] points = new PointF[parts.Length / 2];
			for(int i = 0; i < points.Length; i++)
			{
				float x = float.Parse(parts[i * 2].Trim(), SimpleNumberFormatInfo);
				float y = float.Parse(parts[i * 2 + 1].Trim(), SimpleNumberFormatInfo);
				points[i] = new PointF(x, y);
			}
			return points;
		}

		public static string PointToString(PointF[] points)
		{
			string res = "";
			if(points == null || points.Length == 0)
			{
				return null;
			}
			foreach(PointF point in points)
			{
				if(res.Length > 0)
				{
					res += ",";
				}
				res += PointToString(point);
			}
			return res;
		}

		public static string PointToString(PointF point)
		{
			return point.X.ToString(SimpleNumberFormatInfo) + "," + point.Y.ToString(SimpleNumberFormatInfo);
		}
		#endregion Points

		/// <summary>
		/// Adds offset to a point
		/// </summary>
		/// <param name="src">PointF</param>
		/// <param name="offset">PointF</param>
		/// <returns>A new point of the result</returns>
		public static PointF Offset(PointF src, PointF offset)
		{
			src.X += offset.X;
			src.Y += offset.Y;
			return src;
		}
		
		/// <summary>
		/// Scales one size proportionately to fit into another size while keeping
		/// the proportions.
		/// </summary>
		/// <param name="size">Size to be scaled.</param>
		/// <param name="sizeToFit">Size to fit in.</param>
		/// <param name="keepProportions">True if it should keep proportions.</param>
		/// <returns>A new scaled size.</returns>
		public static SizeF ScaleToFit(SizeF size, SizeF sizeToFit, bool keepProportions)
		{
			// A zero width or height in size gives an infinite scale.
			float scaleX = (float)(sizeToFit.Width / size.Width);
			float scaleY = (float)(sizeToFit.Height / size.Height);
			if(keepProportions == true)
			{
				// Use the smallest scale
				scaleX = scaleY = Math.Min(scaleX, scaleY);
			}

			return new SizeF(size.Width * scaleX, size.Height * scaleY);
		}	

		/// <summary>
		/// Combines two RectangleFs
		/// </summary>
		/// <param name="a">First rectanlge</param>
		/// <param name="b">Second rectanlge</param>
		/// <returns>A rectanlge that will cover both rectanlges</returns>
		public static RectangleF Combine(RectangleF a, RectangleF b)
		{
			float x = Math.Min(a.X, b.X);
			float y = Math.Min(a.Y, b.Y);
			float width = Math.Max(a.Right, b.Right) - x;
			float height = Math.Max(a.Bottom, b.Bottom) - y;
			
			return new RectangleF(x, y, width, height);
		}
	}
}
