using System;

namespace Se.AlteTec.License {

    /// <summary>
    /// Tells <see cref="LicenseRuntime"/> which license an assembly needs, e.g.
    /// [assembly: LicenseSettings("ProcessMap", "ProcessMap.license")].
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
    public sealed class LicenseSettingsAttribute : Attribute {
        private string _licenseName;
        private string _fileName;
        private string _publicKeyResource = "Se.AlteTec.License.publicKey.xml";

        /// <param name="licenseName">Name of the license used when the caller passes none.</param>
        /// <param name="fileName">License file; a relative path is taken from the application base directory.</param>
        public LicenseSettingsAttribute(string licenseName, string fileName) {
            _licenseName = licenseName;
            _fileName = fileName;
        }

        public string LicenseName {
            get { return _licenseName; }
        }

        public string FileName {
            get { return _fileName; }
        }

        /// <summary>
        /// Manifest resource in the Se.AlteTec assembly that holds the RSA public key as xml,
        /// or "file://" followed by a path to such a file.
        /// </summary>
        public string PublicKeyResource {
            get { return _publicKeyResource; }
            set { _publicKeyResource = value; }
        }
    }
}
