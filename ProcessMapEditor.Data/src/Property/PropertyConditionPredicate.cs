/*
 * Holds one comparison between two operands and evaluates it. The constructor parses the operand
 * text with PropertyValue.Parse and the operator text with ParsePredicate. Evaluate fetches both
 * values, compares them with Comparer.Default, and maps the sign of the result onto the operator.
 * ToString writes the operator's display name, and Equals and GetHashCode compare the operator and
 * both operands.
 */
using System;
using System.Collections;
using Se.AlteTec.ComponentModel;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// A comparison of two values, e.g. "Symbol.Links.Count >= 2".
    /// </summary>
    public class PropertyConditionPredicate : PropertyCondition, IEquatable<PropertyConditionPredicate>
    {
        #region Properties
        public PropertyValue Left { get; set; }
        public PropertyPredicate Predicate { get; set; }
        public PropertyValue Right { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Operands are read by <see cref="PropertyValue.Parse"/>; the operator is one of
        /// = == != &lt;&gt; &lt; &gt; &lt;= &gt;=.
        /// </summary>
        public PropertyConditionPredicate(string left, string predicate, string right)
        {
            // Trimming means " >= " and ">=" parse alike, and a null argument throws on Trim.
            Left = PropertyValue.Parse(left.Trim());
            Predicate = ParsePredicate(predicate.Trim());
            Right = PropertyValue.Parse(right.Trim());
        }
        #endregion

        #region PropertyCondition Members
        public override bool Evaluate()
        {
            // When both values are non-null, Comparer.Default needs the left one to be
            // IComparable, and values of different types may throw. A null sorts before any
            // non-null value and equals another null. With Left 3 and Right 2 the comparison is
            // positive, so Greater and GreaterOrEqual hold.
            int comparison = Comparer.Default.Compare(Left.GetValue(), Right.GetValue());
            switch (Predicate)
            {
                case PropertyPredicate.Equal: return comparison == 0;
                case PropertyPredicate.NotEqual: return comparison != 0;
                case PropertyPredicate.Greater: return comparison > 0;
                case PropertyPredicate.Less: return comparison < 0;
                case PropertyPredicate.LessOrEqual: return comparison <= 0;
                // Any value not matched above, GreaterOrEqual included, is treated as >=.
                default: return comparison >= 0;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The operator is written as its display name (e.g. "=="), which Parse reads back.
        /// </summary>
        public override string ToString()
        {
            // Reflection reads the EnumDisplayNameAttribute on the enum field named after
            // Predicate, and names[0] expects that attribute to be present on the field.
            object[] names = typeof(PropertyPredicate).GetField(Predicate.ToString())
                .GetCustomAttributes(typeof(EnumDisplayNameAttribute), false);
            return Left + " " + ((EnumDisplayNameAttribute)names[0]).DisplayName + " " + Right;
        }

        public bool Equals(PropertyConditionPredicate predicate)
        {
            if (predicate == null) return false;

            return Predicate == predicate.Predicate &&
                object.Equals(Left, predicate.Left) &&
                object.Equals(Right, predicate.Right);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            return Equals(obj as PropertyConditionPredicate);
        }

        public override int GetHashCode()
        {
            int hash = Left != null ? Left.GetHashCode() : 0;
            hash = 29 * hash + Predicate.GetHashCode();
            return 29 * hash + (Right != null ? Right.GetHashCode() : 0);
        }
        #endregion

        #region Private Methods
        private static PropertyPredicate ParsePredicate(string predicate)
        {
            switch (predicate)
            {
                case "=":
                // Both spellings of equality, and likewise of inequality, map to one value, so "="
                // and "==" conditions compare equal once parsed, and ToString writes back a single
                // spelling.
                case "==": return PropertyPredicate.Equal;
                case "!=":
                case "<>": return PropertyPredicate.NotEqual;
                case ">": return PropertyPredicate.Greater;
                case "<": return PropertyPredicate.Less;
                case "<=": return PropertyPredicate.LessOrEqual;
                case ">=": return PropertyPredicate.GreaterOrEqual;
                default: throw new NotSupportedException(string.Format("The operator {0} is not supported.", predicate));
            }
        }
        #endregion
    }
}
