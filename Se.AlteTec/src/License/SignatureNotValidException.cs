using System;
using System.Runtime.Serialization;

namespace Se.AlteTec.License {

    /// <summary>
    /// Exception for when the signature is not valid (Modified licensefile or hacked)
    /// </summary>
    [Serializable]
	public class SignatureNotValidException : LicenseException {
		
		/// <summary>
		/// Thrown when the signature does not match the licence data.
		/// </summary>
		public SignatureNotValidException() {
		}


		public SignatureNotValidException(String message) : base (message) {
		}


		public SignatureNotValidException(String message, Exception innerException)
			: base (message, innerException) {
		}


		/// <summary>
		/// For serialization
		/// </summary>
		public SignatureNotValidException(SerializationInfo info, StreamingContext context)
			: base (info, context) {
		}


		/// <summary>
		/// Formats the message with String.Format, e.g. ("Bad {0}", "file") gives "Bad file".
		/// </summary>
		public SignatureNotValidException(String format, params object[] args)
			: this(String.Format(format, args)) {
		}


		/// <summary>
		/// For serialization of the exception
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context) {
			// Adds no fields of its own, so only the base state is serialised.
			base.GetObjectData (info, context);
		}
	}
}
