namespace Se.AlteTec.License {
    public class LicenseRuntime {

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(LicenseRuntime));

        /// <summary>
        /// Maps license name to LicenseValidation. The Hashtable indexer returns null for a missing
        /// key, which the lookup in ValidateLicense relies on.
        /// </summary>
        private static System.Collections.Hashtable _licenseValidations = new System.Collections.Hashtable();
        /// <summary>
        /// Compared with the version stored in the license data. A license carrying version 5 is
        /// rejected while this value is 4.
        /// </summary>
        private static int LicenseRuntimeVersion = 4;

        private static System.Security.Cryptography.RSA _defaultPublicKey;
        public static System.Security.Cryptography.RSA DefaultPublicKey {
            get {
                if (_defaultPublicKey == null) {
                    // Built on first access from a fixed resource name in this assembly, not from
                    // any LicenseSettingsAttribute.
                    _defaultPublicKey = GetPublicKey(typeof(LicenseRuntime).Assembly, "Se.AlteTec.License.publicKey.xml");
                }
                return _defaultPublicKey;
            }
        }

        public static void ValidateLicense(string licenseName) {
            LicenseValidation licVal = LicenseValidation.Empty;
            // A null name skips the cache. Such a call always runs the full check even after an
            // earlier success stored an entry under the attribute's name.
            if (licenseName != null && _licenseValidations[licenseName] != null) {
                licVal = (LicenseValidation)_licenseValidations[licenseName];
            }

            // Validation runs again when nothing is cached or the cached entry's Expires time has
            // passed.
            if (licVal == LicenseValidation.Empty || licVal.Expires < System.DateTime.Now) {
                // GetCallingAssembly yields the assembly whose code called this method, so the
                // settings attribute comes from the caller, not from this runtime.
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
                LicenseSettingsAttribute licAttr = GetLicenseSettingsAttribute(assembly);

                System.Reflection.Assembly runtimeassembly = typeof(LicenseRuntime).Assembly;
                System.Security.Cryptography.RSA publicKey = GetPublicKey(runtimeassembly, licAttr.PublicKeyResource);


                if (licenseName == null) {
                    licenseName = licAttr.LicenseName;
                }
                // find license file
                LicenseData licData = GetLicenseData(licAttr.FileName, licenseName);
                if (licData.LicenseVersionNumber > LicenseRuntimeVersion) {
                    throw new LicenseException("License for " + licenseName +
                    " is only valid for LicenseRuntime v" + licData.LicenseVersionNumber +
                    ".0 or newer. (This application has LicenseRuntime v" + LicenseRuntimeVersion + ".0) " +
                    "Please update your " + licenseName + " software to the latest version.");
                }
                licData.Validate(publicKey);
                // Reached only when Validate returns without throwing, so only licenses that
                // passed are cached.
                _licenseValidations[licenseName] = new LicenseValidation(licenseName);
            }
        }

        public static LicenseData GetLicenseData(string licenseName) {
            // The settings come from the caller's assembly, as in ValidateLicense, but no key is
            // loaded and no validation is done.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetCallingAssembly();
            LicenseSettingsAttribute licAttr = GetLicenseSettingsAttribute(assembly);

            if (licenseName == null) {
                licenseName = licAttr.LicenseName;
            }
            return GetLicenseData(licAttr.FileName, licenseName);
        }

        private static System.Security.Cryptography.RSA GetPublicKey(System.Reflection.Assembly assembly, string publicKeyResource) {
            string xmlPublicKey;
            if (publicKeyResource.StartsWith("file://")) {
                System.IO.FileStream fs = new System.IO.FileStream(publicKeyResource.Substring(7), System.IO.FileMode.Open);
                System.IO.StreamReader keySr = new System.IO.StreamReader(fs);
                xmlPublicKey = keySr.ReadToEnd();
                keySr.Close();
            } else {
                try {
                    // GetManifestResourceStream returns null for an unknown name, and StreamReader
                    // throws on a null stream. That exception is rewrapped as LicenseException
                    // with the assembly and resource name.
                    System.IO.StreamReader keySr = new System.IO.StreamReader(assembly.GetManifestResourceStream(publicKeyResource), true);
                    xmlPublicKey = keySr.ReadToEnd();
                    keySr.Close();
                } catch (System.Exception ex1) {
                    throw new LicenseException("Cannot get publicKey resource from assembly\nAssembly:" +
                    assembly.FullName + "\npublicKeyResource:" + publicKeyResource + "\n", ex1);
                }
            }
            System.Security.Cryptography.CspParameters p = new System.Security.Cryptography.CspParameters();
            // Makes the crypto service provider use the machine key store instead of the current
            // user's profile.
            p.Flags = System.Security.Cryptography.CspProviderFlags.UseMachineKeyStore;

            System.Security.Cryptography.RSA publicKey = new System.Security.Cryptography.RSACryptoServiceProvider(p);
            // Loads the key parameters from the RSA XML text read above.
            publicKey.FromXmlString(xmlPublicKey);
            return publicKey;
        }

        private static LicenseSettingsAttribute GetLicenseSettingsAttribute(System.Reflection.Assembly assembly) {
            if (assembly == null) {
                // A null assembly yields null instead of an exception.
                return null;
            }
            // inherit is false, so only attributes declared directly on the assembly count. Zero
            // or more than one is an error.
            LicenseSettingsAttribute[] attrs = assembly.GetCustomAttributes(typeof(LicenseSettingsAttribute), false) as LicenseSettingsAttribute[];
            if (attrs == null || attrs.Length == 0) {
                throw new LicenseException("The assembly is missing license information. Use the LicenseSettingsAttribute to define these.\nAssembly:" +
                assembly.FullName + "\n");
            }
            if (attrs.Length != 1) {
                throw new LicenseException("The assembly must have exactly one LicenseSettingsAttribute, this has " +
                attrs.Length + ".\nAssembly:" + assembly.FullName + "\n");
            }
            return attrs[0];
        }

        private static LicenseData GetLicenseData(string licenseFileName, string licenseName) {
            // A relative name is resolved against the app domain base directory, so "app.lic"
            // becomes that directory plus "app.lic".
            if (!System.IO.Path.IsPathRooted(licenseFileName)) {
                licenseFileName = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, licenseFileName);
            }
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(licenseFileName);
            if (!fileInfo.Exists) {
                LicenseException ex = new LicenseException("License file " + licenseFileName + " for " + licenseName + " is missing");
                _log.Error("License file missing", ex);
                throw ex;
            }
            LicenseFile licFile;
            try {
                // Any parse failure is logged and rethrown as LicenseException carrying the inner
                // message and stack trace.
                licFile = LicenseFile.GetFromXmlFile(fileInfo.FullName);
            } catch (System.Exception ex) {
                _log.Error("Error reading licens file", ex);
                throw new LicenseException("Error reading license file " + licenseFileName + " for " + licenseName + System.Environment.NewLine + ex.Message + System.Environment.NewLine + ex.StackTrace, ex);
            }
            // The LicenseFile indexer looks up by license name, and null means the file has no
            // entry for it.
            LicenseData licData = licFile[licenseName];
            if (licData == null) {
                LicenseException ex = new LicenseException("No license found in license file for " + licenseName + " in " + licenseFileName);
                _log.Error("No license in file", ex);
                throw ex;
            }
            return licData;
        }

    }
}
