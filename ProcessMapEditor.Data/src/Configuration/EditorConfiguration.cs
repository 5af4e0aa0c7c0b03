using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using MindFusion.Diagramming;
using Se.AlteTec.Collections.Generic;
using ProcessMapEditor.Data.Property;
using ProcessMapEditor.Data.Util;
using ProcessMapEditor.Data.V3;

namespace ProcessMapEditor.Data.Configuration
{
    /// <summary>
    /// Top level class containing settings for the ProcessMap editor.
    /// </summary>
    public class EditorConfiguration
    {
        #region Constants

        /// <summary>
        /// Bumping this above a stored Version makes GeneratedDataIsValidSince reset on the next
        /// read, so cached generated data built under an older layout gets discarded.
        /// </summary>
        internal const int RuntimeVersion = 4;
        public const string ApplicationSettingsLogfilepath = "LogFilePath";
        public const string ConfigurationFileName = "Configuration.xml";
        public const string ExtensionFolder = "Extensions/ProcessMapExtension";
        public const string PublishedFolder = "ProcessMapData/ProcessMap_published";
        public const string PendingFolder = "ProcessMapData/ProcessMap_pending";
        public const string ProcessmapitemsFolder = "ProcessMapItems";
        public const string XmldefinitionsFolder = "ProcessMapData/ProcessMap_XMLDefinitions";
        public const string ProcessMapImageHandlerName = "ProcessMapImage.axd";
        public const string ProcessMapLinkHandlerName = "ProcessMapLink.axd";
        #endregion

        #region "Local Constants"

        /// <summary>
        /// Defaults apply when the XML omits the element; XmlSerializer replaces the whole array if
        /// SelectedTemplates is present, so these ids are not merged with the stored ones.
        /// </summary>
        private int[] _selectedTemplates = new[] { 200, 201, 202, 203, 204, 205, 206, 207, 208, 209, 220, 221, 222, 223, 225, 227 };
        private string[] _selectedLines = new[] { "Arrow", "None", "Triangle" };
        private string _defaultColor = Color.White.Name;
        private bool _changeShapeColor = true;
        private bool _changeTextColor = true;
        private bool _changeLineColor = true;
        private bool _changeBackgroundColor = true;
        private bool _changeFont = true;
	    private string _defaultLineType = "Polyline";
        private float _arrowSize = 5.0f;
        private GridMode _gridMode = GridMode.Dots;
        private int _gridSize = 4;
        private bool _changeGrid = true;
	    private LinkCrossings _linkCrossing;
        private bool _changeLinkCrossing = true;
        private bool _changeAltText = true;
	    private bool _menuAlwaysShow = true;
        /// <summary>
        /// Compares names case-insensitively with the invariant culture, so "Url" and "url" count
        /// as the same link property.
        /// </summary>
        private readonly UniqueList<string> _linkProperties = new UniqueList<string>(StringComparer.InvariantCultureIgnoreCase);
        
        // Local variables 
        private TranslatedNameDictionary<string, string> _altTextDictionary;

        /// <summary>
        /// Stored in UTC; the getter compares against DateTime.Now.ToUniversalTime(), so a local
        /// time here would look like a future value and be reset.
        /// </summary>
        private DateTime _generatedDataIsValidSince = DateTime.Now.ToUniversalTime();
        private List<PropertyRule> _propertyRules;
        /// <summary>
        /// Set by MarkCacheAsDirty and cleared only by a successful Save, so a dirty flag survives
        /// until the configuration is written out.
        /// </summary>
        private bool _cacheIsDirty = false;
        /// <summary>
        /// Holds the version read from XML; stays 0 for new objects and for files without a Version
        /// element, which forces a cache reset on first read.
        /// </summary>
        private int _version = 0;

	    #endregion


	    /// <summary>
        /// A list of templateIds in the configuration
        /// </summary>
	    [XmlArray("SelectedTemplates")]
        [XmlArrayItem("TemplateId")]
        public int[] SelectedTemplates
	    {
	        get { return _selectedTemplates; }
	        set { _selectedTemplates = value; }
	    }

        /// <summary>
        /// A list of strings to toolbox lines in the configuration
        /// </summary>
        [XmlArray("SelectedLines")]
        [XmlArrayItem("Name")]
        public string[] SelectedLines
        {
            get { return _selectedLines; }
            set { _selectedLines = value; }
        }
        
		/// <summary>
		/// A list of Arrow heads, names of arrow names e.g. "Arrow, Cross, Dot, Pentagon"
		/// </summary>
		[XmlArray("ArrowHeads")]
		[XmlArrayItem("Head")]
		public string[] ArrowHeads { get; set; }

        /// <summary>
        /// A list of default shape colors 
        /// </summary>
        [XmlArray("ShapeColors")]
        [XmlArrayItem("Color")]
        public string[] ShapeColors { get; set; }

        /// <summary>
        /// A list of default text colors
        /// </summary>
        [XmlArray("TextColors")]
        [XmlArrayItem("Color")]
        public string[] TextColors { get; set; }

        /// <summary>
        /// A list of default line colors
        /// </summary>
        [XmlArray("LineColors")]
        [XmlArrayItem("Color")]
        public string[] LineColors { get; set; }

        /// <summary>
        /// A list of default backgroundcolors
        /// </summary>
        [XmlArray("BackgroundColors")]
        [XmlArrayItem("Color")]
        public string[] BackgroundColors { get; set; }

        /// <summary>
        /// Default background color for ProcessMaps 
        /// </summary>
        public string DefaultBackgroundColor
        {
            get { return _defaultColor; }
            set { _defaultColor = value; }
        }

        /// <summary>
        /// Whether or not the user can change the Shape Color.
        /// </summary>	
        public bool ChangeShapeColor
        {
            get { return _changeShapeColor; }
            set { _changeShapeColor = value; }
        }

        /// <summary>
        /// Whether or not the user can change the Text Color.
        /// </summary>
        public bool ChangeTextColor
        {
            get { return _changeTextColor; }
            set { _changeTextColor = value; }
        }
        /// <summary>
        /// Whether or not the user can change the Line Color.
        /// </summary>
        public bool ChangeLineColor
        {
            get { return _changeLineColor; }
            set { _changeLineColor = value; }
        }

        /// <summary>
        /// Whether or not the user can change the Background Color.
        /// </summary>
        public bool ChangeBackgroundColor
        {
            get { return _changeBackgroundColor; }
            set { _changeBackgroundColor = value; }
        }

        /// <summary>
        /// A list of fonts that the user can pick from. Specifies fonts for shape and text.
        /// </summary>
        [XmlArray("SelectedFonts")]
        [XmlArrayItem("Name")]
        public string[] SelectedFonts
        {
            get;
            set;
        }

		/// <summary>
		/// Whether or not the user can change the Font.
		/// </summary>	
        public bool ChangeFont
        {
            get { return _changeFont; }
            set { _changeFont = value; }
        }

        /// <summary>
        /// Default line shape type name.
        /// PolyLine, Curve, BezierSpline etc. 
        /// </summary>
        public string DefaultLineType
        {
            get { return _defaultLineType; }
            set { _defaultLineType = value; }
        }

        /// <summary>
        /// Default size of arrowheads.
        /// </summary>
        public float ArrowSize
        {
            get { return _arrowSize; }
            set { _arrowSize = value; }
        }

        /// <summary>
        /// The Grid mode to use. 
        /// </summary>
        public GridMode GridMode
        {
            get { return _gridMode; }
            set { _gridMode = value; }
        }

        /// <summary>
        /// Default size of the grid.
        /// </summary>
        public int GridSize 
        {
            get { return _gridSize; }
            set { _gridSize = value; }
        }

        /// <summary>
        /// Whether or not the user can change the grid
        /// </summary>
        public bool ChangeGrid
        {
            get { return _changeGrid; }
            set { _changeGrid = value; }
        }  
        /// <summary>
        /// Whether or not the user can change the Link Crossing
        /// </summary>
        public bool ChangeLinkCrossing
        {
            get { return _changeLinkCrossing; }
            set { _changeLinkCrossing = value; }
        }
	    /// <summary>
	    ///  Link crossing mode used by MindFusion. 
	    /// </summary>
		[CLSCompliant(true)]
	    public LinkCrossings LinkCrossing
	    {
	        get { return _linkCrossing; }
	        set { _linkCrossing = value; }
	    }

        /// <summary>
        /// Whether or not the user can change the Alternative text of the diagram
        /// </summary>
        public bool ChangeAltText
        {
            get { return _changeAltText; }
            set { _changeAltText = value; }
        }
        /// <summary>
        /// Alternate text of the diagram.
        /// </summary>
		[XmlIgnore]
        public string AltText
        {
            // Lookup order is the current UI language, then "en", then the first entry in
            // enumeration order, then an empty string when the dictionary is empty.
            get
            {
                //Choose the Current Language
                if (AltTextDictionary.ContainsKey(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName))
                {
                    return AltTextDictionary[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName];
                }
                //If there is no corresponding Language then Choose the English  
                if (AltTextDictionary.ContainsKey("en"))
                {
                    return AltTextDictionary["en"];
                }
                //If there is no english then Choose the next language in the dictionary
                if (AltTextDictionary.Count > 0)
                {
                    // Returns on the first iteration, so this yields only the first value of the
                    // dictionary.
                    foreach (var keyValuePair in AltTextDictionary)
                    {
                        return keyValuePair.Value;
                    }
                }
                return "";
            }
            set
            {
                //Remove and Add with the new value
                if (AltTextDictionary.ContainsKey(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName))
                {
                    // Removing before assigning means the indexer below always adds a fresh entry
                    // for the current UI language rather than updating in place.
                    AltTextDictionary.Remove(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
                }
                // Writes only the current thread's UI language; other languages in the dictionary
                // are left unchanged.
                AltTextDictionary[Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName] = value;
            }
        }
        /// <summary>
        /// Alt Text Dictionary for multi language text
        /// </summary>
        public TranslatedNameDictionary<string, string> AltTextDictionary
        {
            get
            {
                // Created on demand so callers and AltText never see null, including after
                // deserialization without an AltTextDictionary element.
                if (_altTextDictionary == null)
                {
                    _altTextDictionary = new TranslatedNameDictionary<string, string>();
                }
                return _altTextDictionary;
            }
            set
            {
                if (_altTextDictionary == null)
                {
                    _altTextDictionary = new TranslatedNameDictionary<string, string>();
                }
                // Assigning null is allowed here; the getter then creates a new empty dictionary
                // on the next read.
                _altTextDictionary = value;
            }
        }

        /// <summary>
        /// Reference to CSS object used to apply specific CSS styles for process map.
        /// </summary>
        public string CssPath
        {
            get;
            set;
        }

        /// <summary>
        /// Whether or not the user will see the menu on the right side of the editor.
        /// </summary>
        public bool MenuAlwaysShow
        {
            get { return _menuAlwaysShow; }
            set { _menuAlwaysShow = value; }
        }

        ///<summary>
        /// Whether or not the editor should make all areas on a MapMap clickable given an item have linked content
        /// </summary>
        public bool MakeAllAreasClickable { get; set; }

        /// <summary>
        /// A set of link properties
        /// </summary>
        [XmlArray("LinkProperties")]
        [XmlArrayItem("PropertyName")]
        public UniqueList<string> LinkProperties
        {
            get
            {
                // No setter: XmlSerializer fills the existing list through Add, so the
                // case-insensitive comparer is kept and duplicate names in the XML collapse.
                return _linkProperties;
            }
        }

        /// <summary>
        /// List of Rule properties. Any property that match the Rule entries will have the specifed color assigned.
        /// </summary>
        [XmlArray("PropertyRules")]
        [XmlArrayItem("PropertyRule")]
        public List<PropertyRule> PropertyRules
        {
            get
            {
                // Read-only collection property; XmlSerializer adds deserialized rules to this
                // lazily created list.
                return _propertyRules ?? (_propertyRules = new List<PropertyRule>());
            }
        }

        /// <summary>
        /// Returns what time the generated data is valid since. If the generated data are older than this data, they should be
        /// removed and re-evaluated.
        /// </summary>
        public DateTime GeneratedDataIsValidSince
        {
            get
            {
                // Resets the timestamp when the stored version is older than RuntimeVersion, when
                // the cache was marked dirty, or when the stored time lies in the future, such as
                // after a clock change.
                if (_version < RuntimeVersion || _cacheIsDirty || _generatedDataIsValidSince > DateTime.Now.ToUniversalTime())
                {
                    _generatedDataIsValidSince = DateTime.Now.ToUniversalTime();
                    // Stores RuntimeVersion into _version so the reset happens once per version
                    // rather than on every read.
                    Version = RuntimeVersion;
                }
                return _generatedDataIsValidSince;
            }
            set
            {
                _generatedDataIsValidSince = value;
            }
        }

        /// <summary>
        /// Returns internally used version number
        /// </summary>
        public int Version
        {
            get {
                // Always reports RuntimeVersion, so a saved file records the current version, not
                // the value that was loaded.
                return RuntimeVersion;
            }
            set
            {
                _version = value;
            }
        }
        
		/// <summary>
		/// Returns the url for the previewpage
        /// </summary>
        public string PreviewPageUrl
        {
            get;
            set;
        }

        /// <summary>
        /// Returns all the places (arrowheads) that the node can be linked to in a list of shapes.
        /// The list contains only the ones specified in the configuration.
        /// </summary>
        public List<Shape> GetAllowedArrowHeads()
        {
            List<Shape> shapes = new List<Shape>();
            string[] arrowHeads = ArrowHeads;
            
            //If there exist arrow heads in the configuration
            if (arrowHeads != null)
            {
                // add the shape to the collection
                foreach (string name in arrowHeads)
                {
                    try
                    {
                        // Unknown names throw ArgumentException and are skipped, so a
                        // configuration with only bad names yields an empty list, not the full
                        // set.
                        var shape = MindFusionHelper.GetArrorHeadFromName(name);
						shapes.Add(shape);
                    }
                    catch (ArgumentException)
                    {
                        // if invalid shape do not add to collection
					}
                }
            }
            else
            {
                //Include all the arrowheads to the collection
                foreach (string name in MindFusionHelper.ArrowHeadNames)
                {
                    shapes.Add(MindFusionHelper.GetArrorHeadFromName(name));
                }
            }
            
            return shapes;
        }
		#region Serialization
        /// <summary>
        /// Returns an editor configuration loaded from a file.
        /// </summary>
        /// <param name="path">Path of the config</param>
        /// <returns>EditorConfiguration</returns>
        public static EditorConfiguration GetFromXmlFile(String path)
        {
            // The stream is not disposed directly; disposing the XmlTextReader closes it, since
            // CloseInput defaults to true for readers built on a stream.
            var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
            // XmlResolver is null so external entities and DTDs in the file are not fetched.
            using (XmlReader reader = new XmlTextReader(file) { XmlResolver = null })
            {
                return Load(reader);
            }
        }

        /// <summary>
        /// Saves current editor configuration to xml format on the specified path
        /// </summary>
        /// <param name="path">The specified path</param>
        public void SaveToXmlFile(String path)
        {
            // FileMode.Create truncates an existing file, so a failed Save can leave a partly
            // written or empty configuration on disk.
            var file = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
            using (XmlWriter writer = new XmlTextWriter(file, Encoding.UTF8))
            {
                Save(writer);
            }
        }
        /// <summary>
        /// Returns an editor configuration loaded from an xml reader
        /// </summary>
        /// <param name="reader">XmlReader of the configuration</param>
        /// <returns>EditorConfiguration</returns>
        public static EditorConfiguration Load(XmlReader reader)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(EditorConfiguration));
                var output = (EditorConfiguration)serializer.Deserialize(reader);
                return output;
            }
            catch (Exception ex)
            {
                // Every failure, including malformed XML and type mismatches, is wrapped as
                // ProcessMapException with the inner exception kept.
                throw new ProcessMapException("There was an error reading the configuration. " + ex.Message, ex);
            }
        }
        /// <summary>
        /// Saves current configuration using an XmlWriter
        /// </summary>
        /// <param name="writer">Writer to use</param>
        public void Save(XmlWriter writer)
        {
            try
            {
                var serializer = new XmlSerializer(typeof(EditorConfiguration));
                serializer.Serialize(writer, this);
                // Cleared only after serialization succeeds, so a failed save leaves the dirty
                // state as it was.
                _cacheIsDirty = false;
            }
            catch (Exception ex)
            {
                throw new ProcessMapException("There was an error writing the configuration. " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Returns a cloned editor configuration object
        /// </summary>
        public EditorConfiguration Clone()
        {
            var byteArray = new byte[0];
        
            // serialize the current configuration
            var memoryStream = new System.IO.MemoryStream();
        
            using (XmlWriter xslWriter = new System.Xml.XmlTextWriter(new System.IO.StreamWriter(memoryStream)))
            {
                Save(xslWriter);
                // Read inside the using block, before disposal; the writer is flushed by Save only
                // if the serializer flushes, otherwise trailing bytes may sit in the StreamWriter
                // buffer.
                byteArray = memoryStream.ToArray();
            }
        
            // load configuration
            memoryStream = new System.IO.MemoryStream(byteArray);
        
            // Round-trips through XML, so only serialized members are copied; XmlIgnore properties
            // such as AltText are rebuilt from AltTextDictionary, and the dirty flag is not
            // carried over.
            using (XmlReader reader = new System.Xml.XmlTextReader(new System.IO.StreamReader(memoryStream)))
            {
                return Load(reader);
            }
        }

        /// <summary>
        /// Forces GeneratedDataIsValidSince to restart at the current time on its next read until
        /// the configuration is saved.
        /// </summary>
        public void MarkCacheAsDirty()
        {
            _cacheIsDirty = true;
        }
		#endregion
	}

}
