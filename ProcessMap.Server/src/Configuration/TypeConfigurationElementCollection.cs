/*
 * Configuration collection behind the linkPlugins list. It holds TypeConfigurationElement entries
 * and keys each one by its TypeName.
 */
namespace ProcessMap.Server.Configuration
{
    using System.Configuration;

    public class TypeConfigurationElementCollection : ConfigurationElementCollection
    {
        #region Overrides of ConfigurationElementCollection

        /// <summary>
        /// BasicMap means the collection is written as plain add elements. ElementName tells the
        /// configuration system which tag creates an entry through CreateNewElement.
        /// </summary>
        public override ConfigurationElementCollectionType CollectionType
        {
            get { return ConfigurationElementCollectionType.BasicMap; }
        }

        protected override string ElementName
        {
            get
            {
                return "add";
            }
        }

        /// <summary>
        /// Get the element at the specified index.
        /// </summary>
        /// <param name="index">The requested index</param>
        /// <returns>The TypeConfigurationElement</returns>
        public TypeConfigurationElement this[int index]
        {
            get { return BaseGet(index) as TypeConfigurationElement; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new TypeConfigurationElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var typeConfigurationElement = element as TypeConfigurationElement;

            if (typeConfigurationElement == null)
            {
                return null;
            }

            // Entries are identified by type name, so two add elements with the same TypeName
            // share one key.
            return typeConfigurationElement.TypeName;
        }

        #endregion
    }
}
