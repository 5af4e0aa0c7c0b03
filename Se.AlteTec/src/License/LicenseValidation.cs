using System;

namespace Se.AlteTec.License {

    /// <summary>
    /// A successful license validation, kept by <see cref="LicenseRuntime"/> until it expires.
    /// </summary>
    public class LicenseValidation {
        /// <summary>
        /// How long a validation is trusted before the license file is checked again.
        /// </summary>
        private static readonly TimeSpan ValidFor = TimeSpan.FromMinutes(10);

        /// <summary>
        /// Stands for "not validated"; it has already expired.
        /// </summary>
        public static readonly LicenseValidation Empty = new LicenseValidation(null, DateTime.MinValue);

        private string _licenseName;
        private DateTime _expires;

        public LicenseValidation(string licenseName) : this(licenseName, DateTime.Now.Add(ValidFor)) {
        }

        private LicenseValidation(string licenseName, DateTime expires) {
            _licenseName = licenseName;
            _expires = expires;
        }

        public string LicenseName {
            get { return _licenseName; }
        }

        public DateTime Expires {
            get { return _expires; }
        }
    }
}
