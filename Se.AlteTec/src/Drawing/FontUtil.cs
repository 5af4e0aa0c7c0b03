/*
 * Converts between fonts, text alignments and two text formats: a compact "name, size, styles"
 * string and a string-keyed style table that uses CSS property names such as font-family and
 * text-decoration. The string overload of ParseFont and ParseFont(Font) read and write the compact
 * form. ParseFont(HashtableString) and SaveFontToStyles read and write the style table, and
 * ParseFont fills missing entries from a default font. CreateFittingTextString shortens text to a
 * pixel width for drawing.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Se.AlteTec.Drawing
{
	public class FontUtil
	{
		public FontUtil()
		{
		}

		#region Parse and create font

        public static Font ParseFont(string fontDescription)
        {
			// Group 1 is everything up to the first comma, group 2 is an optional whole-number
			// size and group 3 is the rest. "Arial, 12, Bold, Italic" gives "Arial", "12" and "
			// Bold, Italic", and "Arial,Bold" leaves the size group empty. Only digits are
			// captured for the size, so "Arial, 10.5" yields size 10 and puts ".5" in the style
			// group, where it is ignored.
			Match match = Regex.Match(fontDescription, @"([^,]+)\s*(?:,\s*(\d+))?\s*(?:,?(.*))");
			
			if(match.Success)
			{
				string fontName = match.Groups[1].Value;//font name

				float fontSize = 11.0F;
				// The pattern always defines three groups, so these count tests pass. An unmatched
				// group has an empty Value, and the Length test then keeps the 11-point default.
				if(match.Groups.Count > 2)
				{
					string size = match.Groups[2].Value;
					if(size.Length > 0)
						fontSize = float.Parse(size);	
				}

				FontStyle fontStyle = FontStyle.Regular;
				if(match.Groups.Count > 3)
				{
					string[] styles = match.Groups[3].Value.Split(',');
					foreach (string style in styles)
					{
						switch (style.Trim().ToLower())
						{
							case "bold":
								fontStyle |= FontStyle.Bold; break;
							case "italic":
								fontStyle |= FontStyle.Italic; break;
							case "strikeout":
								fontStyle |= FontStyle.Strikeout; break;
							case "underline":
								fontStyle |= FontStyle.Underline; break;
						}
					}
				}

				try
				{
					// If the constructor throws, for example for a size of 0, the exception is
					// swallowed and null is returned, as for a failed match.
					return new Font(fontName, fontSize, fontStyle);
				}
				catch{}
			}
			return null;
		}

        public static string ParseFont(Font font)
        {
            // Writes the same comma format that the string overload reads, for example
            // "Arial,12,Bold,Underline".
            string fontDescription = font.Name + "," + font.Size;
            if (font.Bold)
                fontDescription += ",Bold";
            if (font.Italic)
                fontDescription += ",Italic";
            if (font.Underline)
                fontDescription += ",Underline";
            if (font.Strikeout)
                fontDescription += ",Strikeout";
            return fontDescription;
        }

		public static StringFormat ParseStringFormat(string stringFormatDescription)
		{
			if(stringFormatDescription != null && stringFormatDescription.Trim().Length > 0)
			{
				// A single value sets both alignments: "center" centers text horizontally and
				// vertically, while "right,center" gives Far horizontally and Center vertically.
				// Null or blank input returns null rather than a default format.
				string[] split = stringFormatDescription.Split(',');
				string h = split[0];
				string v = h;
				if(split.Length > 1)
					v = split[1];

				StringFormat stringFormat = new StringFormat();
				stringFormat.Alignment    = ParseStringAlignment(h);
				stringFormat.LineAlignment= ParseStringAlignment(v);
				return stringFormat;
			}
			return null;
		}

		public static StringAlignment ParseStringAlignment(string alignment)
		{
			// Matching is case-insensitive after trimming, and "left" or any unrecognized word
			// ends up as Near.
			switch (alignment.Trim().ToLower())
			{
				case "left":
					break;
				case "center":
					return StringAlignment.Center;
				case "far": case "right":
					return StringAlignment.Far;
			}
			return StringAlignment.Near;
		}
		#endregion

		#region others

		/// <summary>
		/// Drops one trailing character per pass until the measured width of the remaining text
		/// fits maxLength, then returns that text with the appendix added if anything was dropped.
		/// Only the shortened text is measured, not the appendix: if "Hello" is too wide but "Hell"
		/// fits, the result is "Hell...".
		/// </summary>
		public static string CreateFittingTextString(string text, Font font, Graphics g, int maxLength, string appendix)
		{
			bool addAppendix = false;
			string clippedText;
			string someText = text;
			while (true)
			{
				clippedText = text;
				// This is reached only after every character has been dropped. The empty string
				// then measures zero, so the first original character is returned whenever
				// maxLength is 0 or more, and "" is returned only when maxLength is negative.
				if (clippedText.Length == 0)
					clippedText += someText[0]; //if clipped text is reduces to nothing we add first char
				else if (addAppendix)
					clippedText += appendix;

				if (g.MeasureString(text, font).Width <= maxLength)
					break;
				else
				{
					if (text.Length == 0)
					{
						clippedText = "";
						break;
					}

					addAppendix = true;
					text = text.Substring(0, text.Length - 1);
				}
			}
			return clippedText;
		}
		#endregion

		public static Font ParseFont(HashtableString styles)
		{
			Font defaultFont = Control.DefaultFont;

			return ParseFont(styles, defaultFont);
		}
		public static Font ParseFont(HashtableString styles, Font defaultFont)
		{
			string family = styles["font-family"];
			FontFamily fontFamily = null;
			if (family != null)
			{
				// The family name is matched case-sensitively. The three CSS generic names map to
				// the GDI+ generic families, any other name is tried as a family, and a name whose
				// constructor throws falls back to defaultFont's family.
				switch (family)
				{
					case "serif": 
						fontFamily = FontFamily.GenericSerif; 
						break;
					case "sans-serif":
						fontFamily = FontFamily.GenericSansSerif; 
						break;
					case "monospace":
						fontFamily = FontFamily.GenericMonospace; 
						break;
					default:
						try 
						{
							fontFamily = new FontFamily(family);
						}
						catch
						{}
						break;
				}
			}
			if (fontFamily == null)
				fontFamily = defaultFont.FontFamily;

			string size = styles["font-size"];
			float fontSize = StringUtil.ToFloat(size, defaultFont.Size);

			FontStyle fontStyle = FontStyle.Regular;

			string weightString = styles["font-weight", ""].ToLower();
			// A missing weight keeps the default font's boldness; only "bold" or "normal" override
			// it. font-style sets italics the same way.
			fontStyle |= (weightString == "bold" || (weightString != "normal" && defaultFont.Bold)) ? FontStyle.Bold:FontStyle.Regular;

			string fontStyleString = styles["font-style", ""].ToLower();
			fontStyle |= (fontStyleString == "italic" || (fontStyleString != "normal" && defaultFont.Italic)) ? FontStyle.Italic:FontStyle.Regular;

			string textDecoration = styles["text-decoration", ""];
			Se.AlteTec.Text.StringTokenizer decorations = new Se.AlteTec.Text.StringTokenizer(textDecoration, ",", " "); //these are the delimiters used by MSIE when webpages are displayed
			// Underline and strikeout start from the default font. Tokens are applied in order, so
			// "underline none" ends with neither.
			fontStyle |= defaultFont.Underline ? FontStyle.Underline:FontStyle.Regular;
			fontStyle |= defaultFont.Strikeout ? FontStyle.Strikeout:FontStyle.Regular;
			foreach (string s in decorations)
			{
				switch (s.ToLower())
				{
					case "none":
						fontStyle &= ~FontStyle.Underline;
						fontStyle &= ~FontStyle.Strikeout;
						break;
					case "underline":
						fontStyle |= FontStyle.Underline;
						break;
					case "line-through":
						fontStyle |= FontStyle.Strikeout;
						break;
				}
			}

			return new Font(fontFamily, fontSize, fontStyle);
		}

		/// <summary>
		/// Clears all seven font-related keys first, including word-spacing and letter-spacing,
		/// which are not written back. A null font therefore leaves all of them removed.
		/// </summary>
		public static void SaveFontToStyles(HashtableString styles, Font font)
		{
			//first delete old styles
			styles.Remove("font-family");
			styles.Remove("font-size");
			styles.Remove("font-weight");
			styles.Remove("font-style");
			styles.Remove("text-decoration");
			styles.Remove("word-spacing");
			styles.Remove("letter-spacing");

			if (font != null)
			{
				styles["font-family"] = font.FontFamily.Name;
				styles["font-size"] = "" + font.Size;
				styles["font-weight"] = font.Bold ? "bold":"normal";
				styles["font-style"] = font.Italic ? "italic":"normal";
				
				// Both flags produce "line-through, underline", which ParseFont reads back using
				// comma and space as delimiters. No decoration is stored as "none", so reading it
				// back clears any inherited decoration.
				string textDecoration = "";
				if (font.Strikeout)
					textDecoration+="line-through";
				if (font.Underline)
				{
					if (textDecoration.Length>0)
						textDecoration+=", ";
					textDecoration+="underline";
				}
				
				if (textDecoration.Length==0)
					textDecoration = "none";
				styles["text-decoration"] = textDecoration;
			}
		}
	}
}
