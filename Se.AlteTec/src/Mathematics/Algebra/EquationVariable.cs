using System;

namespace Se.AlteTec.Mathematics.Algebra
{
    /// <summary>
    /// Until Value is set, the value is 0 and IsValueAssigned is false.
    /// </summary>
    public class EquationVariable : ICloneable
    {
        #region Private Fields

        private string _name;
        private double _value;
        private bool _isValueAssigned;

        #endregion

        #region Public Properties

        /// <summary>
        /// Name of variable
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets or sets real value of variable 
        /// </summary>
        /// <overloads>Setting a value assign variable</overloads>
        /// <seealso cref="IsValueAssigned">Check if variable are assigned</seealso>
        public double Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
                // Any write, including zero, counts as an assignment.
                _isValueAssigned = true;
            }
        }
        /// <summary>
        /// Check if value has been assigned or not.
        /// </summary>
        public bool IsValueAssigned
        {
            get
            {
                return _isValueAssigned;
            }
            set
            {
                // Setting this to false leaves _value untouched, so Value still returns the last
                // number written.
                _isValueAssigned = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize a new instance with a specific name 
        /// </summary>
        /// <param name="name">The name of variable</param>
        public EquationVariable(string name)
        {
            _name = name;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The name of variable
        /// </summary>
        /// <returns>A string</returns>
        public override string ToString()
        {
            // Returns null if the variable was constructed with a null name.
            return Name;
        }
        /// <summary>
        /// Clone instance and all its underlying properties
        /// </summary>
        /// <returns>New generated clone</returns>
        public object Clone()
        {
            EquationVariable myClone = new EquationVariable(Name);
            // Fields are copied directly rather than through Value, because the Value setter would
            // always mark the clone as assigned and lose an unassigned state.
            myClone._isValueAssigned = _isValueAssigned;
            myClone._value = _value;
            return myClone;

        }
        #endregion
    }
}
