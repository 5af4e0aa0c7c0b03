namespace Se.AlteTec.Mathematics.Algebra.Operators
{
	public class AdditionOperator : BinaryOperator, IEquationItem
	{
		public AdditionOperator(
			IEquationItem leftItem, 
			IEquationItem rightItem) 
			: base(leftItem, "+", rightItem, 5, false)
		{
		}

		protected override IEquationItem PerformOperation()
		{
			return 
				new EquationValue(
				LeftItem.CalculatedValue + 
				RightItem.CalculatedValue);
		}

		/// <summary>
		/// Adding zero on either side drops the operator; two factors of the same variable become
		/// one new factor, and the operands keep their values.
		/// </summary>
		public override IEquationItem Simplify(bool force)
		{
			if(LeftItem is Algebra.IEquationValue && 
				((Algebra.IEquationValue) LeftItem).Value == 0)
			{
				return RightItem.Simplify(force);
			}

			if(RightItem is Algebra.IEquationValue && 
				((Algebra.IEquationValue) RightItem).Value == 0)
			{
				return LeftItem.Simplify(force);
			}

			IEquationItem simplified = base.Simplify(force);

			if(simplified is AdditionOperator)
			{
				if(LeftItem is Algebra.EquationVariableFactor && 
					RightItem is Algebra.EquationVariableFactor)
				{
					Algebra.EquationVariableFactor leftFactor = (LeftItem as Algebra.EquationVariableFactor);
					Algebra.EquationVariableFactor rightFactor = (RightItem as Algebra.EquationVariableFactor);
					if(leftFactor.HasTheSameVariable(rightFactor))
					{
						Algebra.EquationVariableFactor sum = new Algebra.EquationVariableFactor(leftFactor.Nominator, leftFactor.Denominator, leftFactor.Variable);
						sum.Add(rightFactor);
						return sum;
					}
				}
			}
			
			return simplified;
		}
	}
}
