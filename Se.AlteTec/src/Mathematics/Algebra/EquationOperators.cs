namespace Se.AlteTec.Mathematics.Algebra
{
	/// <summary>
	/// Codifies the operators of an equation item.
	/// </summary>
	public enum EquationOperators
	{
		/// <summary>
		/// The item describes an addition.
		/// </summary>
		Addition,
		/// <summary>
		/// The item describes a subtraction.
		/// </summary>
		Subtraction,
		/// <summary>
		/// The item describes a multiplication.
		/// </summary>
		Multiplication,
		/// <summary>
		/// The item describes a division.
		/// </summary>
		Division,
		/// <summary>
		/// The item describes an equal sign or assignment.
		/// </summary>
		Equals
	}
}
