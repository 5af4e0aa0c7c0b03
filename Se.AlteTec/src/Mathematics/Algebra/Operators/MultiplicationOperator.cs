/*
 * Implements multiplication in the algebra expression tree. Evaluation multiplies the calculated
 * values of both sides. Simplify folds constant factors into variable terms and distributes a
 * product over an operator chain whose precedence differs from this operator's. MultiplyTree does
 * the distribution by rebuilding that chain with each operand wrapped in a new multiplication.
 */
using System;

namespace Se.AlteTec.Mathematics.Algebra.Operators
{
	public class MultiplicationOperator : BinaryOperator, IEquationItem
	{
		/// <summary>
		/// Simplify compares precedence level 4 with the precedence of child operators to decide
		/// whether to distribute.
		/// </summary>
		public MultiplicationOperator(IEquationItem leftItem, IEquationItem rightItem) : base(leftItem, "*", rightItem, 4, false)
		{
		}

		protected override IEquationItem PerformOperation ()
		{
			return new EquationValue(LeftItem.CalculatedValue * RightItem.CalculatedValue);	
		}
		
		public override IEquationItem Simplify(bool force)
		{
			// A zero value on either side returns Zero before the children are simplified.
			if( LeftItem is IEquationValue && ((IEquationValue)LeftItem).Value == 0 ) return EquationIntegerValue.Zero;
			if( RightItem is IEquationValue && ((IEquationValue)RightItem).Value == 0 ) return EquationIntegerValue.Zero;
			
			IEquationItem newItem = base.Simplify(force);
			
			if(newItem is MultiplicationOperator)
			{
				// Folds k*(n/d*x) into the factor by scaling its nominator; the factor is modified
				// and returned in place of this operator.
				if(LeftItem is EquationVariableFactor && RightItem is IEquationValue)
				{
					EquationVariableFactor oper = LeftItem as EquationVariableFactor;
					oper.Multiply(RightItem as IEquationValue);
					return oper;
				}
				if(RightItem is EquationVariableFactor && LeftItem is IEquationValue)
				{
					EquationVariableFactor oper = RightItem as EquationVariableFactor;
					oper.Multiply(LeftItem as IEquationValue);
					return oper;
				}

				if(LeftItem is EquationVariableFactor && RightItem is EquationVariableFactor)
				{
					EquationVariableFactor left  = LeftItem as EquationVariableFactor;
					EquationVariableFactor right = RightItem as EquationVariableFactor;
					if(left.Variable == right.Variable) throw new NotImplementedException("Pow of variables are not implemented");
				}

				// When exactly one side is an operator of a different precedence, the other side
				// is distributed over it and the result is simplified again.
				if(!(LeftItem is BinaryOperator) && RightItem is BinaryOperator ||
					!(RightItem is BinaryOperator) && LeftItem is BinaryOperator)
				{
					BinaryOperator binaryOper = null;
					IEquationItem itm = null;
					if(!(LeftItem is BinaryOperator) && RightItem is BinaryOperator)
					{
						binaryOper = RightItem as BinaryOperator;
						itm = LeftItem;
					}
					else
					{
						binaryOper = LeftItem as BinaryOperator;
						itm = RightItem;
					}
					if(binaryOper.PrecedenceLevel != this.PrecedenceLevel)
					{
						return MultiplyTree(itm, binaryOper).Simplify(force);
					}
				}
				if(LeftItem is BinaryOperator && RightItem is BinaryOperator)
				{
					BinaryOperator leftBinaryOper = LeftItem as BinaryOperator;
					BinaryOperator rightBinaryOper = RightItem as BinaryOperator;
					// When both sides are operators that share a precedence different from this
					// one's, each operand of the right chain is multiplied by the whole left
					// operand.
					if(leftBinaryOper.PrecedenceLevel != this.PrecedenceLevel && leftBinaryOper.PrecedenceLevel == rightBinaryOper.PrecedenceLevel)
					{
						return MultiplyTree(leftBinaryOper, rightBinaryOper).Simplify(force);
					}
				}
				
			}

			return newItem;
		}

		/// <summary>
		/// Multiplies the tree. Ex: factor = 10 and treeBase = 2*(5+5), will result in 20*(5+5)
		/// </summary>
		/// <param name="factor">The factor to use.</param>
		/// <param name="treeBase">The tree base to precede</param>
		/// <returns></returns>
		IEquationItem MultiplyTree(IEquationItem factor, BinaryOperator treeBase)
		{
			BinaryOperator topItem = null;
			BinaryOperator o = null;
			// The loop expects the enumerator to yield operand, operator, operand and so on in
			// turn. Each operand becomes factor times operand, and each operator is recreated with
			// that product as its left side and linked through _rightItem.
			OperatorEnumerator oenu = new OperatorEnumerator(treeBase);
			oenu.MoveNext();
			IEquationItem rightItem = CreateOperator(PrecedenceLevel, IsAlternate, factor, oenu.Current as IEquationItem);
			oenu.MoveNext();
			do
			{
				BinaryOperator bo = oenu.Current as BinaryOperator;
				BinaryOperator subOper = CreateOperator(bo.PrecedenceLevel, bo.IsAlternate, rightItem, null);
				if(topItem == null)
				{
					topItem = o = subOper;
				}
				else
				{
					o._rightItem = subOper;
					o = subOper;
				}
				oenu.MoveNext();
				rightItem = CreateOperator(PrecedenceLevel, IsAlternate, factor, oenu.Current as IEquationItem);
			}
			while(oenu.MoveNext());
			// The last wrapped operand fills the right side of the deepest rebuilt operator.
			o._rightItem = rightItem;
			return topItem;
		}
	}
}
