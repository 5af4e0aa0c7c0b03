using System;
using System.Text.RegularExpressions;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// Base for operands in conditions: either a symbol variable or an integer literal.
    /// </summary>
    public abstract class PropertyValue
    {

        #region Constants
        /// <summary>
        /// Matches the whole string only, so "Symbol.ID2" is not taken as a variable.
        /// </summary>
        private const string ProperyVariable = @"^Symbol\.(?:ID|links\.count|links)$";
        #endregion

        #region Properties
        
        public abstract Type PropertyType { get; }
        #endregion

        #region Abstract methods

        /// <summary>
        /// Returns the value of the <see cref="PropertyValue"/>
        /// </summary>
        /// <returns><value>object</value>A representtion of the actual value</returns>
        public abstract object GetValue();
        #endregion

        #region Static methods

        /// <summary>
        /// Variables are checked before integers, so a name like Symbol.ID never reaches int.Parse.
        /// </summary>
        public static PropertyValue Parse(string value)
        {

            try
            {
                // Check if the value states a ProperyVariable
                if (Regex.IsMatch(value, ProperyVariable, RegexOptions.IgnoreCase)) return new PropertyVariable(value);

                // Check if the value is an integer
                if (Regex.IsMatch(value, @"\d+")) return new PropertyValue<int>(int.Parse(value));
            }
            catch (Exception ex)
            {
                // Any failure inside, such as int.Parse on "12a" or an overflowing number,
                // surfaces as an ApplicationException.
                throw new ApplicationException(string.Format("The supplied value {0} is not a valid PropertyValue", value), ex);
            }

            // No PropertyValue was created
            throw new NotImplementedException(string.Format("The supplied value {0} is not a valid PropertyValue", value));
        }


        protected PropertyValue() { }
        #endregion
    }
}
