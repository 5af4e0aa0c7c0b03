using System;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Se.AlteTec.License.RestrictionTypes;

namespace Se.AlteTec.License {

    /// <summary>
    /// One signed license in a <see cref="LicenseFile"/>:
    /// &lt;License name="..." version="..."&gt; with restriction elements and a &lt;Signature&gt;.
    /// </summary>
    public class LicenseData {
        private string _name;
        private int _licenseVersionNumber;
        private Restriction[] _restrictions;
        private string _signature;

        /// <summary>
        /// Gets or sets the name of the licensed product.
        /// </summary>
        [XmlAttribute("name")]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Gets or sets the LicenseRuntime version the license is written for.
        /// </summary>
        [XmlAttribute("version")]
        public int LicenseVersionNumber {
            get { return _licenseVersionNumber; }
            set { _licenseVersionNumber = value; }
        }

        [XmlElement(typeof(DemoRestriction))]
        [XmlElement(typeof(DeveloperRestriction))]
        [XmlElement(typeof(DomainRestriction))]
        [XmlElement(typeof(IPAddressRestriction))]
        [XmlElement(typeof(ValidToRestriction))]
        public Restriction[] Restrictions {
            get { return _restrictions; }
            set { _restrictions = value; }
        }

        /// <summary>
        /// Gets or sets the base64 RSA (SHA1, PKCS#1) signature of the license data.
        /// </summary>
        [XmlElement("Signature")]
        public string Signature {
            get { return _signature; }
            set { _signature = value; }
        }

        [XmlIgnore]
        public bool IsDemoLicense {
            get { return HasRestriction(typeof(DemoRestriction)); }
        }

        [XmlIgnore]
        public bool IsDeveloperLicense {
            get { return HasRestriction(typeof(DeveloperRestriction)); }
        }

        /// <summary>
        /// Gets the signed text: the name, the version and the SignData of each restriction,
        /// one a line.
        /// </summary>
        private string SignText {
            get {
                StringBuilder text = new StringBuilder();
                text.Append(Name).Append('\n').Append(LicenseVersionNumber);
                if (Restrictions != null) {
                    foreach (Restriction restriction in Restrictions) {
                        text.Append('\n').Append(restriction.SignData);
                    }
                }
                return text.ToString();
            }
        }

        /// <summary>
        /// Checks the signature against the public key, then the restrictions. A developer
        /// license is valid on any computer, so its other restrictions are not checked.
        /// </summary>
        /// <exception cref="SignatureNotValidException">The license data is not signed by the key.</exception>
        /// <exception cref="ValidationException">A restriction is not met.</exception>
        public void Validate(RSA publicKey) {
            if (!IsSignatureValid(publicKey)) {
                throw new SignatureNotValidException("The license for " + Name +
                " is not valid: its signature does not match the license data (modified license file).");
            }
            if (IsDeveloperLicense || Restrictions == null) {
                return;
            }
            foreach (Restriction restriction in Restrictions) {
                restriction.Validate();
            }
        }

        private bool IsSignatureValid(RSA publicKey) {
            if (Signature == null) {
                return false;
            }
            try {
                byte[] signature = Convert.FromBase64String(Signature);
                byte[] hash = new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(SignText));
                RSAPKCS1SignatureDeformatter deformatter = new RSAPKCS1SignatureDeformatter(publicKey);
                deformatter.SetHashAlgorithm("SHA1");
                return deformatter.VerifySignature(hash, signature);
            } catch (FormatException) {
                return false;
            } catch (CryptographicException) {
                return false;
            }
        }

        private bool HasRestriction(Type restrictionType) {
            if (Restrictions != null) {
                foreach (Restriction restriction in Restrictions) {
                    if (restrictionType.IsInstanceOfType(restriction)) {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
