/*
 * Maps an SVG rectangle's x, y, width, height, rx and ry attributes to public fields through
 * XmlSerializer attributes. By overriding GetPathData from SvgPath, it turns them into a path-data
 * string that describes the same outline. Every number is written with the invariant culture, so
 * the decimal separator is a dot whatever the thread's locale.
 */
using System.Xml.Serialization;
using System.Text;
using System.Globalization;

namespace Se.AlteTec.Drawing.Svg.Elements {
#region Class SvgRect
	/// <summary>
	/// Summary description for SvgRect.
	/// </summary>
	public class SvgRect : SvgPath {
		[XmlAttribute("x")]
		public float X;
		[XmlAttribute("y")]
		public float Y;
		[XmlAttribute("width")]
		public float Width;
		[XmlAttribute("height")]
		public float Height;
		[XmlAttribute("rx")]
		public float RadiusX;
		[XmlAttribute("ry")]
		public float RadiusY;

		public SvgRect() {
		}

		/// <summary>
		/// Rounded corners are drawn only when both radii are above zero; with either one at zero
		/// or below, the square outline is emitted.
		/// </summary>
		protected override string GetPathData() {
			StringBuilder data = new StringBuilder();

			data.Append("M ");

			if (RadiusX > 0 && RadiusY > 0) {
				// One arc command is reused for every corner: both radii, x-axis rotation 0, and
				// large-arc and sweep flags 0. The arc's end point is appended after each use.
				string Ashape ="A "+RadiusX.ToString(CultureInfo.InvariantCulture) + " "+ RadiusY.ToString(CultureInfo.InvariantCulture)+" 0 0 0 " ;
				//top_line
				data.Append( (X+RadiusX).ToString(CultureInfo.InvariantCulture)+" ") ;
				data.Append( Y.ToString(CultureInfo.InvariantCulture)+" ") ;
				data.Append(Ashape); 
				//left_line
				data.Append( X.ToString(CultureInfo.InvariantCulture)+" ") ;
				data.Append((Y+RadiusY).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append("V "); 
				data.Append((Y+Height-RadiusY).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append(Ashape); 
				//bottom_line
				data.Append((X+RadiusX).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append( (Y+Height).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append("H ");
				data.Append((X+Width-RadiusX).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append(Ashape);
				//right_line
				data.Append((X+Width).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append((Y+Height-RadiusY).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append("V " );
				data.Append((Y+RadiusY).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append(Ashape);
				data.Append((X+Width-RadiusX).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append( Y.ToString(CultureInfo.InvariantCulture)+" ");
			} else {
				// Coordinate pairs after the first pair of an M command are implicit line-to
				// points, so X=0, Y=0, Width=10, Height=5 gives M 0 0 10 0 10 5 0 5 Z.
				data.Append (X.ToString(CultureInfo.InvariantCulture)+ " "+ Y.ToString(CultureInfo.InvariantCulture) + " ");
				data.Append((X+Width).ToString(CultureInfo.InvariantCulture)+" "+ Y.ToString(CultureInfo.InvariantCulture)+" " );
				data.Append( (X+Width).ToString(CultureInfo.InvariantCulture)+ " "+ (Y+Height).ToString(CultureInfo.InvariantCulture)+" ");
				data.Append(X.ToString(CultureInfo.InvariantCulture)+ " "+ (Y+Height).ToString(CultureInfo.InvariantCulture)+" ");
			}
			data.Append ("Z");

			return data.ToString();
		}
	}
#endregion
}
