using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Se.AlteTec.Mathematics.Algebra;

namespace Se.AlteTec.Drawing.Svg.Elements
{
	/// <summary>
	/// A group of elements whose right and bottom edges are given as equations of the scale
	/// factors sx, sy and sp, so that SvgDocument can fit the groups in a box.
	/// </summary>
	public class SvgGroup : SvgElement
	{
		public SvgElementList Elements = new SvgElementList();
		public SvgGroupScaleTypes ScaleType = SvgGroupScaleTypes.Normal;
		public EquationExpression RightEquation = new EquationExpression("sx*0");
		public EquationExpression BottomEquation = new EquationExpression("sy*0");
		public string AnchorXLink, AnchorYLink, ScaleFactorXLink, ScaleFactorYLink;
		public SvgGroup AnchorXGroup, AnchorYGroup, ScaleFactorXGroup, ScaleFactorYGroup;

		public SvgGroup()
		{
			Elements.GroupOwner = this;
		}

		public override void Render( Graphics g, SvgRenderHelper helper )
		{
			foreach( SvgElement element in Elements )
			{
				if( element.IsVisible( helper ) )
				{
					element.Render( g, helper );
				}
			}
		}

		public override ArrayList Render( SvgRenderHelper helper )
		{
			ArrayList shapes = new ArrayList();
			foreach( SvgElement element in Elements )
			{
				shapes.AddRange( element.Render( helper ) );
			}
			return shapes;
		}

		public override GraphicsPath GetGraphicsPath( SvgRenderHelper helper )
		{
			GraphicsPath path = new GraphicsPath();
			foreach( SvgElement element in Elements )
			{
				path.AddPath( element.GetGraphicsPath( helper ), false );
			}
			return path;
		}

		public SvgElement GetElementById( string id )
		{
			foreach( SvgElement element in Elements )
			{
				if( element.Id == id )
				{
					return element;
				}
				if( element is SvgGroup )
				{
					SvgElement found = ( element as SvgGroup ).GetElementById( id );
					if( found != null )
					{
						return found;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A group anchored to another group starts where that group ends: at its right edge
		/// (AnchorXGroup) and its bottom edge (AnchorYGroup) for the current scale factors.
		/// </summary>
		public PointF CalculateOffset( SvgRenderHelper helper )
		{
			PointF offset = new PointF( 0, 0 );
			if( AnchorXGroup != null )
			{
				offset.X = (float)Solve( AnchorXGroup.RightEquation, "w", helper );
			}
			if( AnchorYGroup != null )
			{
				offset.Y = (float)Solve( AnchorYGroup.BottomEquation, "h", helper );
			}
			return offset;
		}

		private static double Solve( EquationExpression expression, string name, SvgRenderHelper helper )
		{
			Equation eq = expression.Equals( name );
			if( eq.ContainsVariable( "sx" ) ) eq["sx"] = helper.ScaleX;
			if( eq.ContainsVariable( "sy" ) ) eq["sy"] = helper.ScaleY;
			if( eq.ContainsVariable( "sp" ) ) eq["sp"] = helper.ProportionalScale;
			return eq.Solve( name );
		}
	}
}
