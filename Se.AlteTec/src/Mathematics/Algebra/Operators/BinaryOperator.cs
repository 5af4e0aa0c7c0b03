/*
 * An abstract base for two-operand algebra operators that hold a left and right item, a precedence
 * level and an alternate flag. Level 4 builds multiplication, or division when alternate, and
 * level 5 builds addition, or subtraction when alternate. Calculate and Simplify rewrite this
 * node's children in place. Simplify also folds pairs of values through PerformOperation and
 * flattens same-level chains into one group per kind of term. Clone rebuilds a node of the same
 * runtime type through its two-item constructor.
 */
using System;
using System.Collections;

namespace Se.AlteTec.Mathematics.Algebra.Operators
{
	public abstract class BinaryOperator : AlgebraOperator, IEquationItem
	{
		/// <summary>
		/// Internal so Simplify can relink the right side of other operator nodes it has just
		/// built.
		/// </summary>
		internal IEquationItem _leftItem;
		internal IEquationItem _rightItem;
		private bool _isAlternate;

		public IEquationItem LeftItem
		{
			get { return _leftItem;	}
		}

		public IEquationItem RightItem
		{
			get { return _rightItem; }
		}

		public bool CanCalculate
		{
			get { return LeftItem.CanCalculate && RightItem.CanCalculate; }
		}

		public double CalculatedValue
		{
			// Reading this runs Calculate, which can replace the children of this node.
			get { return Calculate().CalculatedValue;	}
		}

		public bool IsAlternate
		{
			get { return _isAlternate; }
		}

		protected BinaryOperator(IEquationItem leftItem, string @operator, IEquationItem rightItem, 
			int precedenceLevel, bool isAlternate) : base(@operator, precedenceLevel)
		{
			_leftItem = leftItem;
			_rightItem = rightItem;
			_isAlternate = isAlternate;
		}

		public override string ToString()
		{
			return LeftItem.ToString() + " " + base.ToString() + " " + RightItem.ToString();
		}

		public IEquationItem Calculate()
		{
			// A fully calculable node returns its operation's simplified result; otherwise each
			// child is replaced by its simplified, calculated form before this node is simplified.
			if(CanCalculate)
				return PerformOperation().Simplify(false);

			_leftItem = LeftItem.Simplify(false).Calculate();
			_rightItem = RightItem.Simplify(false).Calculate();
			return Simplify(false);
		}

		protected BinaryOperator CreateOperator(IEquationItem leftItem, IEquationItem rightItem)
		{
			return CreateOperator(PrecedenceLevel, IsAlternate, leftItem, rightItem);
		}

		/// <summary>
		/// Subtypes are built by reflection, so each needs a public constructor taking the left and
		/// right items; any level other than 4 or 5 throws NotImplementedException.
		/// </summary>
		protected BinaryOperator CreateOperator(int precedenceLevel, bool alternate, 
			IEquationItem leftItem, IEquationItem rightItem)
		{
			Type result = null;
			switch(precedenceLevel)
			{
				case 4:
					result = alternate ? typeof(DivisionOperator) : 
						typeof(MultiplicationOperator);
					break;
				case 5:
					result = alternate ? typeof(SubstractionOperator) : 
						typeof(AdditionOperator);
					break;
				default:
					throw new NotImplementedException("Operators of precedence level " + precedenceLevel + " is not implemented");
			}

			return Activator.CreateInstance(result, new Object[]{leftItem, rightItem}) as BinaryOperator;
		}

		/// <summary>
		/// Returns the identity for the level, 1 for level 4 and 0 for level 5, so a chain that
		/// opens with a negated term becomes 0 - x or 1 / x.
		/// </summary>
		private Algebra.EquationIntegerValue GetNonAffectingValue(int precedenceLevel)
		{
			switch(precedenceLevel)
			{
				case 4:
					return Algebra.EquationIntegerValue.One;
				case 5:
					return Algebra.EquationIntegerValue.Zero;
				default:
					throw new NotImplementedException("Operators of precedence level " + precedenceLevel + " is not implemented");
			}
		}

		public virtual IEquationItem Simplify(bool force)
		{
			_leftItem = _leftItem.Simplify(force);
			_rightItem = _rightItem.Simplify(force);

			// With force, any two values fold; without it, only two values of the same runtime
			// type fold, such as two EquationIntegerValue.
			if(force)
			{
				if(RightItem is Algebra.IEquationValue && LeftItem is Algebra.IEquationValue)
					return PerformOperation();
			}
			else
			{
				if(LeftItem.GetType().Equals(RightItem.GetType()) && LeftItem is Algebra.IEquationValue)
					return PerformOperation();
			}
			
			BinaryOperator leftBinOp = LeftItem as BinaryOperator;
			BinaryOperator rightBinOp = RightItem as BinaryOperator;
			// Flattening runs only when a child shares this node's precedence level; otherwise the
			// node is returned as it is.
			if((leftBinOp != null && leftBinOp.PrecedenceLevel == PrecedenceLevel) ||
				(rightBinOp != null && rightBinOp.PrecedenceLevel == PrecedenceLevel))
			{
				OperatorEnumerator binOpEnum = new OperatorEnumerator(this);
				BinaryOperator firstBinOp = null,
					currentBinOp = CreateOperator(PrecedenceLevel, false, null, null);

				// build hashtable of Equation item types and move division operations first.
				Hashtable operators = new Hashtable(), positiveNodes = new Hashtable(), 
					lastNodes = new Hashtable(), lastAlternates = new Hashtable();
				IEquationItem currentItem = null;
				// Each pass reads one term and then advances once more; when that second advance
				// fails, the term just read was the last.
				while(binOpEnum.MoveNext())
				{
					currentItem = binOpEnum.Current as IEquationItem;
					// Terms are grouped under a key: the variable for variable factors, one shared
					// key for every operator, one key for all values when forcing, and otherwise
					// the term's runtime type.
					object key = currentItem.GetType();
					if(currentItem is Algebra.EquationVariableFactor)
					{
						key = (currentItem as Algebra.EquationVariableFactor).Variable;
						string v = (currentItem as Algebra.EquationVariableFactor).Variable.Name;
					}
					else if(currentItem is AlgebraOperator)
					{
						key = typeof(AlgebraOperator);
					}
					else if(force && currentItem is IEquationValue)
					{
						key = typeof(IEquationValue);
					}

					IEquationItem lastNode = lastNodes[key] as IEquationItem;
					// A repeated key extends that key's chain; the chain nests to the right, so the
					// operator is alternate when the current term's sign differs from the last one's.
					if(lastNode != null)
					{
						// For a then b with b alternate, the first pass only records a, and this
						// step builds a - null. At the end, the open right slot receives b, giving
						// a - b.
						BinaryOperator newOperator = CreateOperator(PrecedenceLevel, 
							binOpEnum.IsAlternate != (bool)lastAlternates[key], lastNode, null);
						BinaryOperator lastPositiveOperator = 
							positiveNodes[key] as BinaryOperator;

						if(lastPositiveOperator != null)
						{
							lastPositiveOperator._rightItem = newOperator;
						}
						else
						{
							operators[key] = newOperator;
						}
						positiveNodes[key] = newOperator;
						
					}
					else if(binOpEnum.IsAlternate)
					{
						// The first term of a key is negated here, so it opens the chain with the
						// identity value on the left.
						BinaryOperator newOperator 
							= CreateOperator(PrecedenceLevel, binOpEnum.IsAlternate, 
							GetNonAffectingValue(PrecedenceLevel), null);
						operators[key] = newOperator;
						positiveNodes[key] = newOperator;
					}

					lastNodes[key] = currentItem;
					lastAlternates[key] = binOpEnum.IsAlternate;

					if(!binOpEnum.MoveNext())
					{
						// Closing each open chain with its last term also removes that key from
						// lastNodes, leaving only keys seen once with a positive sign.
						foreach(Object o in positiveNodes.Keys)
						{
							IEquationItem lastItem = lastNodes[o] as IEquationItem;
							BinaryOperator positiveBinOp = positiveNodes[o] as BinaryOperator;
							positiveBinOp._rightItem = lastItem;
							lastNodes.Remove(o);
						}
						break;
					}

					currentBinOp = binOpEnum.Current as BinaryOperator;
				}
				currentItem = null;
				

				// A single group needs no wrapping operator, so that group is simplified and
				// returned directly.
				if(operators.Keys.Count + lastNodes.Keys.Count == 1)
				{
					// only one item, either leftoperator or lastnode => simplify its result and return
					if(operators.Keys.Count == 1)
					{
						System.Collections.IEnumerator e = operators.Keys.GetEnumerator();
						e.MoveNext();
						Object key = e.Current;
						currentItem = operators[key] as IEquationItem;
					}
					else
					{
						System.Collections.IEnumerator e = lastNodes.Keys.GetEnumerator();
						e.MoveNext();
						Object key = e.Current;
						currentItem = lastNodes[key] as IEquationItem;
					}
					return currentItem.Simplify(force);
				}

				currentItem = null;
				// The groups are joined with non-alternate operators nesting to the right, so g1,
				// g2, g3 become g1 op (g2 op g3). Chained groups come first, then single terms,
				// each in Hashtable key order, which is not insertion order.
				firstBinOp = currentBinOp = CreateOperator(this.PrecedenceLevel, false, null, null);
				
				// group together operatations in a new format with operators first.
				foreach(Object key in operators.Keys)
				{
					if(currentItem != null)
					{
						// Populate right property of current binary operator
						currentBinOp._rightItem = CreateOperator(this.PrecedenceLevel, false, currentItem, null);
						currentBinOp = (currentBinOp.RightItem as BinaryOperator);
					}
					currentItem = (operators[key] as IEquationItem).Simplify(force);

					// note: _leftItem is used directly due to performance reasons
					if(currentBinOp.LeftItem == null)
					{
						currentBinOp._leftItem = currentItem;
						currentItem = null;
					}
				}
				// group together plus operatations in a new format with plus operators first.
				foreach(Object key in lastNodes.Keys)
				{
					if(currentItem != null)
					{
						// Populate right property of current binary operator
						currentBinOp._rightItem = CreateOperator(this.PrecedenceLevel, false, currentItem, null);
						currentBinOp = (currentBinOp.RightItem as BinaryOperator);
					}
					currentItem = (lastNodes[key] as IEquationItem).Simplify(force);

					// note: _leftItem is used directly due to performance reasons
					if(currentBinOp.LeftItem == null)
					{
						currentBinOp._leftItem = currentItem;
						currentItem = null;
					}
				}

				// The term still pending fills the last right slot; with exactly two groups the
				// result is g1 op g2.
				currentBinOp._rightItem = currentItem;
				
				return firstBinOp;
			}
			return this;
		}

		public IEquationItem Clone(Hashtable variables)
		{
			Type t = this.GetType();
			// Children are cloned with the same variables table passed to each, and the clone is
			// built through the two-item constructor.
			BinaryOperator clone = Activator.CreateInstance(t, new Object[]{
											   LeftItem.Clone(variables),
											   RightItem.Clone(variables)}) as BinaryOperator;
			return clone;
		}
	}
}
