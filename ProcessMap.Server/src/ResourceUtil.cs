/*
 * Reads files embedded in this assembly through FallbackResourceManager. Default symbol files come
 * back as text and document type images as bytes, each keyed by the resource name after its fixed
 * prefix; single resources can also be read directly by name.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using Se.AlteTec.Resources;

namespace ProcessMap.Server
{
    public static class ResourceUtil
    {
        /// <summary>
        /// Cached on first use without a lock; concurrent first calls simply assign the same
        /// assembly.
        /// </summary>
        private static Assembly _currentAssembly;

        private static Assembly CurrentAssembly
        {
            get
            {
                if (_currentAssembly == null)
                {
                    _currentAssembly = typeof(ResourceUtil).Assembly;
                }
                return _currentAssembly;
            }
        }

        public static Dictionary<string, string> GetSymbolResourceFiles()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (string name in CurrentAssembly.GetManifestResourceNames())
            {
                if (!string.IsNullOrEmpty(name))
                {
                    // Bind to the required files.
                    Match m = Regex.Match(name, @"^ProcessMap.Server.DefaultSymbols.(?<filename>00_.+)$");
                    if (m.Success)
                    {
                        string content = FallbackResourceManager.ReadResource(name, CurrentAssembly);
                        string filename = m.Groups["filename"].Value;
                        result.Add(filename, content);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get the document type images in a dictionary with keys equal to filenames (without extensions).
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, byte[]> GetDocumentTypeImages()
        {
            Dictionary<string, byte[]> result = new Dictionary<string, byte[]>();
            foreach (string name in CurrentAssembly.GetManifestResourceNames())
            {
                if (!string.IsNullOrEmpty(name))
                {
                    // Bind to the required files.
                    Match m = Regex.Match(name, @"^ProcessMap.Server.DefaultSymbols.DocumentTypeImages.(?<filename>.+)$");
                    if (m.Success)
                    {
                        byte[] data = FallbackResourceManager.ReadBinaryResource(name, CurrentAssembly);
                        string filename = m.Groups["filename"].Value;
                        result.Add(filename, data);
                    }
                }
            }
            return result;
        }

        public static string ReadResource(string name)
        {
            return FallbackResourceManager.ReadResource(name, ResourceUtil.CurrentAssembly);
        }

        public static byte[] ReadBinaryResource(string name)
        {
            return FallbackResourceManager.ReadBinaryResource(name, ResourceUtil.CurrentAssembly);
        }
    }
}
