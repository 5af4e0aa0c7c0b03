namespace Se.AlteTec.Mathematics.Algebra
{
	/// <summary>
	/// Describes an item of an algebraic equation that has a value.
	/// </summary>
	public interface IEquationValue : IEquationItem
	{
		/// <summary>
		/// Gets the raw value of the instance.
		/// </summary>
		double Value{ get;}
	}
}
