/*
 * Maps "+", "-", "*" and "/" to EquationOperators values; any other text, including the "=" the
 * equation tokenizer also splits on, throws NotSupportedException.
 */
using System;

namespace Se.AlteTec.Mathematics.Algebra
{
	public class EquationOperatorFactory
	{
		public EquationOperatorFactory()
		{
		}

		public static EquationOperators Parse(string str)
		{
			switch (str) 
			{
				case "+":
					return EquationOperators.Addition;
				case "-":
					return EquationOperators.Subtraction;
				case "*":
					return EquationOperators.Multiplication;
				case "/":
					return EquationOperators.Division;
			}
			throw new NotSupportedException("Equation operator " + str + " is not supported");
		}
	}
}
