/*
 * Defines one configuration element whose required typeName attribute is also its key; it can be
 * set through the constructor or through the property.
 */
using System.Configuration;

namespace ElviRix.Config
{
    public class AssemblyConfigurationElement : ConfigurationElement
    {
        public AssemblyConfigurationElement()
        {
        }

        public AssemblyConfigurationElement(string name)
        {
            TypeName = name;
        }

        [ConfigurationProperty("typeName", IsRequired = true, IsKey = true)]
        public string TypeName
        {
            get { return (string) base["typeName"]; }
            set { base["typeName"] = value; }
        }
    }
}
