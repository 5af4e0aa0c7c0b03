using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Se.AlteTec;
using ProcessMapEditor.Data.V3;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// A method call on the current item, e.g. Symbol.Links.IsPropertySet("Approved"): true when
    /// any link of the <see cref="ProcessItem"/> of the current context has that property.
    /// </summary>
    public class PropertyConditionMethod : PropertyCondition, IEquatable<PropertyConditionMethod>
    {
        #region Constants
        private const string IsPropertySetMethod = "Symbol.Links.IsPropertySet";
        #endregion

        #region Properties
        public string Method { get; set; }

        /// <summary>
        /// The arguments as written, quotes included.
        /// </summary>
        public string[] Parameters { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// <paramref name="parameters"/> is the comma separated argument list, optionally ending
        /// with the closing parenthesis; commas inside quotes do not split.
        /// </summary>
        public PropertyConditionMethod(string method, string parameters)
        {
            Method = method.Trim();

            List<string> list = new List<string>();
            foreach (Match m in Regex.Matches(Regex.Replace(parameters, @"\)\s*$", ""), @"""[^""]*""|'[^']*'|[^,\s][^,]*"))
            {
                list.Add(m.Value.Trim());
            }
            Parameters = list.ToArray();
        }
        #endregion

        #region PropertyCondition Members
        public override bool Evaluate()
        {
            if (!string.Equals(Method, IsPropertySetMethod, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException(string.Format("The method {0} is not supported", Method));
            }

            // The context must be set before calling
            if (Context<ProcessItem>.CurrentContext == null) throw new ApplicationException("The ProcessItem context is not set, cannot evaluate " + Method);

            string property = UnQuoteIfNeeded(Parameters[0]);
            foreach (ProcessItemLink link in Context<ProcessItem>.CurrentInstance.Links)
            {
                if (link.Properties.Contains(property)) return true;
            }
            return false;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Removes one pair of enclosing double or single quotes (and surrounding white space).
        /// </summary>
        public static string UnQuoteIfNeeded(string value)
        {
            if (value == null) return null;

            Match m = Regex.Match(value, @"^\s*(?:""(?<v>.*)""|'(?<v>.*)')\s*$", RegexOptions.Singleline);
            return m.Success ? m.Groups["v"].Value : value.Trim();
        }

        public override string ToString()
        {
            return Method + "(" + string.Join(", ", Parameters) + ")";
        }

        public bool Equals(PropertyConditionMethod method)
        {
            if (method == null) return false;

            return string.Equals(Method, method.Method, StringComparison.OrdinalIgnoreCase) &&
                string.Join(",", Parameters) == string.Join(",", method.Parameters);
        }

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            return Equals(obj as PropertyConditionMethod);
        }

        public override int GetHashCode()
        {
            return (Method ?? string.Empty).ToLowerInvariant().GetHashCode() ^ string.Join(",", Parameters).GetHashCode();
        }
        #endregion
    }
}
