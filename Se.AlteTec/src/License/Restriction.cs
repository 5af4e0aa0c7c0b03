using System.Xml.Serialization;

namespace Se.AlteTec.License {

    /// <summary>
    /// Base class for a restriction in a license (see the RestrictionTypes namespace).
    /// </summary>
    public abstract class Restriction {
        private bool _isValid;
        private bool _isSetup;

        /// <summary>
        /// Gets the description of the restriction.
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Gets the text of this restriction that the license signature covers.
        /// </summary>
        public abstract string SignData { get; }

        /// <summary>
        /// Gets the lowest license version that can hold this restriction.
        /// </summary>
        public abstract int RequiredLicenseVersion { get; }

        /// <summary>
        /// Set by <see cref="Setup"/> in restrictions that look at this computer.
        /// </summary>
        [XmlIgnore]
        public bool IsValid {
            get { return _isValid; }
            protected set { _isValid = value; }
        }

        /// <summary>
        /// Checks the restriction, throwing a <see cref="ValidationException"/> when it is not met.
        /// </summary>
        public void Validate() {
            if (!_isSetup) {
                Setup();
            }
            InternalValidate();
        }

        /// <summary>
        /// Gathers what the check needs. Overrides call base.Setup() when done, so it runs once.
        /// </summary>
        protected virtual void Setup() {
            _isSetup = true;
        }

        /// <summary>
        /// Throws a <see cref="ValidationException"/> when the restriction is not met.
        /// </summary>
        protected abstract void InternalValidate();
    }
}
