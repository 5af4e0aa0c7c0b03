using System.Drawing;

namespace Se.AlteTec.Drawing.Svg
{
	/// <summary>
	/// The scale factors that SvgDocument computed for a pair of input scales, kept so that the
	/// same input can skip the group fitting.
	/// </summary>
	public class ScaleGroupFactor
	{
		private float _inScaleX, _inScaleY, _outScaleX, _outScaleY, _outProportional;
		private SizeF _outTargetSize;

		public ScaleGroupFactor(float inScaleX, float inScaleY, float outScaleX, float outScaleY, float outProportional, SizeF outTargetSize)
		{
			_inScaleX = inScaleX;
			_inScaleY = inScaleY;
			_outScaleX = outScaleX;
			_outScaleY = outScaleY;
			_outProportional = outProportional;
			_outTargetSize = outTargetSize;
		}

		public SizeF OutTargetSize
		{
			get { return _outTargetSize; }
		}

		/// <summary>
		/// The unit factors: scale 1 in and out, for a document of the given view port.
		/// </summary>
		public static ScaleGroupFactor GetUniMatrix(SizeF viewPort)
		{
			return new ScaleGroupFactor(1, 1, 1, 1, 1, viewPort);
		}

		/// <summary>
		/// When the helper's scales are the cached input scales, the cached output scales are
		/// copied into the helper and true is returned.
		/// </summary>
		public bool IfEqualAssimilate(SvgRenderHelper helper)
		{
			if(helper.ScaleX != _inScaleX || helper.ScaleY != _inScaleY)
			{
				return false;
			}
			helper.ScaleX = _outScaleX;
			helper.ScaleY = _outScaleY;
			helper.ProportionalScale = _outProportional;
			return true;
		}
	}
}
