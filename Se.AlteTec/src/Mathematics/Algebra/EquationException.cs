using System;

namespace Se.AlteTec.Mathematics.Algebra
{
	/// <summary>
	/// Thrown when an equation or expression can't be built or solved.
	/// </summary>
	public class EquationException : ApplicationException
	{
		public EquationException(string message) : base(message)
		{
		}
	}
}
