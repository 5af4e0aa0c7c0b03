using System;
using System.Runtime.Serialization;

namespace Se.AlteTec.License {

    /// <summary>
    /// Exception for a license that is missing, unreadable or not valid. The message is meant
    /// to be shown to the user.
    /// </summary>
    [Serializable]
    public class LicenseException : ApplicationException {

        public LicenseException() {
        }

        public LicenseException(string message) : base(message) {
        }

        public LicenseException(string message, Exception innerException) : base(message, innerException) {
        }

        /// <summary>
        /// For serialization
        /// </summary>
        protected LicenseException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
