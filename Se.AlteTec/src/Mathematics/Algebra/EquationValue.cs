namespace Se.AlteTec.Mathematics.Algebra
{
    /// <summary>
    /// A value in the equation. It can't be simplified.
    /// </summary>
    public class EquationValue : Se.AlteTec.Mathematics.Algebra.IEquationValue
    {
        private double _value;

        public double Value
        {
            get
            {
                return _value;
            }
        }


        public bool CanCalculate
        {
            get
            {
                return true;
            }
        }

        public double CalculatedValue
        {
            get
            {
                return this.Value;
            }
        }

        public EquationValue(double value)
        {
            this._value = value;
        }

        /// <summary>
        /// Simplify this item
        /// </summary>
        /// <param name="force">True to force simplification</param>
        /// <returns></returns>
        public Se.AlteTec.Mathematics.Algebra.IEquationItem Simplify(bool force)
        {
            // Whole numbers, including negatives and 0, are turned into EquationIntegerValue. The
            // int cast overflows when the value is outside the int range.
            if(this.Value % 1 == 0)
            {
                return new EquationIntegerValue((int) Value);
            }
            return this;
        }

        /// <summary>
        /// Calculates this item, and returns a simplified and calculated element for that item.
        /// </summary>
        /// <returns>An <c>IEquationItem</c> that has been simplified and calculated.</returns>
        public Se.AlteTec.Mathematics.Algebra.IEquationItem Calculate()
        {
            // A plain value is already as calculated as it can be.
            return this;
        }

        /// <summary>
        /// Returns the value of this class.
        /// </summary>
        /// <returns>The value.</returns>
        public override string ToString()
        {
            // Formatted with the current culture, so the decimal separator depends on the machine
            // settings.
            return "" + this.Value;
        }

        /// <summary>
        /// The variables are ignored because a constant holds no variable references.
        /// </summary>
        public Se.AlteTec.Mathematics.Algebra.IEquationItem Clone( System.Collections.Hashtable variables )
        {
            EquationValue value = new EquationValue(Value);
            return value;
        }
    }
}
