/*
 * Turns the path text of the d attribute into geometry in two forms. The first is a GDI+
 * GraphicsPath: GetGraphicsPath scales, rotates and caches it, and the Graphics overload of Render
 * fills and strokes it. The second is a list of line, arc and Bézier templates built by the other
 * Render overload. Both parsers walk the same tokens, split on spaces and commas: a one-letter
 * token sets the command, a lowercase letter adds the Relative flag, and bare numbers repeat the
 * last command. GetPoint turns relative coordinates into absolute ones, and AddArcToPath converts
 * SVG end-point arcs into the centre and angles that GDI+ arcs use.
 */
namespace Se.AlteTec.Drawing.Svg.Elements
{
	using System;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using System.Collections;
	using System.IO;
	using System.Xml;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Globalization;

	using Se.AlteTec.Text;
    using MindFusion.Diagramming.WinForms;

	/// <summary>
	/// The path class
	/// </summary>
	public class SvgPath : SvgElement
	{
		/// <summary>
		/// The raw path text. Both parsers read it only through GetPathData, so a subclass can
		/// supply other text without changing Data.
		/// </summary>
		[XmlAttribute("d")]
		public string Data;

		/// <summary>
		/// Replaced with a fresh parse on every GetGraphicsPath call and never transformed itself;
		/// transforms are applied to a clone.
		/// </summary>
		private GraphicsPath Path;
		/// <summary>
		/// The scaled or rotated clone built most recently. It is valid only for the scale and
		/// rotation stored in the three fields below.
		/// </summary>
		private GraphicsPath cachedPath = null;
		/// <summary>
		/// Cache key: a later call with equal ScaleX, ScaleY and Rotation returns cachedPath
		/// instead of transforming the path again.
		/// </summary>
		private float oldScaleX = 0;
		private float oldScaleY = 0;
		private float oldRotation = 0;

		/// <summary>
		/// Constructor
		/// </summary>
		public SvgPath()
		{
		}

		/// <summary>
		/// Returns the data for the path. Could be overidden over inheritet class to format text
		/// </summary>
		/// <returns></returns>
		protected virtual string GetPathData()
		{
			return Data;
		}

		public override GraphicsPath GetGraphicsPath( SvgRenderHelper helper )
		{
			// The text is parsed again on every call, so the untransformed path always follows the
			// current data.
			Path = ParsePathData();
			GraphicsPath path = Path;

			// With no helper, or with scale 1 on both axes and rotation 0, the fresh parse is
			// returned unchanged.
			if( helper != null )
			{
				if( helper.ScaleX != 1 || helper.ScaleY != 1 || helper.Rotation != 0 )
				{
					if( cachedPath != null && helper.ScaleX == oldScaleX && helper.ScaleY == oldScaleY && helper.Rotation == oldRotation )
					{
						path = cachedPath;
					}
					else
					{
						// The chained assignments store the new cache key and also give local
						// copies of the scales, which the rotation step below may reduce.
						float scaleX = oldScaleX = helper.ScaleX;
						float scaleY = oldScaleY = helper.ScaleY;
						
						oldRotation = helper.Rotation;

						// A clone is transformed so that Path keeps its untransformed geometry.
						path = Path.Clone() as GraphicsPath;

						Matrix m = new Matrix();

						// The rotation is applied about the origin. The scale factors are then
						// reduced so that the rotated bounds end up the size of the unrotated
						// bounds times the helper scale. A 10 by 10 square turned 45 degrees has
						// bounds about 14.14 wide, so each factor is multiplied by about 0.707.
						if( helper.Rotation % 360 != 0 )  
						{
							RectangleF r1 = path.GetBounds();
							m.RotateAt( helper.Rotation, PointF.Empty, MatrixOrder.Prepend );
							RectangleF r2 = path.GetBounds( m );

							scaleX = scaleX * r1.Width / r2.Width;
							scaleY = scaleY * r1.Height / r2.Height;

							// Appended after the rotation, this moves the top-left corner of the
							// rotated bounds to (0,0); the scale appended next keeps that corner
							// at the origin.
							m.Translate( -r2.X, -r2.Y, MatrixOrder.Append );
						}

						// Without rotation, the path is only scaled about the origin and is not
						// translated.
						m.Scale( scaleX, scaleY, MatrixOrder.Append );

						path.Transform( m );

						cachedPath = path;
					}
				}
			}

			return path;
		}

		/// <summary>
		/// Render the path on a graphics object with a given SvgRenderHelper
		/// </summary>
		/// <param name="g"></param>
		/// <param name="helper"></param>
		public override void Render( Graphics g, SvgRenderHelper helper )
		{
			Brush fillBrush = FillBrush;
			// When the element asks for the default background and the helper has one, that brush
			// replaces the style's fill. helper must not be null here.
			if( UseDefaultBackground && helper.DefaultBackgroundBrush != null )
			{
				fillBrush = helper.DefaultBackgroundBrush;
			}
			GraphicsPath path = GetGraphicsPath( helper );
			// The path is filled through a Region built from it, and is then outlined only when
			// the style yields a stroke pen.
			Region region = new Region( path );
			if( fillBrush != null )
			{
				g.FillRegion( fillBrush, region );
			}
			if( StrokePen != null )
			{
				// The width of the pen held by StrokePen is set to 0.3 before each draw, replacing
				// whatever width it had.
				StrokePen.Width = 0.3f;
				g.DrawPath( StrokePen, path );
			}
		}

		public override ArrayList Render( SvgRenderHelper helper )
		{
			// Walks the tokens with the same rules as ParsePathData, but builds templates whose
			// coordinates are multiplied by ScaleX and ScaleY, with no rotation. helper must be
			// non-null once a segment is added.
			ArrayList lines = new ArrayList();
			string data = GetPathData();
			
			if( data == null )
			{
				data = "";
			}

			// Tokens are split only on spaces and commas, so commands and numbers must be
			// separated by one of these. A command letter joined to a number is not recognised as
			// a command.
			StringTokenizer tokens = new StringTokenizer( data, 
				new string[]{" ", ","} );

			PointF currentCoordinate = new PointF( 0, 0 );
			// prevOperationType holds the command of the previous token; the smooth curves test it
			// to decide whether to reflect a control point.
			SvgPathOperationType prevOperationType = SvgPathOperationType.None;
			SvgPathOperationType operationType = SvgPathOperationType.None;
			// controlCoordinate carries the last curve's second or only control point into the
			// next token. endCoordinate is the figure start that close-path lines go back to.
			PointF controlCoordinate = PointF.Empty;
			PointF endCoordinate = PointF.Empty;
			bool hasEndCoordinate = false;

			for( int tokenIndex = 0; tokenIndex < tokens.Count; tokenIndex++ )
			{
				prevOperationType = operationType;
				// Numbers, and any token that is not a single command letter, parse to None, at
				// most with only the Relative flag set.
				SvgPathOperationType pathType = ParseOperationType( tokens[tokenIndex] );

				if( ( pathType & ~SvgPathOperationType.Relative ) != SvgPathOperationType.None )
				{
					operationType = pathType;
				}
				else
				{
					// A number with no command letter in front of it. The index steps back so that
					// the loop increment lands on this token again and the current command reads
					// it as its first argument. For example, "L 1 2 3 4" draws two lines.
					tokenIndex -- ;
				}

				PointF endPoint = PointF.Empty;
				PointF controlPoint = PointF.Empty;

				switch( operationType & ~SvgPathOperationType.Relative )
				{
					case SvgPathOperationType.MoveTo:
						// Coordinate pairs that repeat a move (no command letter) are treated as
						// lines with the same relative flag. The continue makes the loop read the same token again
						// under the Line type, because the index was stepped back above.
						if( ( pathType & ~SvgPathOperationType.Relative ) == SvgPathOperationType.None )
						{
							operationType = SvgPathOperationType.Line | ( operationType & SvgPathOperationType.Relative );
							continue;
						}
						else
						{
							// Each ++tokenIndex consumes one argument. float.Parse with the
							// invariant culture expects '.' as the decimal point.
							endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
							currentCoordinate = GetPoint( endPoint, currentCoordinate, operationType );
							// A move starts a new figure, whose start a later close-path line goes to.
							endCoordinate = currentCoordinate;
							hasEndCoordinate = true;
						}

						break;
					case SvgPathOperationType.Line:
						endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );

						// The path coordinates are scaled only as the template is built;
						// currentCoordinate stays in unscaled path units.
						lines.Add( new LineTemplate( currentCoordinate.X * helper.ScaleX, currentCoordinate.Y * helper.ScaleY, endPoint.X * helper.ScaleX, endPoint.Y * helper.ScaleY ) );
						currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.HorizontalLine:
						endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), 0 );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );
						// The Y coordinate is always kept from the current point. With current
						// point (5,7), "H 12" gives (12,7) and "h 3" gives (8,7).
						endPoint.Y = currentCoordinate.Y;

						lines.Add( new LineTemplate( currentCoordinate.X * helper.ScaleX, currentCoordinate.Y * helper.ScaleY, endPoint.X * helper.ScaleX, endPoint.Y * helper.ScaleY ) );
						currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.VerticalLine:
						endPoint = new PointF( 0, float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );
						// The same as the horizontal case with the axes swapped: the X coordinate
						// of the current point is kept.
						endPoint.X = currentCoordinate.X;

						lines.Add( new LineTemplate( currentCoordinate.X * helper.ScaleX, currentCoordinate.Y * helper.ScaleY, endPoint.X * helper.ScaleX, endPoint.Y * helper.ScaleY ) );
						currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.Arc:
						float rx = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						float ry = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						float xaxisrotation = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						// A flag counts as set only for the exact token "1"; any other text, such
						// as "1.0", means false.
						bool largearc = tokens[++tokenIndex] == "1";
						bool sweep = tokens[++tokenIndex] == "1";
						float x = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						float y = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );

						endPoint = new PointF( x, y );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );

						// The radii and both ends are scaled before the conversion, and
						// AddArcToPath throws NotSupportedException for a non-zero x-axis
						// rotation.
						lines.Add( AddArcToPath( currentCoordinate.X * helper.ScaleX, currentCoordinate.Y * helper.ScaleY, rx * helper.ScaleX, ry * helper.ScaleY, xaxisrotation, largearc, sweep, endPoint.X * helper.ScaleX, endPoint.Y * helper.ScaleY ) );
						currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.QuadraticBezier:
						controlCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );

						// The control point is kept in controlCoordinate so that a following
						// smooth curve can reflect it.
						controlCoordinate = GetPoint( controlCoordinate, currentCoordinate, operationType );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );

						currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.SmoothQuadraticBezier:
						// After any curve, absolute or relative, smooth or not (the types from
						// QuadraticBezier up to ClosePath), the previous control point is reflected
						// about the current point. For example, current (10,10) and control (6,8)
						// give (14,12).
						if( prevOperationType >= SvgPathOperationType.QuadraticBezier && prevOperationType < SvgPathOperationType.ClosePath )
						{
							controlCoordinate.X = 2 * currentCoordinate.X - controlCoordinate.X;
							controlCoordinate.Y = 2 * currentCoordinate.Y - controlCoordinate.Y;
						}
						else
						{
							controlCoordinate = currentCoordinate;
						}

						endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );

						endPoint = GetPoint( endPoint, currentCoordinate, operationType );

                        currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.CubicBezier:
						controlPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						controlCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
                        
						// All three relative points are measured from the segment's start, because
						// currentCoordinate changes only after all of them are resolved.
						controlPoint = GetPoint( controlPoint, currentCoordinate, operationType );
						controlCoordinate = GetPoint( controlCoordinate, currentCoordinate, operationType );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );

						// The template takes, in order, the start, the first control point, the
						// second control point and the end.
						lines.Add( new BezierTemplate( currentCoordinate.X * helper.ScaleX, currentCoordinate.Y * helper.ScaleY, controlPoint.X * helper.ScaleX, controlPoint.Y * helper.ScaleY, controlCoordinate.X * helper.ScaleX, controlCoordinate.Y * helper.ScaleY, endPoint.X * helper.ScaleX, endPoint.Y * helper.ScaleY ) );
						currentCoordinate = endPoint;
						break;
					case SvgPathOperationType.SmoothCubicBezier:
						// The first control point is the reflection of the previous curve's second
						// control point, or the current point when no curve came before.
						controlPoint = currentCoordinate;
						if( prevOperationType >= SvgPathOperationType.QuadraticBezier && prevOperationType < SvgPathOperationType.ClosePath )
						{
							controlPoint.X = 2 * currentCoordinate.X - controlCoordinate.X;
							controlPoint.Y = 2 * currentCoordinate.Y - controlCoordinate.Y;
						}

						controlCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						controlCoordinate = GetPoint( controlCoordinate, currentCoordinate, operationType );
						endPoint = GetPoint( endPoint, currentCoordinate, operationType );

						currentCoordinate = endPoint;
                        break;
					case SvgPathOperationType.ClosePath:
						// Closes with a line to endCoordinate, and drawing continues from there.
						lines.Add( new LineTemplate( currentCoordinate.X * helper.ScaleX, currentCoordinate.Y * helper.ScaleY, endCoordinate.X * helper.ScaleX, endCoordinate.Y * helper.ScaleY ) );
						currentCoordinate = endCoordinate;
						break;
				}

				// Without a move first, the first end point is kept as the target of a later
				// close-path line.
				if( operationType != SvgPathOperationType.None && !hasEndCoordinate )
				{
					endCoordinate = endPoint;
					hasEndCoordinate = true;
				}
			}

            return lines;
		}

        private GraphicsPath ParsePathData()
		{
			// Builds the untransformed GraphicsPath for GetGraphicsPath, walking the tokens as
			// Render(helper) does; scaling is left to the caller.
			string data = GetPathData();
			if( data == null )
			{
				data = "";
			}

			StringTokenizer tokens = new StringTokenizer( data, 
				new string[]{" ", ","} );

			GraphicsPath path = new GraphicsPath();

			PointF currentCoordinate = new PointF( 0, 0 );
			SvgPathOperationType prevOperationType = SvgPathOperationType.None;
			SvgPathOperationType operationType = SvgPathOperationType.None;
			PointF controlCoordinate = PointF.Empty;
			PointF controlPoint = PointF.Empty;
			// Start of the current figure; a close-path command moves the current point back here.
			PointF figureStart = PointF.Empty;

			for( int tokenIndex = 0; tokenIndex < tokens.Count; tokenIndex++ )
			{
				prevOperationType = operationType;
				SvgPathOperationType pathType = ParseOperationType( tokens[tokenIndex] );

				if( ( pathType & ~SvgPathOperationType.Relative ) != SvgPathOperationType.None )
				{
					operationType = pathType;
				}
				else
				{
					tokenIndex -- ;
				}

				// Reset on every token; only cases that end a segment fill it.
				PointF endCoordinate = PointF.Empty;

				switch( operationType & ~SvgPathOperationType.Relative )
				{
					case SvgPathOperationType.MoveTo:
						if( ( pathType & ~SvgPathOperationType.Relative ) == SvgPathOperationType.None )
						{
							operationType = SvgPathOperationType.Line | ( operationType & SvgPathOperationType.Relative );
							continue;
						}
						else
						{
							// StartFigure keeps the new subpath from being joined to the previous
							// one. Within a figure, each segment starts where the last one ended.
							path.StartFigure();
							endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
							currentCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );
							figureStart = currentCoordinate;
						}

						break;
					case SvgPathOperationType.Line:
						endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );

						path.AddLine( currentCoordinate, endCoordinate );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.HorizontalLine:
						endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), 0 );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );
						endCoordinate.Y = currentCoordinate.Y;

						path.AddLine( currentCoordinate, endCoordinate );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.VerticalLine:
						endCoordinate = new PointF( 0, float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );
						endCoordinate.X = currentCoordinate.X;

						path.AddLine( currentCoordinate, endCoordinate );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.Arc:
						float rx = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						float ry = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						float xaxisrotation = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						bool largearc = tokens[++tokenIndex] == "1";
						bool sweep = tokens[++tokenIndex] == "1";
						float x = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );
						float y = float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture );

						endCoordinate = new PointF( x, y );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );

						// The values are in unscaled units here; GetGraphicsPath scales the
						// finished path.
						AddArcToPath( path, currentCoordinate.X, currentCoordinate.Y, rx, ry, xaxisrotation, largearc, sweep, endCoordinate.X, endCoordinate.Y );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.QuadraticBezier:
						controlPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );

						controlPoint = GetPoint( controlPoint, currentCoordinate, operationType );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );

						// GDI+ has no quadratic curve, so it is drawn as the same curve in cubic
						// form: each cubic control point lies two thirds of the way from its end
						// point to the quadratic control point.
						path.AddBezier( currentCoordinate, ToCubicControl( currentCoordinate, controlPoint ), ToCubicControl( endCoordinate, controlPoint ), endCoordinate );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.SmoothQuadraticBezier:
						// controlPoint still holds the previous curve's second or only control
						// point, so reflecting it gives this curve's control point. Without a
						// preceding curve the control point is the current point, so both cubic
						// controls lie on the straight line from start to end.
						if( prevOperationType >= SvgPathOperationType.QuadraticBezier && prevOperationType < SvgPathOperationType.ClosePath )
						{
							controlPoint.X = 2 * currentCoordinate.X - controlPoint.X;
							controlPoint.Y = 2 * currentCoordinate.Y - controlPoint.Y;
						}
						else
						{
							controlPoint = currentCoordinate;
						}

						endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );

						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );

						path.AddBezier( currentCoordinate, ToCubicControl( currentCoordinate, controlPoint ), ToCubicControl( endCoordinate, controlPoint ), endCoordinate );

						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.CubicBezier:
						// The first control point goes into controlCoordinate and the second into
						// controlPoint, the reverse of Render(helper); the smooth case below
						// reflects controlPoint.
						controlCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						controlPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );

						controlCoordinate = GetPoint( controlCoordinate, currentCoordinate , operationType );
						controlPoint = GetPoint( controlPoint, currentCoordinate, operationType );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );

						path.AddBezier( currentCoordinate, controlCoordinate, controlPoint, endCoordinate );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.SmoothCubicBezier:
						// With no preceding curve of any kind (the types from QuadraticBezier up to
						// ClosePath), the first control point falls back to the current point.
						controlCoordinate = currentCoordinate;
						if( prevOperationType >= SvgPathOperationType.QuadraticBezier && prevOperationType < SvgPathOperationType.ClosePath )
						{
							controlCoordinate.X = 2 * currentCoordinate.X - controlPoint.X;
							controlCoordinate.Y = 2 * currentCoordinate.Y - controlPoint.Y;
						}
						
						controlPoint = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						endCoordinate = new PointF( float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ), float.Parse( tokens[++tokenIndex], CultureInfo.InvariantCulture ) );
						controlPoint = GetPoint( controlPoint, currentCoordinate, operationType );
						endCoordinate = GetPoint( endCoordinate, currentCoordinate, operationType );

						path.AddBezier( currentCoordinate, controlCoordinate, controlPoint, endCoordinate );
						currentCoordinate = endCoordinate;
						break;
					case SvgPathOperationType.ClosePath:
						// The figure is closed back to its start, and the current point moves there
						// too.
						path.CloseFigure();
						currentCoordinate = figureStart;
						break;
				}
			}

			return path;
		}

		/// <summary>
		/// Converts an SVG arc, given by its two end points, radii and flags, into the centre,
		/// start angle and sweep that GraphicsPath.AddArc takes, then adds it to the path.
		/// </summary>
		private void AddArcToPath( GraphicsPath path, double x0, double y0, double rx, double ry, double xAxisRotation, bool largeArc, bool sweep, double x, double y )
		{
			// Only unrotated ellipses pass this check, so the angle computed below is always 0 and
			// its sine and cosine terms leave the values unchanged.
			if( xAxisRotation != 0 )
			{
				throw new NotSupportedException( "X axis rotation of arcs is not supported." );
			}

			double cx, cy, startAngle, sweepAngle, x1, y1, xp, yp, cxp, cyp, dx, dy, rxry, rxyp, rxsq, rysq, xpsq, ypsq, temp, sq, mod;

			// When both end points are equal, largeArc gives a full turn, in the sweep direction,
			// around an ellipse centred on that point; otherwise the sweep is zero.
			if( ( x0 == x ) && ( y0 == y ) )
			{
				// nothing to draw
				sweepAngle = 0;
				startAngle = 0;
				if( largeArc )
				{
					sweepAngle = 360 * ( sweep ? 1 : -1 );
				}

				cx = x;
				cy = y;
			}
			else
			{
				// Half the vector from the end point to the start point, which is also the start
				// point measured from the chord's midpoint.
				x1 = (double)( x0 - x ) / 2;
				y1 = (double)( y0 - y ) / 2;

				xAxisRotation = xAxisRotation % 360;
				double angle = xAxisRotation * Math.PI / 180d;
				xp = (double)( ( Math.Cos( angle ) * x1 ) + ( Math.Sin( angle ) * y1 ) );
				yp = (double)( ( -Math.Sin( angle ) * x1 ) + ( Math.Cos( angle ) * y1 ) );

				// Radii are used by their magnitude.
				rx = Math.Abs( rx );
				ry = Math.Abs( ry );

				rxsq = Math.Pow( rx, 2 );
				rysq = Math.Pow( ry, 2 );
				xpsq = Math.Pow( xp, 2 );
				ypsq = Math.Pow( yp, 2 );

				// A value above 1 means the radii cannot reach both ends, so both radii are scaled
				// up until they just fit. From (0,0) to (10,0) with radii 2, temp is 25/4 = 6.25,
				// so the radii become 5 and the centre lands on (5,0).
				temp = ( xpsq / rxsq ) + ( ypsq / rysq );

				if( temp > 1 )
				{
					rx = (double)( rx * Math.Sqrt( temp ) );
					ry = (double)( ry * Math.Sqrt( temp ) );
					rxsq = Math.Pow( rx, 2 );
					rysq = Math.Pow( ry, 2 );
				}

				// The squared factor that moves the centre off the chord midpoint. Slightly
				// negative values from rounding are clamped to 0, which leaves the centre on the
				// midpoint.
				sq = ( ( rxsq * rysq ) - ( rxsq * ypsq ) - ( rysq * xpsq ) ) / ( ( rxsq * ypsq ) + ( rysq * xpsq ) );
				sq = sq < 0 ? 0 : sq;

				// The flags choose between the two possible centres: when largeArc equals sweep,
				// the negative root is taken.
				mod = (double)( sq == 0.0 ? 0.0 : ( largeArc == sweep ? -1 : 1 ) * Math.Sqrt( sq ) );

				cxp = (double)( mod * ( rx * yp / ry ) );
				cyp = (double)( mod * -( ry * xp / rx ) );
				// From here on, x and y hold the chord midpoint instead of the end point.
				x = (double)( ( x0 + x ) / 2 );
				y = (double)( ( y0 + y ) / 2 );

				cx = (double)( x + ( Math.Cos( angle ) * cxp - Math.Sin( angle ) * cyp ) );
				cy = (double)( y + ( Math.Sin( angle ) * cxp + Math.Cos( angle ) * cyp ) );

				// Vectors from the centre to the start (dx, dy) and to the end (dx2, dy2), with
				// the radii divided out, so both lie on a unit circle.
				dx = (double)( ( xp - cxp ) / rx );
				dy = (double)( ( yp - cyp ) / ry );
				double dx2 = (double)( ( -xp - cxp ) / rx );
				double dy2 = (double)( ( -yp - cyp ) / ry );

				rxry = (double)( Math.Sqrt( Math.Pow( dx, 2 ) + Math.Pow( dy, 2 ) ) );

				temp = dx;

				mod = dy < 0 ? -1 : 1;
				// The start parameter angle from the x axis, made negative when dy is below zero.
				startAngle = mod * Math.Acos( temp / rxry );
				startAngle = startAngle * 180 / Math.PI;

				rxyp = (double)( Math.Sqrt( ( Math.Pow( dx, 2 ) + Math.Pow( dy, 2 ) ) * ( Math.Pow( dx2, 2 ) + Math.Pow( dy2, 2 ) ) ) );
				temp = (double)( ( dx * dx2 ) + ( dy * dy2 ) );

				// The angle between the two vectors, signed by their cross product. The sweep flag
				// then fixes the direction: positive for sweep, negative otherwise.
				mod = ( dx * dy2 - dy * dx2 ) < 0 ? -1 : 1;
				sweepAngle = mod * Math.Acos( temp / rxyp );
				sweepAngle = sweepAngle * 180 / Math.PI;

				if( !sweep && sweepAngle > 0 )
				{
					sweepAngle -= 360;
				}
				else if( sweep && sweepAngle < 0 )
				{
					sweepAngle += 360;
				}

				// AddArc takes the angles of the points themselves as seen from the centre, while
				// those above are the ellipse's parameters; they differ when rx and ry differ. Both
				// ends are turned into such angles, and the sweep keeps its direction.
				double endAngle = Math.Atan2( -yp - cyp, -xp - cxp ) * 180 / Math.PI;
				startAngle = Math.Atan2( yp - cyp, xp - cxp ) * 180 / Math.PI;
				double turn = endAngle - startAngle;
				// When the point angles turn the other way from the parametric sweep, a full turn
				// is added in the sweep's direction. From (0,0) to (10,0) with radii 5, largeArc 0
				// and sweep 1, the centre is (5,0), the start angle is 180 and the end angle is 0,
				// so the turn of -180 becomes 180.
				if( sweepAngle * turn < 0 )
				{
					turn += sweepAngle > 0 ? 360 : -360;
				}
				sweepAngle = turn;

				// Both angles are reduced below 360 in magnitude, keeping their signs.
				sweepAngle %= 360d;
				startAngle %= 360d;
			}

			// AddArc takes the ellipse's bounding rectangle: the centre minus the radii as its
			// corner, and twice the radii as its size.
			RectangleF r = new RectangleF( (float)( cx - rx ), (float)( cy - ry ), (float)rx * 2, (float)ry * 2 );
			path.AddArc( r, (float)startAngle, (float)sweepAngle );

		}

        /// <summary>
        /// Repeats the conversion above step for step, but returns the rectangle and angles as an
        /// ArcTemplate instead of adding them to a path. Because both copies compute the same
        /// values, arcs from Render(helper) and from the GraphicsPath match.
        /// </summary>
        private ArcTemplate AddArcToPath(double x0, double y0, double rx, double ry, double xAxisRotation, bool largeArc, bool sweep, double x, double y)
        {
            if (xAxisRotation != 0)
            {
                throw new NotSupportedException("X axis rotation of arcs is not supported.");
            }

            double cx, cy, startAngle, sweepAngle, x1, y1, xp, yp, cxp, cyp, dx, dy, rxry, rxyp, rxsq, rysq, xpsq, ypsq, temp, sq, mod;

            if ((x0 == x) && (y0 == y))
            {
                // nothing to draw
                sweepAngle = 0;
                startAngle = 0;
                if (largeArc)
                {
                    sweepAngle = 360 * (sweep ? 1 : -1);
                }

                cx = x;
                cy = y;
            }
            else
            {
                x1 = (double)(x0 - x) / 2;
                y1 = (double)(y0 - y) / 2;

                xAxisRotation = xAxisRotation % 360;
                double angle = xAxisRotation * Math.PI / 180d;
                xp = (double)((Math.Cos(angle) * x1) + (Math.Sin(angle) * y1));
                yp = (double)((-Math.Sin(angle) * x1) + (Math.Cos(angle) * y1));

                rx = Math.Abs(rx);
                ry = Math.Abs(ry);

                rxsq = Math.Pow(rx, 2);
                rysq = Math.Pow(ry, 2);
                xpsq = Math.Pow(xp, 2);
                ypsq = Math.Pow(yp, 2);

                temp = (xpsq / rxsq) + (ypsq / rysq);

                if (temp > 1)
                {
                    rx = (double)(rx * Math.Sqrt(temp));
                    ry = (double)(ry * Math.Sqrt(temp));
                    rxsq = Math.Pow(rx, 2);
                    rysq = Math.Pow(ry, 2);
                }

                sq = ((rxsq * rysq) - (rxsq * ypsq) - (rysq * xpsq)) / ((rxsq * ypsq) + (rysq * xpsq));
                sq = sq < 0 ? 0 : sq;

                mod = (double)(sq == 0.0 ? 0.0 : (largeArc == sweep ? -1 : 1) * Math.Sqrt(sq));

                cxp = (double)(mod * (rx * yp / ry));
                cyp = (double)(mod * -(ry * xp / rx));
                x = (double)((x0 + x) / 2);
                y = (double)((y0 + y) / 2);

                cx = (double)(x + (Math.Cos(angle) * cxp - Math.Sin(angle) * cyp));
                cy = (double)(y + (Math.Sin(angle) * cxp + Math.Cos(angle) * cyp));

                dx = (double)((xp - cxp) / rx);
                dy = (double)((yp - cyp) / ry);
                double dx2 = (double)((-xp - cxp) / rx);
                double dy2 = (double)((-yp - cyp) / ry);

                rxry = (double)(Math.Sqrt(Math.Pow(dx, 2) + Math.Pow(dy, 2)));

                temp = dx;

                mod = dy < 0 ? -1 : 1;
                startAngle = mod * Math.Acos(temp / rxry);
                startAngle = startAngle * 180 / Math.PI;

                rxyp = (double)(Math.Sqrt((Math.Pow(dx, 2) + Math.Pow(dy, 2)) * (Math.Pow(dx2, 2) + Math.Pow(dy2, 2))));
                temp = (double)((dx * dx2) + (dy * dy2));

                mod = (dx * dy2 - dy * dx2) < 0 ? -1 : 1;
                sweepAngle = mod * Math.Acos(temp / rxyp);
                sweepAngle = sweepAngle * 180 / Math.PI;

                if (!sweep && sweepAngle > 0)
                {
                    sweepAngle -= 360;
                }
                else if (sweep && sweepAngle < 0)
                {
                    sweepAngle += 360;
                }

                double endAngle = Math.Atan2(-yp - cyp, -xp - cxp) * 180 / Math.PI;
                startAngle = Math.Atan2(yp - cyp, xp - cxp) * 180 / Math.PI;
                double turn = endAngle - startAngle;
                if (sweepAngle * turn < 0)
                {
                    turn += sweepAngle > 0 ? 360 : -360;
                }
                sweepAngle = turn;

                sweepAngle %= 360d;
                startAngle %= 360d;
            }

            RectangleF r = new RectangleF((float)(cx - rx), (float)(cy - ry), (float)rx * 2, (float)ry * 2);
            return new ArcTemplate(r.X, r.Y, r.Width, r.Height, (float)startAngle, (float)sweepAngle);
        }

		/// <summary>
		/// The cubic control point that a quadratic curve's end point gets: two thirds of the way
		/// from the end point to the quadratic control point.
		/// </summary>
		private static PointF ToCubicControl( PointF end, PointF control )
		{
			// For a curve from (0,0) with control (3,6) to (6,0), the cubic controls are (2,4) and
			// (4,4).
			return new PointF( end.X + 2 * ( control.X - end.X ) / 3, end.Y + 2 * ( control.Y - end.Y ) / 3 );
		}

		private PointF GetPoint( PointF coordinate, PointF currentCoordinate, SvgPathOperationType type )
		{
			// Relative coordinates are added to the current point: with current point (10,5), "l 3
			// -2" gives (13,3).
			if( ( type & SvgPathOperationType.Relative ) == SvgPathOperationType.Relative )
			{
				return new PointF( currentCoordinate.X + coordinate.X, currentCoordinate.Y + coordinate.Y );
			}

			return coordinate;
		}

        private SvgPathOperationType ParseOperationType( string s )
		{
			SvgPathOperationType type = SvgPathOperationType.None;

			if( s != null )
			{	
				s = s.Trim();

				// Only one-character tokens can be commands. Numbers, including single digits,
				// give None, because Char.IsLower is false for digits.
				if( s.Length == 1 )
				{
					switch( s.ToLower()[0] )
					{
						case 'm': type = SvgPathOperationType.MoveTo; break;
						case 'l': type = SvgPathOperationType.Line; break;
						case 'h': type = SvgPathOperationType.HorizontalLine; break;
						case 'v': type = SvgPathOperationType.VerticalLine; break;
						case 'q': type = SvgPathOperationType.QuadraticBezier; break;
						case 't': type = SvgPathOperationType.SmoothQuadraticBezier; break;
						case 'c': type = SvgPathOperationType.CubicBezier; break;
						case 's': type = SvgPathOperationType.SmoothCubicBezier; break;
						case 'z': type = SvgPathOperationType.ClosePath; break;
						case 'a': type = SvgPathOperationType.Arc; break;
					}

					// Lowercase marks the command as relative. An unknown lowercase letter yields
					// only the Relative flag, which the callers mask off and treat as no command.
					if( Char.IsLower( s, 0 ) ) 
					{
						type |= SvgPathOperationType.Relative;
					}
				}
			}
			return type;
		}
	}
}
