using System;

namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// Codifies the text locations, based on vertical and horizontal arrangements.
	/// </summary>
	[Flags]
	public enum TextLocation
	{
		/// <summary>
		/// Undefined location or not applicable.
		/// </summary>
		None = 0x0,
		/// <summary>
		/// The text is above its reference point.
		/// </summary>
		Above = 0x1,
		/// <summary>
		/// The text is below its reference point.
		/// </summary>
		Below = 0x2,
		/// <summary>
		/// The text is to the left of its reference point.
		/// </summary>
		Left = 0x4,
		/// <summary>
		/// The text is to the above and left of its reference point.
		/// </summary>
		AboveLeft =  Above | Left,
		/// <summary>
		/// The text is to the below and left of its reference point.
		/// </summary>
		BelowLeft = Below | Left,
		/// <summary>
		/// The text is horizontally centered around its reference point.
		/// </summary>
		Center = 0x8,
		/// <summary>
		/// The text is to the right of its reference point.
		/// </summary>
		Right = 0x10,
		/// <summary>
		/// The text is to the above and right of its reference point.
		/// </summary>
		AboveRight = Above | Right,
		/// <summary>
		/// The text is to the below and right of its reference point.
		/// </summary>
		BelowRight = Below | Right,
		/// <summary>
		/// The text is vertically above its reference point.
		/// </summary>
		Top = 0x20,
		/// <summary>
		/// The text is vertically above and horizontally to the left of
		/// its reference point.
		/// </summary>
		TopLeft = Top | Left,
		/// <summary>
		/// The text is vertically above and horizontally to the right of
		/// its reference point.
		/// </summary>
		TopRight = Top | Right,
		/// <summary>
		/// The text is vertically centered around its reference point.
		/// </summary>
		Middle = 0x40,
		/// <summary>
		/// The text is vertically centered around and horizontally
		/// to the left of its reference point.
		/// </summary>
		MiddleLeft = Middle | Left,
		/// <summary>
		/// The text is vertically centered around and horizontally
		/// to the right of its reference point.
		/// </summary>
		MiddleRight = Middle | Right,
		/// <summary>
		/// The text is vertically below its reference point.
		/// </summary>
		Bottom = 0x80,
		/// <summary>
		/// The text is vertically below and horizontally to the left of
		/// its reference point.
		/// </summary>
		BottomLeft = Bottom | Left,
		/// <summary>
		/// The text is vertically below and horizontally to the right of
		/// its reference point.
		/// </summary>
		BottomRight = Bottom | Right,
		/// <summary>
		/// The text is vertically centred in its rectangle.
		/// </summary>
		MiddleV = 0x100,
		/// <summary>
		/// The text is placed under the bottom of its rectangle.
		/// </summary>
		UnderBaseline = 0x200
	}
}
