/*
 * Exposes the "se.beldavia/ElviRix" configuration section as a lazily loaded, process-wide
 * singleton, with a name-based indexer over its raw properties and a "plugins" collection of
 * assembly entries. The collection getter creates and stores an empty collection when none exists,
 * so callers can enumerate it without a null check.
 */
using System.Configuration;

namespace ElviRix.Config
{
    public class ElviRixConfigurationSection : ConfigurationSection
    {
        private static ElviRixConfigurationSection _instance;
        private static readonly object _instanceLock= new object();

        /// <summary>
        /// Double-checked locking: the unlocked test skips the lock once loaded, and the second
        /// test inside the lock stops two threads from both loading. If the section is not
        /// configured the result stays null, and later calls query the configuration again.
        /// </summary>
        public static ElviRixConfigurationSection Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                            _instance = (ElviRixConfigurationSection)ConfigurationManager.GetSection("se.beldavia/ElviRix");
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Try to get a value from this section. Fails silently if the value does not exist.
        /// </summary>
        public string this[string name]
        {
            get
            {
                try
                {
                    // A value that is not a string comes back as null through the as cast.
                    return base[name] as string;
                }
                catch (System.NullReferenceException)
                {
                    return null;
                }
            }
            set { base[name] = value; }
        }

        private ElviRixConfigurationSection()
        {
        }

        [ConfigurationProperty("plugins", IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(AssemblyConfigurationElementCollection),
            AddItemName = "add",
            ClearItemsName = "clear",
            RemoveItemName = "remove")]
        public AssemblyConfigurationElementCollection Plugins
        {
            get
            {
                AssemblyConfigurationElementCollection result =
                    base["plugins"] as AssemblyConfigurationElementCollection;
                if (result == null)
                {
                    result = new AssemblyConfigurationElementCollection();
                    base["plugins"] = result;
                }
                return result;
            }
        }
    }
}
