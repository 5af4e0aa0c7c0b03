using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Se.AlteTec.License {

    /// <summary>
    /// A license file: &lt;LicenseFile&gt; with one &lt;License&gt; element per product.
    /// </summary>
    [XmlRoot("LicenseFile")]
    public class LicenseFile {
        private LicenseDataList _licenses = new LicenseDataList();

        [XmlElement("License")]
        public LicenseDataList Licenses {
            get { return _licenses; }
        }

        /// <summary>
        /// Gets the license with the given name, or null when the file has none.
        /// </summary>
        public LicenseData this[string licenseName] {
            get {
                foreach (LicenseData licenseData in _licenses) {
                    if (licenseData.Name == licenseName) {
                        return licenseData;
                    }
                }
                return null;
            }
        }

        public static LicenseFile GetFromXmlFile(string path) {
            XmlSerializer serializer = new XmlSerializer(typeof(LicenseFile));
            using (FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                XmlTextReader reader = new XmlTextReader(file);
                // External DTDs and entities named in the file are not fetched.
                reader.XmlResolver = null;
                return (LicenseFile)serializer.Deserialize(reader);
            }
        }
    }
}
