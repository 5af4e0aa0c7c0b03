/*
 * Configuration collection of those elements, read as a basic map whose entries are written as
 * "add" elements and keyed by their typeName, with index-based access for callers.
 */
using System.Configuration;

namespace ElviRix.Config
{
    public class AssemblyConfigurationElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new AssemblyConfigurationElement();
        }

        /// <summary>
        /// An element of any other type yields a null key instead of an exception.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            AssemblyConfigurationElement configurationElement = element as AssemblyConfigurationElement;
            if (configurationElement == null)
            {
                return null;
            }
            return configurationElement.TypeName;
        }

        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get { return "add"; }
        }

        /// <summary>
        /// Returns null, not an invalid-cast exception, when the stored entry is of another type.
        /// </summary>
        public AssemblyConfigurationElement this[int index]
        {
            get { return BaseGet(index) as AssemblyConfigurationElement; }
        }
    }
}
