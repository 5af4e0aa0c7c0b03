/*
 * Loads the application's custom configuration section once per process and exposes its settings,
 * most of them read from an embedded key/value appSettings collection. Instance resolves the
 * section through ConfigurationManager and caches it, and the instance properties then read and
 * cache individual keys on first access. DataServiceFactory supplies a type name, and
 * DataServiceFactoryType resolves that name and checks it. ServerDataFactory creates its factory
 * from that type and then calls EnsureDataServiceFactoryIsCorrectlyConfigured. GetAppSettingsValue
 * is the shared reader for keys that have a default, and ProcessMapEditorBasePath relies on
 * ServerDataFactory for its default.
 */
using System;
using System.Configuration;

namespace ProcessMap.Server.Configuration
{
    /// <summary>
    /// Reads the configuration file that belong to the virtual directory that hosts the ProcessMap .asmx and .axd
    /// </summary>
    public class ProcessMapConfigurationSection : ConfigurationSection
    {
        /// <summary>
        /// Manifest file names that ProcessMapEditorLocation and ProcessMapAdminClientLocation
        /// append to the editor base path.
        /// </summary>
        public const string ProcessMapApplicationManifestFileName = "ProcessMap3.application";
        public const string ProcessMapAdminClientManifestFileName = "ProcessMap.Admin.application";
        /// <summary>
        /// Name under which the section must be registered in the configuration file; Instance
        /// throws if no section is found under it.
        /// </summary>
        private const string ConfigurationSectionName = "se.meridium/ProcessMap";
        private static readonly object _instanceLock = new object();
        private static ProcessMapConfigurationSection _instance;
        /// <summary>
        /// Caches for the lazily read settings. Null means either not read yet or not configured,
        /// so a missing key is looked up again on every access.
        /// </summary>
        private string _dataServiceFactory;
        private string _defaultDataServiceIdentifier;
        private Type _dataServiceFactoryType;

        #region Properties

        public static ProcessMapConfigurationSection Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_instanceLock)
                    {
                        if (_instance == null)
                        {
                            // The as-cast turns both a missing section and a section of another
                            // class into null, and both cases end in the exception below.
                            _instance = ConfigurationManager.GetSection(ConfigurationSectionName) as ProcessMapConfigurationSection;
                            if (_instance == null)
                            {
                                throw new ConfigurationErrorsException(
                                    "Cannot find configuration section " + ConfigurationSectionName);
                            }
                        }
                    }
                }
                return _instance;
            }
        }

        [ConfigurationProperty("symbolTranslation")]
        public SymbolTranslationElement SymbolTranslation
        {
            get { return this["symbolTranslation"] as SymbolTranslationElement; }
        }

        [ConfigurationCollection(typeof(KeyValueConfigurationCollection), AddItemName = "add", ClearItemsName = "clear", RemoveItemName = "remove")]
        [ConfigurationProperty("appSettings", IsDefaultCollection = false)]
        public KeyValueConfigurationCollection AppSettings
        {
            get
            {
                // When the section has no appSettings collection, an empty one is created and
                // stored. Later reads then get the same object, and a lookup of any key returns
                // null.
                KeyValueConfigurationCollection collection = this["appSettings"] as KeyValueConfigurationCollection;
                if (collection == null)
                {
                    collection = new KeyValueConfigurationCollection();
                    this["appSettings"] = collection;
                }
                return collection;
            }
        }

        /// <summary>
        /// Containes the Full type name of the class that implements IServerDataServiceFactory
        /// </summary>
        public string DataServiceFactory
        {
            get
            {
                // Only a found value is cached. When the key is absent, every call repeats the
                // lookup and the property returns null.
                if (_dataServiceFactory == null && AppSettings != null)
                {
                    KeyValueConfigurationElement dataServiceFactory = AppSettings["DataServiceFactory"];
                    if (dataServiceFactory != null)
                    {
                        _dataServiceFactory = dataServiceFactory.Value;
                    }
                }

                return _dataServiceFactory;
            }
        }

        /// <summary>
        /// Contains the Identifier to use if none can be extracted from the url in the request.
        /// </summary>
		/// <example>ForEnHetErModel</example>
		public string DefaultDataServiceIdentifier
		{
			get
			{
				if (_defaultDataServiceIdentifier == null && AppSettings != null)
				{
					KeyValueConfigurationElement appConfig = AppSettings["DefaultDataServiceIdentifier"];
					if (appConfig != null)
					{
						_defaultDataServiceIdentifier = appConfig.Value;
					}
				}

				return _defaultDataServiceIdentifier;
			}
		    // An assigned value replaces the cached one. Assigning null makes the next read fall
		    // back to the DefaultDataServiceIdentifier key again.
		    set { _defaultDataServiceIdentifier = value; }
		}		

		public Type DataServiceFactoryType
		{
			get
			{
				// With no factory name configured, the property returns null without throwing.
				// EnsureDataServiceFactoryIsCorrectlyConfigured turns that null into an error.
				if (_dataServiceFactoryType == null && !string.IsNullOrEmpty(DataServiceFactory))
				{
					// Type.GetType resolves a bare type name only in the calling assembly or
					// mscorlib, so a factory in another assembly needs its assembly-qualified name
					// in the setting.
					_dataServiceFactoryType = Type.GetType(DataServiceFactory);
					if (_dataServiceFactoryType == null)
					{
						throw new ConfigurationErrorsException(string.Format("Cannot find DataService type named {0}", DataServiceFactory));
					}

					// The resolved type must implement IServerDataServiceFactory so that
					// Activator.CreateInstance in ServerDataFactory yields a usable factory.
					if (!typeof(IServerDataServiceFactory).IsAssignableFrom(_dataServiceFactoryType))
					{
						throw new ConfigurationErrorsException(string.Format("The configured DataService {0} is not a {1}", _dataServiceFactoryType.FullName, typeof(IServerDataServiceFactory).FullName));
					}
				}

				return _dataServiceFactoryType;
			}
		}

        /// <summary>
        /// Physical path to the ProcessMapEditor directory
        /// </summary>
		public string ProcessMapEditorBasePath
		{
			get
			{
                // The default argument is evaluated before the lookup, so every read goes through
                // ServerDataFactory.Instance.ProcessMapBasePath and the data service, even when
                // processMapEditorBasePath is configured. With a base path of /pm, the default is
                // /pm/client.
                return GetAppSettingsValue("processMapEditorBasePath", Process​Map.Server.ServerDataFactory.Instance.ProcessMapBasePath + "/client");
			}
		}

        /// <summary>
        /// Gets the URL of the .application file for the editor client.
        /// </summary>
        public static string ProcessMapEditorLocation
        {
            // For example, a base path of /pm/client gives /pm/client/ProcessMap3.application.
            get { return Instance.ProcessMapEditorBasePath + "/" + ProcessMapApplicationManifestFileName; }
        }

        /// <summary>
        /// Gets the URL of the .applicaton file for the admin tool.
        /// </summary>
        public static string ProcessMapAdminClientLocation
        {
            get { return Instance.ProcessMapEditorBasePath + "/" + ProcessMapAdminClientManifestFileName; }
        }

        public string ProcessMapImageContentType
        {
            get
            {
                // Content type that ServerDataFactory.CreateProcessMapImageData sets on rendered
                // images; image/png unless the key is configured.
                return GetAppSettingsValue("processMapImageContentType", "image/png");
            }
        }

        [ConfigurationCollection(typeof(TypeConfigurationElementCollection), AddItemName = "add", ClearItemsName = "clear", RemoveItemName = "remove")]
        [ConfigurationProperty("linkPlugins", IsDefaultCollection = false)]
        public TypeConfigurationElementCollection LinkPlugins
        {
            get
            {
                // Uses the same create-on-missing step as AppSettings, so callers can enumerate
                // plugins without checking for null.
                TypeConfigurationElementCollection plugins = this["linkPlugins"] as TypeConfigurationElementCollection;
                if (plugins == null)
                {
                    plugins = new TypeConfigurationElementCollection();
                    this["linkPlugins"] = plugins;
                }

                return plugins;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Verifies that the supplied object matches the configured IServerDataServiceFactory implementation.
        /// </summary>
        /// <param name="item"></param>
        /// <exception cref="ConfigurationErrorsException"></exception>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void EnsureDataServiceFactoryIsCorrectlyConfigured(IServerDataServiceFactory item)
        {
            // The checks run in order: configuration, then the argument, then the type. A missing
            // factory setting is therefore reported even when item is null.
            if (string.IsNullOrEmpty(DataServiceFactory) || DataServiceFactoryType == null)
            {
                throw new ConfigurationErrorsException("Cannot find configuration value for DataService (configuration/ProcessMap/add[@name='DataService'])");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Passes for the configured type itself or any subclass of it. An object of another
            // type fails, even if it implements IServerDataServiceFactory.
            if (!DataServiceFactoryType.IsAssignableFrom(item.GetType()))
            {
                throw new ArgumentException(string.Format("The supplied item {0} is not a {1}", item.GetType().FullName, DataServiceFactoryType.FullName));
            }
        }

        /// <summary>
        /// Supports string and bool.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="name"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        /// <exception cref="NotImplementedException">Is thrown if type is not string or bool</exception>
        public T GetAppSettingsValue<T>(string name, T defaultValue)
        {
            // A missing key returns defaultValue for any T, because the type checks below only run
            // when the key exists. For example, GetAppSettingsValue<int> returns its default when
            // the key is absent but throws NotImplementedException when it is present.
            if (AppSettings == null)
            {
                return defaultValue;
            }

            var valueElement = AppSettings[name];

            if (valueElement == null)
            {
                return defaultValue;
            }

            if (typeof(T).Equals(typeof(string)))
            {
                return (T)Convert.ChangeType(valueElement.Value, typeof(T));
            }

            if (typeof(T).Equals(typeof(bool)))
            {
                // Convert.ToBoolean accepts only true or false, ignoring case and surrounding
                // white space. It throws FormatException for other text, such as 1 or yes.
                return (T)Convert.ChangeType(Convert.ToBoolean(valueElement.Value), typeof(T));
            }

            throw new NotImplementedException("Get appsettings value of type " + typeof(T).FullName + " is not implemented");
        }

        #endregion
    }
}
