using Se.AlteTec.Mathematics.Algebra;

namespace Se.AlteTec.Mathematics.Algebra.Operators
{
	public class SubstractionOperator : BinaryOperator, IEquationItem
	{
		public SubstractionOperator(IEquationItem leftItem, IEquationItem rightItem) : base(leftItem, "-", rightItem, 5, true)
		{
		}

		protected override IEquationItem PerformOperation()
		{
			return new EquationValue (this.LeftItem.CalculatedValue - this.RightItem.CalculatedValue);
		}

		public override IEquationItem Simplify(bool force)
		{
			// 0 - x is rewritten as -1 * x and then simplified further.
			if (this.LeftItem is IEquationValue && ((IEquationValue)this.LeftItem).Value == 0)
			{
				return new MultiplicationOperator(EquationIntegerValue.MinusOne, this.RightItem).Simplify(force);
			}
			else if (this.RightItem is IEquationValue && ((IEquationValue)this.RightItem).Value == 0)
			{
				// x - 0 reduces to x.
				return this.LeftItem.Simplify(force);
			}
			// Do default simplification (i.e. calculate values)
			IEquationItem item = base.Simplify(force);

			// If the simplification did not found any values for wich to simplify,
			// then the operator is what it was when called.
			if (item is SubstractionOperator && LeftItem is EquationVariableFactor && RightItem is EquationVariableFactor)
			{
				// If both agrument are factors we may simplify further
				EquationVariableFactor leftItem = LeftItem as EquationVariableFactor;
				EquationVariableFactor rightItem = RightItem as EquationVariableFactor;
				// If both of the factors are variables of the same type (same variable objects)
				// we can simplify the equation by subtracting them from each other
				if (leftItem.HasTheSameVariable (rightItem))
				{
					// The difference is a new factor, so the operands keep their values.
					EquationVariableFactor difference = new EquationVariableFactor(leftItem.Nominator, leftItem.Denominator, leftItem.Variable);
					difference.Subtract(rightItem);
					return difference.Simplify (force);
				}
				else
				{
					return item;
				}
			}
			return item;
		}
	}
}
