/*
 * Configuration element that names a type, which CreateInstance loads and instantiates as T.
 */
using System;
using System.Configuration;

namespace ProcessMap.Server.Configuration
{
    public class TypeConfigurationElement : ConfigurationElement
    {
        [ConfigurationProperty("type", IsRequired = true, IsKey = true)]
        public string TypeName
        {
            get { return (string)this["type"]; }
            set { this["type"] = value; }
        }

        public TypeConfigurationElement()
        { }

        public TypeConfigurationElement(string typeName)
        {
            TypeName = typeName;
        }

        /// <summary>
        /// Type.GetType needs an assembly-qualified name for types outside the calling assembly and
        /// mscorlib, and Activator needs a public parameterless constructor. An unknown type, or
        /// one not assignable to T, throws ApplicationException.
        /// </summary>
        public T CreateInstance<T>() where T:class
        {
            Type t = Type.GetType(this.TypeName);
            if (t == null)
            {
                throw new ApplicationException(string.Format("Error in configuration. Cannot find type named {0}", TypeName));
            }
            T retval = Activator.CreateInstance(t) as T;
            if (retval == null)
            {
                throw new ApplicationException(string.Format("The type {0} is not a {1}. Cannot create instance.", TypeName, typeof(T).FullName));
            }
            return retval;
        }
    }
}
