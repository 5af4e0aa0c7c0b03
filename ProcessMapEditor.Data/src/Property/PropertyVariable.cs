/*
 * Represents a named symbol variable in a condition, evaluated against the ProcessItem set as the
 * current context. GetValue matches the name ignoring case and returns the template id for
 * Symbol.ID or the link count for Symbol.links and Symbol.links.count; other names throw
 * NotSupportedException. Equality and hashing use the name alone.
 */
using System;
using Se.AlteTec;
using ProcessMapEditor.Data.V3;

namespace ProcessMapEditor.Data.Property
{
    public class PropertyVariable : PropertyValue, IEquatable<PropertyVariable>
    {
        #region Field
        public string Name;
        #endregion

        #region Properties

        public override Type PropertyType
        {
            get
            {
                // Currently only int is used
                return typeof(int);
            }
        }
        #endregion


        #region Constructors

        public PropertyVariable() { }

        public PropertyVariable(string name)
        {
            this.Name = name;
        }
        #endregion

        #region PropertyValue Members

        /// <summary>
        /// Callers must set the ProcessItem context first; without it this throws
        /// ApplicationException.
        /// </summary>
        public override object GetValue()
        {
            // The context must be set before calling
            if (Context<ProcessItem>.CurrentContext == null) throw new ApplicationException("The ProcessItem context is not set, cannot GetValue for the PropertyVariable");

            ProcessItem processItem = Context<ProcessItem>.CurrentInstance;

            // A null Name throws here, before any case is tried.
            switch (this.Name.ToLower())
            {
                case "symbol.id":
                    return processItem.ProcessMapTemplate.Id;
                case "symbol.links.count":
                case "symbol.links":
                    return processItem.Links.Count;
                default:
                    break;
            }

            throw new NotSupportedException(string.Format("The PropertyVariable {0} is not supported", this.Name));
        }
        #endregion

        #region Public Methods
        public override string ToString()
        {
            return Name;
        }
        #endregion



        #region IEqutable<PropertyVariable> Members

        /// <summary>
        /// Name comparison is ordinal and case-sensitive, so "Symbol.ID" and "symbol.id" are
        /// unequal here although GetValue treats them alike.
        /// </summary>
        public bool Equals(PropertyVariable propertyVariable)
        {
            if (propertyVariable == null) return false;

            return object.Equals(this.Name, propertyVariable.Name);
        }
        #endregion

        #region Overridden Object method
        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            return Equals(obj as PropertyVariable);
        }

        public override int GetHashCode()
        {
            if (Name == null) return 0;

            return this.Name.GetHashCode();
        }

        

        #endregion
    }
}
