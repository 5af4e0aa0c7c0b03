/*
 * Wraps a constant of type T as an operand whose GetValue returns the stored value unchanged.
 * Equality and hash depend on that value alone.
 */
using System;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// A constant operand, e.g. the 2 in "Symbol.Links.Count >= 2".
    /// </summary>
    public class PropertyValue<T> : PropertyValue, IEquatable<PropertyValue<T>>
    {
        #region Field
        public T Value;
        #endregion

        #region Properties
        public override Type PropertyType
        {
            get { return typeof(T); }
        }
        #endregion

        #region Constructors
        public PropertyValue() { }

        public PropertyValue(T value)
        {
            this.Value = value;
        }
        #endregion

        #region PropertyValue Members
        public override object GetValue()
        {
            return Value;
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            // The invariant culture keeps the text the same whatever the user's culture, so 2.5 is
            // written as "2.5" and not "2,5".
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public bool Equals(PropertyValue<T> propertyValue)
        {
            if (propertyValue == null) return false;

            // object.Equals treats two null values as equal and compares boxed value types by
            // value.
            return object.Equals(this.Value, propertyValue.Value);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            // A PropertyValue of a different T casts to null here, so PropertyValue<int> 2 and
            // PropertyValue<long> 2 are unequal.
            return Equals(obj as PropertyValue<T>);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
        #endregion
    }
}
