/*
 * Parses infix arithmetic text into a tree of equation items and keeps a table of the named
 * variables the parser creates. ParseExpression turns tokens into an EquationChain, recursing into
 * parenthesised groups, and the chain is converted into a single item. Add, Subtract, Multiply and
 * Divide parse more text against the same table and combine it with the current tree.
 * GetVariableByName creates each name once, so every mention of a name parsed against one table
 * uses the same EquationVariable and shares its value.
 */
using System;
using System.Text.RegularExpressions;
using Se.AlteTec.Mathematics.Algebra.Operators;
using Se.AlteTec.Text;

namespace Se.AlteTec.Mathematics.Algebra
{
	public class EquationExpression : ICloneable
	{
		private static StringTokenizer _equationTokenizer;
		/// <summary>
		/// Builds the template once and hands out a clone. ParseExpression sets Source and recurses
		/// into groups while still enumerating the outer text, so a shared instance would have its
		/// Source replaced mid-enumeration.
		/// </summary>
		protected static StringTokenizer EquationTokenizer
		{
			get 
			{
				if(_equationTokenizer == null) 
				{
					_equationTokenizer = new StringTokenizer();
					_equationTokenizer.SetDelimiters(new string[]{"+", "-","*","/","="});
					_equationTokenizer.GroupingTokens.Add("(", ")");
				}
				return _equationTokenizer.Clone() as StringTokenizer;
			}
		}

		private IEquationItem _item;

		[CLSCompliant(false)]
		protected System.Collections.Hashtable _variables = new System.Collections.Hashtable();
		/// <summary>
		/// Unlike GetVariableByName this never creates a variable, so an unknown name throws
		/// EquationException on both get and set.
		/// </summary>
		public double this[string name]
		{
			get
			{
				EquationVariable v = _variables[name] as EquationVariable;
				if(v == null)
					throw new EquationException("No variable with the name " + name + " exists in the equation");
				else
					return v.Value;
			}
			set
			{
				EquationVariable v = _variables[name] as EquationVariable;
				if(v == null)
					throw new EquationException("No variable with the name " + name + " exists in the equation");
				else
					v.Value = value;
			}
		}

		public System.Collections.ICollection VariableNames
		{
			get
			{
				return _variables.Keys;
			}
		}

		public EquationExpression(string equation)
		{
			_item = ParseExpression(equation, this);
		}

		public EquationExpression()
		{
		}

		protected EquationVariable GetVariableByName(string name)
		{
			if(!_variables.ContainsKey(name))
			{
				_variables.Add(name, new EquationVariable(name));
			}
			return _variables[name] as EquationVariable;
		}
	
		protected static IEquationItem ParseExpression(string expression, EquationExpression eq)
		{
			StringTokenizer tokenizer = EquationTokenizer as StringTokenizer;
			tokenizer.Source = expression;

			EquationChain chain = new EquationChain();
			IEquationItem item;
			string data;
			Match m;
			bool negativeTerm = false;

			// Example: for "-2*x", "-" arrives with an empty chain and sets negativeTerm; "2"
			// becomes the integer -2; "*" is added since an item is pending; "x" becomes the
			// factor 1·x.
			foreach(TokenizerToken token in tokenizer.GetTokenEnumerator()) 
			{
				item = null;
				if(token is TokenizerGroupToken) 
				{
					item = ParseExpression(token.InnerValue, eq);
					if(negativeTerm)
						item = new MultiplicationOperator(new EquationIntegerValue(-1), item);
					negativeTerm = false;
				} 
				else if(token is ItemToken) 
				{
					data = token.Value.Trim();
					if((m = Regex.Match(data, @"^(\d+)$")).Success) // Integer
					{
						item = new EquationIntegerValue(((negativeTerm) ? -1 : 1)*int.Parse(m.Groups[1].Value));
					} 
					else if((m = Regex.Match(data, @"^(\d+[.,]\d+)$")).Success) // Double
					{
						// Both '.' and ',' are accepted as the decimal separator and normalised to
						// '.', so parsing does not depend on the current culture.
						item = new EquationValue(((negativeTerm) ? -1 : 1)*double.Parse(m.Groups[1].Value.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
					} 
					else if((m = Regex.Match(data, @"^([A-Za-z][\w]*)$")).Success) // Variable
					{
						// A variable becomes a factor of plus or minus one times the shared
						// variable, which keeps a leading minus.
						item = new EquationVariableFactor((IEquationValue)((negativeTerm) ? EquationIntegerValue.MinusOne : EquationIntegerValue.One), eq.GetVariableByName(m.Groups[1].Value));
					}
					else 
					{
						throw new EquationException("Can't parse group, invalid item value " + data + ". Not parsed as integer, decimal or variable");
					}
					negativeTerm = false;
				} 
				else 
				{
					// When an operator arrives with no operand pending, a '-' negates the next
					// item. Any other operator in that position is an error. The negation applies
					// to the next number, variable or parenthesised group.
					if(chain.Items.Count == chain.Operators.Count) 
					{
						if(token.Value == "-") 
						{
							negativeTerm = true;
						}
						else 
						{
							throw new EquationException("Cant parse multiple operators when last operator is " + token.Value);
						}
					}
					else 
					{
						chain.Add(EquationOperatorFactory.Parse(token.Value));
					}
				}
				if(item != null) 
				{
					chain.Add(item);
				}
			}
			return chain.ConvertToEquationItem();
		}

		/// <summary>
		/// Parses against this expression's table so names already used map to the same variables,
		/// then runs Simplify(false) on the combined tree.
		/// </summary>
		public void Add(string equation)
		{
			IEquationItem item = ParseExpression(equation, this);
			this._item = (new AdditionOperator(this._item, item)).Simplify(false);
		}
		
		public void Subtract(string equation)
		{
			IEquationItem item = ParseExpression(equation, this);
			this._item = (new SubstractionOperator(this._item, item)).Simplify(false);
		}

		public void Multiply(string equation)
		{
			IEquationItem item = ParseExpression(equation, this);
			this._item = (new MultiplicationOperator(this._item, item)).Simplify(false);
		}

		public void Divide(string equation)
		{
			IEquationItem item = ParseExpression(equation, this);
			this._item = (new DivisionOperator(this._item, item)).Simplify(false);
		}

		/// <summary>
		/// Works on a clone so this expression keeps its tree. The right side is parsed against the
		/// clone's table, which is the table handed to the Equation.
		/// </summary>
		public Equation Equals(string equation)
		{
			EquationExpression ee = Clone();
			IEquationItem item = ParseExpression(equation, ee);
			return new Equation(ee._item, item, ee._variables);
		}

		public override string ToString()
		{
			if (_item != null)
				return _item.ToString();
			
			return "";
		}

		object System.ICloneable.Clone()
		{
			return Clone();
		}

		public EquationExpression Clone()
		{
			EquationExpression eqClone = new EquationExpression();
			eqClone._variables = new System.Collections.Hashtable();
			// The copy gets a new table rather than sharing this one's.
			eqClone._item = _item.Clone(eqClone._variables);
			return eqClone;
		}

		public bool ContainsVariable(string name)
		{
			return _variables.ContainsKey(name);
		}

		public void ClearVariableValue(string name)
		{
			// GetVariableByName adds an unknown name as a new variable before it is marked
			// unassigned.
			EquationVariable v = GetVariableByName(name);
			if (v != null)
				v.IsValueAssigned = false;
		}
	}

}
