using System;

namespace Se.AlteTec
{
    /// <summary>
    /// Helpers for enum values given as text.
    /// </summary>
    public static class EnumUtil
    {
        /// <summary>
        /// Parses a name or number of <paramref name="enumType"/>, ignoring case, and returns the
        /// boxed value, or null when the text is empty, does not parse or names no defined value.
        /// </summary>
        public static object ParseValidEnum(Type enumType, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }
            object result;
            try
            {
                result = Enum.Parse(enumType, value, true);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (OverflowException)
            {
                return null;
            }
            return Enum.IsDefined(enumType, result) ? result : null;
        }
    }
}
