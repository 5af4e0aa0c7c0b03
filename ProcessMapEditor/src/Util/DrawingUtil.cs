/*
 * Returns the straight-line distance between two integer points; for example (0,0) and (3,4) give
 * 5.
 */
using System;
using System.Drawing;

namespace ProcessMapEditor.Util
{
	/// <summary>
	/// Provides utility methods for drawing.
	/// </summary>
	public class DrawingUtil
	{
		private DrawingUtil()
		{
		}

		public static double MeasureDistance(Point p1, Point p2)
		{
			int deltaX = Math.Abs(p1.X - p2.X);
			int deltaY = Math.Abs(p1.Y - p2.Y);
			return Math.Sqrt(deltaX*deltaX + deltaY*deltaY);
		}
	}
}
