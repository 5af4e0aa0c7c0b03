namespace Se.AlteTec.Mathematics.Algebra
{
	/// <summary>
	/// Describes an item that can be part of an algebraic equation.
	/// </summary>
	public interface IEquationItem
	{
		/// <summary>
		/// Gets whether the instance or one of its children can be 
		/// calculated.
		/// </summary>
		bool CanCalculate{ get;}
		/// <summary>
		/// Gets the calculated value of the instance.
		/// </summary>
		double CalculatedValue{ get;}
		/// <summary>
		/// Simplifies the instance and its children.
		/// </summary>
		/// <param name="force">
		/// Whether it should not care about uncertainties
		/// (i.e. that there might be variables left).
		/// </param>
		/// <returns>
		/// The simplified instance.
		/// </returns>
		IEquationItem Simplify(bool force);
		/// <summary>
		/// Calculates the instance and its children.
		/// </summary>
		/// <returns>
		/// The resulting value.
		/// </returns>
		IEquationItem Calculate();
		/// <summary>
		/// Retrieves a string representation of the instance.
		/// </summary>
		/// <returns>
		/// A string representation of the instance.
		/// </returns>
		string ToString();
		/// <summary>
		/// Clones the instance and its children.
		/// </summary>
		/// <param name="variables">
		/// The variable values by their identifiers.
		/// </param>
		/// <returns>
		/// The clone of the instance.
		/// </returns>
		IEquationItem Clone(System.Collections.Hashtable variables);
	}
}
