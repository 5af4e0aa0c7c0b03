using System;

namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// Codifies the operation types for a path element.
	/// </summary>
	[Flags]
	public enum SvgPathOperationType
	{
		/// <summary>
		/// No operation.
		/// </summary>
		None = 0,
		/// <summary>
		/// The next coordinates are relative.
		/// </summary>
		Relative = 1,
		/// <summary>
		/// The start point is moved.
		/// </summary>
		MoveTo = 2,
		/// <summary>
		/// A line is drawn.
		/// </summary>
		Line = 4,
		/// <summary>
		/// A horizontal line is drawn.
		/// </summary>
		HorizontalLine = 6,
		/// <summary>
		/// A vertical line is drawn.
		/// </summary>
		VerticalLine = 8,
		/// <summary>
		/// An arc is drawn.
		/// </summary>
		Arc = 10,
		/// <summary>
		/// A quadratic bezier curve is drawn.
		/// </summary>
		QuadraticBezier = 12,
		/// <summary>
		/// A quadratic bezier curve with a smooth control point is drawn.
		/// </summary>
		SmoothQuadraticBezier = 14,
		/// <summary>
		/// A cubic bezier curve is drawn.
		/// </summary>
		CubicBezier = 16,
		/// <summary>
		/// A cubic bezier curve with a smooth control point is drawn.
		/// </summary>
		SmoothCubicBezier = 18,
		/// <summary>
		/// The path is closed.
		/// </summary>
		ClosePath = 20
	}
}
