/*
 * Holds an equation as a left and a right expression tree and solves it for one variable. Parse
 * splits the text at '=' and builds each side into a new Equation. Solve works on a clone: it
 * moves everything to the left, simplifies, shifts a lone constant term to the right and divides
 * by the variable's coefficient. Clone gives both sides one shared variable table, so a variable
 * named on each side becomes a single instance.
 */
using System;
using System.Collections;
using Se.AlteTec.Mathematics.Algebra.Operators;

namespace Se.AlteTec.Mathematics.Algebra
{
	public class Equation: EquationExpression, ICloneable
	{
		#region Variables
		private IEquationItem LeftItem;
		private IEquationItem RightItem;
		#endregion
		
		#region Constructors
		public Equation()
		{
		}
		
		internal Equation(IEquationItem leftItem, IEquationItem rightItem, Hashtable variables)
		{
			this.LeftItem  = leftItem;
			this.RightItem = rightItem;
			this._variables= variables;
		}
		#endregion
		
		#region Public methods
		public static Equation Parse(string equation)
		{
			// Exactly one '=' is allowed: "a=b=c" splits into three parts and "a+b" into one, and
			// both throw.
			string[] strVals = equation.Split('=');
			if(strVals.Length != 2)
			{
				throw new EquationException("Can't parse an equation without left and right values");
			}

			Equation newEquation = new Equation();
			newEquation.LeftItem  = ParseExpression(strVals[0], newEquation);
			newEquation.RightItem = ParseExpression(strVals[1], newEquation);
			
			return newEquation;
		}
		
		public double Solve(string variableName)
		{
			EquationVariable variable = GetVariableByName(variableName);

			// Every variable other than the one being solved for must already hold a value,
			// because both sides are reduced with Calculate before they are rearranged.
			foreach(string key in this._variables.Keys)
			{
				if(key != variableName)
				{
					EquationVariable variabe = GetVariableByName(key);
					if(!variabe.IsValueAssigned) throw new EquationException("The variable "+variableName+" cannot be resolved since variable "+key+" has no assigned value");
				}
			}

			// Copy the equation
			Equation copy = this.Clone();
			
			// Simplify
			copy.Simplify(false);

			// Move to left side and change sign
			copy.LeftItem = new SubstractionOperator(copy.LeftItem.Calculate(), copy.RightItem.Calculate()).Calculate();
			// Left minus right is now set equal to zero, so 2*x = 8 becomes 2*x - 8 = 0.
			copy.RightItem= EquationIntegerValue.Zero;

			// Simplify
			copy.LeftItem = copy.LeftItem.Simplify(true);
			
										
			// A sum with a constant on one side moves that constant to the right as zero minus the
			// constant, leaving the other operand on the left.
			if(copy.LeftItem is AdditionOperator)
			{
				AdditionOperator oper = copy.LeftItem as AdditionOperator;
				if(oper.LeftItem is IEquationValue)
				{
					copy.LeftItem  = oper.RightItem;
					copy.RightItem = new SubstractionOperator(copy.RightItem, oper.LeftItem).Calculate();
				}
				else if(oper.RightItem is IEquationValue)
				{
					copy.LeftItem  = oper.LeftItem;
					copy.RightItem = new SubstractionOperator(copy.RightItem, oper.RightItem).Calculate();
				}
			}
			
			// For c - k*x = 0 the sides become k*x = c, and for k*x - c = 0 they also become k*x =
			// c.
			if(copy.LeftItem is SubstractionOperator)
			{
				SubstractionOperator oper = copy.LeftItem as SubstractionOperator;
				if(oper.LeftItem is IEquationValue)
				{
					copy.LeftItem = oper.RightItem;
					copy.RightItem= oper.LeftItem;
				}
				else if(oper.RightItem is IEquationValue)
				{
					copy.LeftItem = oper.LeftItem;
					copy.RightItem= oper.RightItem;
				}
			}

			if(!(copy.LeftItem is EquationVariableFactor)) throw new EquationException("Error in solve algorithm! Left side is not only a EquationVariableFactor\n"+copy.LeftItem.ToString());
			if(!(copy.RightItem is IEquationValue)) throw new EquationException("Error in solve algorithm! Right side is not only a IEquationValue\n"+copy.RightItem.ToString());

			EquationVariableFactor leftoper = copy.LeftItem as EquationVariableFactor;
			IEquationValue oper2	= copy.RightItem as IEquationValue;

			// With a left side of (n/d)*x and a right side of v, x is v*d/n; for 2/3*x = 4 that is
			// 4*3/2 = 6.
			return (oper2.Value * leftoper.Denominator.Value) / leftoper.Nominator.Value;
		}
		
		public void Simplify(bool force)
		{
			this.LeftItem  = this.LeftItem.Simplify(force);
			this.RightItem = this.RightItem.Simplify(force);
		}
		
		public override string ToString()
		{
			return LeftItem.ToString()+" = "+RightItem.ToString();	
		}
		#endregion
		#region ICloneable Members
		object ICloneable.Clone()
		{
			return this.Clone();
		}
	
		public Equation Clone()
		{
			Equation clone = new Equation();
			// A new table is handed to both Clone calls, so each variable is copied once and
			// shared between the cloned sides.
			clone._variables= new Hashtable();

			clone.LeftItem  = this.LeftItem.Clone(clone._variables);
			clone.RightItem = this.RightItem.Clone(clone._variables);
			
			return clone;
		}
		#endregion
	}
}
