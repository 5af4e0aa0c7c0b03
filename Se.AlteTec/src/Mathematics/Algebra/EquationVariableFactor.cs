/*
 * Represents a term (nominator/denominator)*variable and the arithmetic the simplifier applies to
 * it. Multiply, Divide, Add and Subtract change the fraction in place rather than return a new
 * term. Add and Subtract keep an exact reduced integer fraction when both denominators are
 * EquationIntegerValue and both nominators are whole; otherwise they fall back to a single double
 * over One. Calculate substitutes the variable's value once one is assigned, and Clone looks
 * variables up by name in a shared table.
 */
using System;

namespace Se.AlteTec.Mathematics.Algebra
{
	public class EquationVariableFactor : IEquationItem
	{
		#region Variables
		private EquationVariable _variable;
		private IEquationValue _nominator;
		private IEquationValue _denominator;
		#endregion
		#region Properties
		public EquationVariable Variable
		{
			get{ return _variable;}
		}

		public IEquationValue Nominator
		{
			get{ return _nominator; }
		}

		public IEquationValue Denominator
		{
			get{ return _denominator; }
		}
		#endregion

		#region Constructors
		public EquationVariableFactor(IEquationValue nominator, IEquationValue denominator, EquationVariable variable)
		{
			_nominator		= nominator;
			_denominator	= denominator;
			_variable		= variable;
		}

		public EquationVariableFactor(IEquationValue nominator, EquationVariable variable) : this(nominator, EquationIntegerValue.One, variable)
		{
		}

		public EquationVariableFactor(EquationVariable variable) : this(EquationIntegerValue.One, EquationIntegerValue.One, variable)
		{
		}
		#endregion

		/// <summary>
		/// Because Clone maps each variable name to one shared instance, factors copied from the
		/// same equation still match here.
		/// </summary>
		public bool HasTheSameVariable(IEquationItem item)
		{
			if(item is EquationVariableFactor)
			{
				EquationVariableFactor oper = item as EquationVariableFactor;
				return oper.Variable == this.Variable;
			}
			return false;
		}

		/// <summary>
		/// Multiply and Divide modify this instance, so every expression that holds the same factor
		/// sees the change.
		/// </summary>
		public void Multiply(IEquationValue value)
		{
			_nominator	= new EquationValue(_nominator.Value * value.Value);
		}

		/// <summary>
		/// Divides by growing the denominator: dividing 2/3*x by 4 gives 2/12*x, left unreduced.
		/// </summary>
		public void Divide(IEquationValue value)
		{
			_denominator= new EquationValue(_denominator.Value * value.Value);
		}
		
		public void Subtract(EquationVariableFactor var)
		{
			if(!HasTheSameVariable(var)) throw new EquationException("Can't subtract two EquationVariableFactor where the variables differ!");
			// With equal denominators only the nominators are combined and nothing is reduced, so
			// 3/4 - 1/4 stays 2/4.
			if(this.Denominator.Value == var.Denominator.Value)
			{
				_nominator = new EquationValue(this.Nominator.Value - var.Nominator.Value);
				return;
			}
			if(_denominator is EquationIntegerValue && var.Denominator is EquationIntegerValue
				&& this.Nominator.Value == Math.Floor(this.Nominator.Value) && var.Nominator.Value == Math.Floor(var.Nominator.Value))
			{
				// Products are cast to int, so very large values
				// overflow. For 1/2 - 1/3: b = 6, a = 3 - 2 = 1, so the result is 1/6.
				int b = (int)(this.Denominator.Value * var.Denominator.Value);
				int a = (int)(this.Nominator.Value  * var.Denominator.Value - 
					   	      var.Nominator.Value   * this.Denominator.Value);
			
				// Simplify
				int ggt = MathUtil.GreatestCommonDenominator(b, a);

				b /= ggt;
				a /= ggt;
			
				_nominator	 = new EquationIntegerValue(a);
				_denominator = new EquationIntegerValue(b);
			}
			else
			{
				// Fallback for parts that are not integers: 0.5/2 - 1/3 gives 0.25 - 0.333... =
				// -0.0833... over a denominator of One.
				Double newVal = this.Nominator.Value / this.Denominator.Value - 
								var.Nominator.Value / var.Denominator.Value;

				_nominator	 = new EquationValue(newVal);
				_denominator = EquationIntegerValue.One;
			}
		}

		public void Add(EquationVariableFactor var)
		{
			if(!HasTheSameVariable(var)) throw new EquationException("Can't add two EquationVariableFactor where the variables differ!");
			if(this.Denominator.Value == var.Denominator.Value)
			{
				_nominator = new EquationValue(this.Nominator.Value + var.Nominator.Value);
				return;
			}

			// Cross-multiplies and reduces by the common divisor: for 1/2 + 1/6, b = 12 and a = 6
			// + 2 = 8; the divisor is 4 and the result is 2/3.
			if(_denominator is EquationIntegerValue && var.Denominator is EquationIntegerValue
				&& this.Nominator.Value == Math.Floor(this.Nominator.Value) && var.Nominator.Value == Math.Floor(var.Nominator.Value))
			{
				int b = (int)(this.Denominator.Value * var.Denominator.Value);
				int a = (int)(this.Nominator.Value  * var.Denominator.Value +
					var.Nominator.Value   * this.Denominator.Value);
			
				// Simplify
				int ggt = MathUtil.GreatestCommonDenominator(b, a);

				b /= ggt;
				a /= ggt;
			
				_nominator	 = new EquationIntegerValue(a);
				_denominator = new EquationIntegerValue(b);
			}
			else
			{
				Double newVal = this.Nominator.Value / this.Denominator.Value + 
					var.Nominator.Value / var.Denominator.Value;

				_nominator	 = new EquationValue(newVal);
				_denominator = EquationIntegerValue.One;
			}
		}
		#region IEquationItem Members

		public double CalculatedValue
		{
			get
			{
				if( CanCalculate ) return Calculate().CalculatedValue;
				throw new EquationException("Can't Calculate value if no value is assigned to the variable.");
			}
		}

		public bool CanCalculate
		{
			get{ return Variable.IsValueAssigned;	}
		}

		public IEquationItem Simplify(bool force)
		{
			// The zero-nominator check runs first, so even 0/0 simplifies to Zero. Any other
			// fraction is returned unchanged and is not reduced.
			if( _nominator.Value == 0 )
			{
				return EquationIntegerValue.Zero;
			}
			else if(_denominator.Value == 0)
			{
				throw new DivideByZeroException("Division by zero occured when trying to simplify a division");
			}

			return this;
		}

		public IEquationItem Calculate()
		{
			if(CanCalculate)
			{
				// Gives a plain value once the variable is assigned; with x = 6 and a coefficient
				// of 2/3 the result is 4. Otherwise the factor itself is returned.
				return new EquationValue(this.Variable.Value * this.Nominator.Value / this.Denominator.Value);
			}
			return this;
		}

		public override string ToString ()
		{
			string ret = "";
			// A 1/1 coefficient is left out, and so is a denominator of 1: 2/3 gives "2/3*x", 3/1
			// gives "3*x" and 1/1 gives "x".
			if(this.Nominator.Value != 1 || this.Denominator.Value != 1) ret += this.Nominator.Value;
			if(this.Denominator.Value != 1) ret += "/"+this.Denominator.Value;
			if(ret.Length > 0) ret += "*";
			ret += this.Variable.ToString();
			return ret;
		}
		#endregion

		#region IEquationItem Members

		public IEquationItem Clone(System.Collections.Hashtable variables)
		{
			EquationVariable var = null;
			// Reuses a variable already copied under this name, so all factors in one cloned
			// equation share one instance; the first occurrence is cloned and recorded.
			if(variables.ContainsKey(Variable.Name))
			{
				var = variables[Variable.Name] as EquationVariable;
			}
			else
			{
				var = Variable.Clone() as EquationVariable;
				variables.Add(var.Name, var);
			}

			EquationVariableFactor fac = new EquationVariableFactor(this.Nominator.Clone(variables) as IEquationValue, this.Denominator.Clone(variables) as IEquationValue, var);

			return fac;
		}

		#endregion
	}
}
