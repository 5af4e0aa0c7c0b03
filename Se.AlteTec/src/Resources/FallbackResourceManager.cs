using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Se.AlteTec.Resources
{
	/// <summary>
	/// A resource manager. That has a fallback function.
	/// </summary>
	public class FallbackResourceManager : ResourceManager
	{
		/// <summary>
		/// Constructs this class.
		/// </summary>
		/// <param name="type">A type usually given by typeof(class)</param>
		public FallbackResourceManager(System.Type type) : base(type)
		{

		}

        /// <summary>
        /// Gets a string
        /// </summary>
        /// <param name="name">The key</param>
        /// <param name="fallbackValue">The value to return if the resource is not found</param>
        /// <returns>The key value or fallbackvalue if the key were not found.</returns>
		public string GetString(string name, string fallbackValue)
		{
            // ResourceManager gives null for an unknown name, and throws when the resource set
            // itself is missing; both give fallbackValue. A resource that exists but is not a
            // string makes base.GetString throw instead.
            string str;
            try {
                str = base.GetString(name);
            } catch (MissingManifestResourceException) {
                str = null;
            }
            if(str == null) return fallbackValue;
            return str;
		}

        /// <summary>
        /// Reads an embedded resource of the assembly as text; null when there is no such resource.
        /// </summary>
        public static string ReadResource(string name, Assembly assembly)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null) return null;
                using (StreamReader reader = new StreamReader(stream, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Reads an embedded resource of the assembly as bytes; null when there is no such resource.
        /// </summary>
        public static byte[] ReadBinaryResource(string name, Assembly assembly)
        {
            using (Stream stream = assembly.GetManifestResourceStream(name))
            {
                if (stream == null) return null;
                using (MemoryStream ms = new MemoryStream())
                {
                    stream.CopyTo(ms);
                    return ms.ToArray();
                }
            }
        }
	}
}
