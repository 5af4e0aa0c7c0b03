using System;
using System.Runtime.Serialization;

namespace Se.AlteTec.License {

    /// <summary>
    /// Exception for when a restriction of the license is not met (expired, wrong computer).
    /// </summary>
    [Serializable]
    public class ValidationException : LicenseException {

        public ValidationException(string message) : base(message) {
        }

        /// <summary>
        /// For serialization
        /// </summary>
        protected ValidationException(SerializationInfo info, StreamingContext context) : base(info, context) {
        }
    }
}
