namespace Se.AlteTec.Mathematics.Algebra
{
	/// <summary>
	/// Integer constant; the shared Zero, One and MinusOne instances are returned by the Simplify
	/// and Calculate methods of this class.
	/// </summary>
	public class EquationIntegerValue : IEquationValue, IEquationItem
	{
		public static EquationIntegerValue Zero = new EquationIntegerValue(0);
		public static EquationIntegerValue One = new EquationIntegerValue(1);
		public static EquationIntegerValue MinusOne = new EquationIntegerValue(-1);

		private int _value;

		public int IntegerValue
		{
			get { return _value;	}
		}

		public double Value
		{
			get { return _value; }
		}

		public bool CanCalculate
		{
			get { return true; }
		}

		public double CalculatedValue
		{
			get { return Value; }
		}

		public EquationIntegerValue(int value)
		{
			_value = value;
		}

		/// <summary>
		/// "" + int gives the decimal text, e.g. "-1".
		/// </summary>
		public override string ToString()
		{
			return "" + IntegerValue;
		}

		public IEquationItem Simplify(bool force)
		{
			// We dont need to clone since the value of the expression is unchanged.
			return this;
		}

		public IEquationItem Calculate()
		{
			// We dont need to clone since the value of the expression is unchanged.
			return this;
		}

		public IEquationItem Clone(System.Collections.Hashtable variables)
		{
			EquationIntegerValue clone = new EquationIntegerValue(IntegerValue);
			return clone;
		}
	}
}
