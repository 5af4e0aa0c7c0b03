using System;
using System.Drawing;
using System.IO;

namespace Se.AlteTec.Drawing
{
	/// <summary>
	/// Utility to handle images in the GIF format.
	/// </summary>
	public class GifUtil
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public GifUtil()
		{
		}

		/// <summary>
		/// Makes a GIF image transparent.
		/// </summary>
		/// <param name="img">Image to make transparent.</param>
		/// <returns>Transparent image.</returns>
		public static Bitmap MakeTransparentGifImage(Bitmap img)
		{
			return MakeTransparentGifImage(img, Color.Empty);
		}

        /// <summary>
        /// Makes a GIF image transparent with a base on a color.
        /// </summary>
        /// <param name="img">Image to make transparent.</param>
        /// <param name="transparentColor">Color to make transparent. Color.Empty uses image's own transparent color.</param>
        /// <returns>Transparent image.</returns>
        public unsafe static Bitmap MakeTransparentGifImage(Bitmap img, Color transparentColor)
		{
            MemoryStream ms = null;
            // Convert to an indexed GIF image if not already indexed
            if (img.PixelFormat != System.Drawing.Imaging.PixelFormat.Format8bppIndexed)
			{
				// Non-indexed input is re-encoded as GIF so it gets an 8-bit palette the loops
				// below can read as one byte per pixel. The caller's bitmap is disposed here.
				ms = new MemoryStream();
				img.Save(ms, System.Drawing.Imaging.ImageFormat.Gif);
				img.Dispose();
				img = new Bitmap(ms);
			}

			// The new image copies the palette entry for entry, so each pixel index means the same
			// color in both images.
			Bitmap newImage = new Bitmap(img.Width, img.Height,System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
			int count = 0;
			System.Drawing.Imaging.ColorPalette p = newImage.Palette;
			int tranparentIndex = -1;
			foreach(Color c in img.Palette.Entries)
			{
				int alpha = 0xFF;
				
				// With Color.Empty, only palette entries already at alpha 0 become transparent.
				// Otherwise every entry whose RGB matches is made transparent, whatever its alpha.
				if (transparentColor.Equals(Color.Empty))
				{
					if (c.A==0x00)
					{
						alpha = 0x00;
						// Only the first matching entry is recorded, and all transparent pixels
						// are remapped to that one index.
						if (tranparentIndex==-1)
						{
							tranparentIndex = count;
						}
					}
				}
				else if (transparentColor.R == c.R && transparentColor.G == c.G && transparentColor.B == c.B)
				{
					alpha = 0x00;
					if (tranparentIndex==-1)
					{
						tranparentIndex = count;
					}
				}
				
				// The RGB is kept and only the alpha changes. An entry that is not selected
				// becomes fully opaque.
				p.Entries[count++] = System.Drawing.Color.FromArgb(alpha,c);
			}
			newImage.Palette = p;

			System.Drawing.Imaging.BitmapData oldData =
				img.LockBits(
				new Rectangle(0,0,img.Width,img.Height),
				System.Drawing.Imaging.ImageLockMode.ReadOnly,img.PixelFormat);
			System.Drawing.Imaging.BitmapData newData =
				newImage.LockBits(
				new Rectangle(0,0,newImage.Width,newImage.Height),
				System.Drawing.Imaging.ImageLockMode.WriteOnly,newImage.PixelFormat);
			for(int y=0; y<img.Height; y++) 
			{
				for(int x=0; x<img.Width; x++) 
				{
					// Stride is the padded row width in bytes, so a row's start is y*Stride, not
					// y*Width. With one byte per pixel, x is the byte offset in the row.
					byte val = ((byte*) oldData.Scan0.ToPointer())[y*oldData.Stride + x];
					if (val!=tranparentIndex) 
					{
						System.Drawing.Color c = p.Entries[val];
						// This folds every entry made transparent onto the first transparent
						// index. If no entry matched, tranparentIndex is -1, but then no entry has
						// alpha 0 and this line never runs.
						if (c.A == 0) val = (byte) tranparentIndex;
					}
					((byte*) newData.Scan0.ToPointer())[y*newData.Stride + x] = val;
				}
			}
			img.UnlockBits(oldData);
			newImage.UnlockBits(newData);
			// The input bitmap is disposed, so callers must use the returned image and not the one
			// they passed in.
			img.Dispose();
			if (ms != null) ms.Close();
			img = newImage;
			return img;
		}
		/// <summary>
		/// Makes a text image from the text parameters.
		/// </summary>
		/// <param name="text">Text to include in image.</param>
		/// <param name="font">Font to use for the text.</param>
		/// <param name="foregroundColor">Color to use for the text.</param>
		/// <param name="backgroundColor">Color to use as background. Edges will be removed based on this color.</param>
		/// <param name="transparentColor">Color to use as the transparent color, <see cref="Color.Empty"/> is not transparent.</param>
		/// <returns>Text image.</returns>
		public static Bitmap GetTextImage(string text, Font font, Color foregroundColor, Color backgroundColor, Color transparentColor)
		{
			Bitmap bmp = new Bitmap(10, 10);
			Graphics g = Graphics.FromImage(bmp);
			// A throwaway 10x10 bitmap is made only to get a Graphics to measure the text with.
			SizeF sz = g.MeasureString(text,font);
			g.Dispose();
			bmp.Dispose();
		
			Brush backg = new SolidBrush(backgroundColor);
			Brush foreg = new SolidBrush(foregroundColor);

			// The 7 extra pixels are a margin so glyphs that overhang the measured size are not
			// clipped before the edges are trimmed.
			bmp = new Bitmap((int)sz.Width+7,(int)sz.Height+7);
			g = Graphics.FromImage(bmp);
			g.FillRectangle(backg,0,0,bmp.Width,bmp.Height);
			g.DrawString(text, font, foreg, 0,0); 
			g.Dispose();
		
			// The caller gets a new bitmap here, and the rest of the method works on that one.
			bmp = ImageUtil.RemoveEdge(bmp, backgroundColor);

			if (transparentColor!=Color.Empty)
			{
                bmp = GifUtil.MakeTransparentGifImage(bmp, transparentColor);
			}

			return bmp;
		}
		/// <summary>
		/// Determines if an image has transparency.
		/// </summary>
		/// <param name="image">Image to analyze.</param>
		/// <returns>True if image contains transparent color.</returns>
		public static bool IsImageTransparent(Bitmap image)
		{
			Color[] colors = image.Palette.Entries;
			for(int i=0; i<colors.Length; i++)
			{
				// Only the palette is checked, so this looks at the color table, not at the pixels
				// in use.
				if (colors[i].A==0x00) return true;
			}
			return false;
		}
		/// <summary>
		/// Gets the location of the first transparent pixel in an image.
		/// </summary>
		/// <param name="img">Image to search.</param>
		/// <returns>Point of a transparet pixel.</returns>
		public static Point GetFirstTransparentPoint(Bitmap img)
		{
			return GetFirstTransparentPoint(img, new System.Drawing.Rectangle(0,0,img.Width, img.Height));
		}
		/// <summary>
		/// Gets the first transparent point inside an image in a bounding rectangle.
		/// </summary>
		/// <param name="img">Image to search.</param>
		/// <param name="rect">Rectangle to bound image and search by.</param>
		/// <returns>First transparent point.</returns>
		public static Point GetFirstTransparentPoint(Bitmap img, Rectangle rect)
		{
			// Columns are scanned before rows, so "first" means leftmost, then topmost. The scan
			// is also bounded by the image size when rect extends past it.
			for(int x=rect.Left; x<img.Width && x<rect.Right; x++)
			{
				for(int y=rect.Top; y<img.Height && y<rect.Bottom; y++)
				{
					if (img.GetPixel(x,y).A==0x00) return new Point(x,y);
				}
			}
			// Point.Empty is (0,0), which cannot be told apart from a real transparent pixel at
			// the origin.
			return Point.Empty;
		}
	}
}
