/*
 * Division node of an equation tree: evaluation divides the operands' calculated values, and
 * simplification rejects a literal zero divisor, turns a literal zero dividend into zero, runs the
 * base simplification, then folds a variable factor over a value into that factor.
 */
using System;

namespace Se.AlteTec.Mathematics.Algebra.Operators
{
	public class DivisionOperator : BinaryOperator, IEquationItem
	{
		public DivisionOperator(IEquationItem leftItem, IEquationItem rightItem) : base(leftItem, "/", rightItem, 4, true)
		{
		}

		protected override IEquationItem PerformOperation ()
		{
			return new EquationValue(LeftItem.CalculatedValue / RightItem.CalculatedValue);	
		}

		public override IEquationItem Simplify(bool force)
		{
			// This check runs first, so 0 / 0 throws instead of simplifying to zero.
			if( RightItem is IEquationValue && ((IEquationValue)RightItem).Value == 0 )
			{
				throw new DivideByZeroException("Division by zero occured when trying to simplify a division");
			}
			// 0 / x is zero.
			if( LeftItem is IEquationValue && ((IEquationValue)LeftItem).Value == 0 ) return EquationIntegerValue.Zero;

			IEquationItem newItem = base.Simplify(force);

			// The fold applies only when the base result is still a division whose left side is a
			// variable factor and whose right side is a value; that factor is returned after
			// Divide.
			if(newItem is DivisionOperator && LeftItem is EquationVariableFactor && RightItem is IEquationValue)
			{
				EquationVariableFactor oper = LeftItem as EquationVariableFactor;
				oper.Divide(RightItem as IEquationValue);
				return oper;
			}
			return newItem;
		}
	}
}
