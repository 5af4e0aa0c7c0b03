/*
 * Holds the editor's settings for colors, line defaults, grid, image format, toolbar and menu
 * options, and reads and writes them as XML through XmlSerializer. Each setting is a private field
 * with an initializer behind a public property, so a document that omits an element leaves that
 * setting at its initial value after GetFromXmlFile. GetFromXmlFile and SaveToXmlFile(path) both
 * record the path they used, and the argument-less SaveToXmlFile writes back to that recorded
 * path. ProcessMapImageFormat is not serialized; it is derived from the stored extension string
 * the first time it is read.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data.Configuration
{
  public class ProcessMapConfiguration
  {
    /// <summary>
    /// A const, not a property, so it never appears in the serialized XML.
    /// </summary>
    public const string APPLICATION_SETTINGS_LOGFILEPATH = "LogFilePath";


    #region Constants
    public const string ConfigurationFileName = @"Configuration.xml";
    public const string SymbolTranslationFileName = @"ProcessMapConversionConfig.xml";
    /// <summary>
    /// Relative folder paths written with forward slashes; PROCESSMAPITEMS_FOLDER is a single
    /// segment with no separator.
    /// </summary>
    public const string EXTENSION_FOLDER = @"Extensions/ProcessMapExtension";
    public const string PUBLISHED_FOLDER = @"ProcessMapData/ProcessMap_published";
    public const string PENDING_FOLDER = @"ProcessMapData/ProcessMap_pending";
    public const string PROCESSMAPITEMS_FOLDER = "ProcessMapItems";
    public const string XMLDEFINITIONS_FOLDER = @"ProcessMapData/ProcessMap_XMLDefinitions";

    #endregion

    #region Variables

    /// <summary>
    /// Cache behind ProcessMapImageFormat; it is null until that getter first runs and is never
    /// cleared afterwards.
    /// </summary>
    private ImageFormat _processMapImageFormat = null;
    /// <summary>
    /// Default palette of 40 "RGB(r,g,b)" strings; when the XML holds an EditorBackgroundColors
    /// element, its Color items replace this whole list.
    /// </summary>
    private string[] _editorBackgroundColors = {"RGB(0,0,0)", "RGB(153,51,0)", "RGB(51,51,0)", "RGB(0,51,0)", "RGB(0,51,102)", "RGB(0,0,128)", "RGB(51,51,153)", "RGB(51,51,51)", "RGB(128,0,0)", "RGB(255,102,0)", "RGB(128,128,0)", "RGB(0,128,0)", "RGB(0,128,128)", "RGB(0,0,255)", "RGB(102,102,153)", "RGB(128,128,128)", "RGB(255,0,0)", "RGB(255,153,0)", "RGB(153,204,0)", "RGB(51,153,102)", "RGB(51,204,204)", "RGB(51,102,255)", "RGB(128,0,128)", "RGB(150,150,150)", "RGB(205,0,205)", "RGB(255,204,0)", "RGB(255,255,0)", "RGB(0,255,0)", "RGB(0,255,255)", "RGB(0,204,255)", "RGB(153,51,102)", "RGB(192,192,192)", "RGB(255,153,204)", "RGB(255,204,153)", "RGB(255,255,153)", "RGB(204,255,204)", "RGB(204,255,255)", "RGB(153,204,255)", "RGB(204,153,255)", "RGB(255,255,255)"};
    private string[] _editorTextColors = { "Black", "White" };
    private string _lineColor = "Black";
    private string _defaultLineType = "Polyline";
    private float _arrowSize = 5;
    /// <summary>
    /// Default list, written to XML as TemplateId items under SelectedTemplates.
    /// </summary>
    private int[] _selectedTemplates = { 100, 101, 102, 104, 105, 106, 107, 108 };
    private string[] _selectedLines = { "Arrow", "None", "Triangle" };
    private int _verticalLineXPos = 700;
    /// <summary>
    /// Default editor size of 900 by 700.
    /// </summary>
    private Size _editorSize = new Size(900, 700);
    private GridMode _gridMode = GridMode.Dots;
    private int _gridSize = 10;
    private string _processMapImageFormatExtension = ".png";
    private bool _toolbarButtonChangeBackgroundColorEnabled = true;
    private bool _toolbarButtonChangeTextColorEnabled = true;
    private bool _toolbarButtonRotateEnabled = false;
    private bool _justInTimeConversion = false;
    private bool _changeColor = false;
    private bool _changeFont = false;
    private bool _changeAlignment = false;
    private int _menuOpacity = 80;
    private bool _menuAlwaysShow = false;
    private bool _menuVisualizeLinks = false;
    private string _menuEPiPageIcon = "icon_EPiPage.gif";
    private string _menuProcessMapIcon = "icon_ProcessMap.gif";
    private string _menuExternalLinkIcon = "icon_ExternalLink.gif";
    private string _menuWordIcon = "icon_Word.gif";
    private string _menuExcelIcon = "icon_Excel.gif";
    private string _menuFolderIcon = "icon_Folder.gif";
    private string _menuOtherIcon = "icon_Other.gif";
    private string _menuPdfIcon = "icon_Pdf.gif";
    private string _menuPowerpointIcon = "icon_Powerpoint.gif";


    /// <summary>
    /// Where the settings were last read from or written to. XmlSerializer does not write it, so
    /// GetFromXmlFile and SaveToXmlFile set it themselves.
    /// </summary>
    [XmlIgnore]
    private string _filePath;

    #endregion

    #region Properties

    /// <summary>
    /// Serialized as one EditorBackgroundColors element with a Color child per entry, for example
    /// &lt;Color&gt;RGB(0,0,0)&lt;/Color&gt;.
    /// </summary>
    [XmlArray("EditorBackgroundColors")]
    [XmlArrayItem("Color")]
    public string[] EditorBackgroundColors
    {
      get { return _editorBackgroundColors; }
      set { _editorBackgroundColors = value; }
    }

    [XmlArray("EditorTextColors")]
    [XmlArrayItem("Color")]
    public string[] EditorTextColors
    {
      get { return _editorTextColors; }
      set { _editorTextColors = value; }
    }

    public string LineColor
    {
      get { return _lineColor; }
      set { _lineColor = value; }
    }

    public string DefaultLineType 
    {
      get { return _defaultLineType; }
      set { _defaultLineType = value; }
    }

    public float ArrowSize 
    {
      get { return _arrowSize; }
      set { _arrowSize = value; }
    }

    [XmlArray("SelectedTemplates")]
    [XmlArrayItem("TemplateId")]
    public int[] SelectedTemplates 
    {
      get { return _selectedTemplates; }
      set { _selectedTemplates = value; }
    }

    [XmlArray("SelectedLines")]
    [XmlArrayItem("Name")]
    public string[] SelectedLines
    {
      get { return _selectedLines; }
      set { _selectedLines = value; }
    }

    public int VerticalLineXPos
    {
      get { return _verticalLineXPos; }
      set { _verticalLineXPos = value; }
    }

    public Size EditorSize
    {
      get { return _editorSize; }
      set { _editorSize = value; }
    }

    public GridMode GridMode 
    {
      get { return _gridMode; }
      set { _gridMode = value; }
    }

    public int GridSize 
    {
      get { return _gridSize; }
      set { _gridSize = value; }
    }

    /// <summary>
    /// The XML element is named ProcessMapImageFormat, although the property of that name below is
    /// the derived ImageFormat and is not serialized.
    /// </summary>
    [XmlElement("ProcessMapImageFormat")]
    public string ProcessMapImageFormatExtension 
    {
      get { return _processMapImageFormatExtension; }
      set { _processMapImageFormatExtension = value; }
    }

    [XmlIgnore()]
    public System.Drawing.Imaging.ImageFormat ProcessMapImageFormat 
    {
      get 
      {
        // The format is worked out only once. Changing ProcessMapImageFormatExtension after the
        // first read does not change the value returned here.
        if (_processMapImageFormat == null)
        {
          // Lower-casing lets ".JPG" match ".jpg" and give Jpeg. An unlisted extension such as
          // ".bmp" falls to the default case and gives Png.
          switch(ProcessMapImageFormatExtension.ToLower())
          {
            case ".png":_processMapImageFormat = System.Drawing.Imaging.ImageFormat.Png;break;
            case ".jpg":
            case ".jpeg":_processMapImageFormat = System.Drawing.Imaging.ImageFormat.Jpeg;break;
            case ".gif":_processMapImageFormat = System.Drawing.Imaging.ImageFormat.Gif;break;
            default:_processMapImageFormat = System.Drawing.Imaging.ImageFormat.Png;break;
          }
        }
        return _processMapImageFormat;
      }
    }

    /// <summary>
    /// XmlSerializer leaves out this element when the value equals the DefaultValue. The attribute
    /// must therefore match the field initializer, or a value that is saved and then reloaded would
    /// come back changed.
    /// </summary>
    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool ToolbarButtonChangeBackgroundColorEnabled
    {
      get { return _toolbarButtonChangeBackgroundColorEnabled; }
      set { _toolbarButtonChangeBackgroundColorEnabled = value; }
    }

    [System.ComponentModel.DefaultValueAttribute(true)]
    public bool ToolbarButtonChangeTextColorEnabled
    {
      get { return _toolbarButtonChangeTextColorEnabled; }
      set { _toolbarButtonChangeTextColorEnabled = value; }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool ToolbarButtonRotateEnabled
    {
      get { return _toolbarButtonRotateEnabled; }
      set { _toolbarButtonRotateEnabled = value; }
    }

    /// <summary>
    /// Read by the version-2 ProcessMap loader. When false, old-format map data is not converted
    /// and LoadMap returns false.
    /// </summary>
    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool JustInTimeConversion
    {
      get { return _justInTimeConversion; }
      set { _justInTimeConversion = value; }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool ChangeColor
    {
      get { return _changeColor; }
      set { _changeColor = value; }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool ChangeFont
    {
      get { return _changeFont; }
      set { _changeFont = value; }
    }

    [System.ComponentModel.DefaultValueAttribute(false)]
    public bool ChangeAlignment
    {
      get { return _changeAlignment; }
      set { _changeAlignment = value; }
    }

    /// <summary>
    /// Defaults to 80; the property sets no range.
    /// </summary>
    public int MenuOpacity 
    {
      get { return _menuOpacity; }
      set { _menuOpacity = value; }
    }

    public bool MenuAlwaysShow 
    {
      get { return _menuAlwaysShow; }
      set { _menuAlwaysShow = value; }
    }

    public bool MenuVisualizeLinks 
    {
      get { return _menuVisualizeLinks; }
      set { _menuVisualizeLinks = value; }
    }

    public string MenuEPiPageIcon 
    {
      get { return _menuEPiPageIcon; }
      set { _menuEPiPageIcon = value; }
    }
    public string MenuProcessMapIcon 
    {
      get { return _menuProcessMapIcon; }
      set { _menuProcessMapIcon = value; }
    }
    public string MenuExternalLinkIcon 
    {
      get { return _menuExternalLinkIcon; }
      set { _menuExternalLinkIcon = value; }
    }
    public string MenuWordIcon 
    {
      get { return _menuWordIcon; }
      set { _menuWordIcon = value; }
    }
    public string MenuExcelIcon 
    {
      get { return _menuExcelIcon; }
      set { _menuExcelIcon = value; }
    }
    public string MenuFolderIcon 
    {
      get { return _menuFolderIcon; }
      set { _menuFolderIcon = value; }
    }
    public string MenuOtherIcon 
    {
      get { return _menuOtherIcon; }
      set { _menuOtherIcon = value; }
    }
    public string MenuPdfIcon 
    {
      get { return _menuPdfIcon; }
      set { _menuPdfIcon = value; }
    }
    public string MenuPowerpointIcon 
    {
      get { return _menuPowerpointIcon; }
      set { _menuPowerpointIcon = value; }
    }

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    #region Constructor
    public ProcessMapConfiguration()
    {
    }

    /// <summary>
    /// Only records the path used by the argument-less SaveToXmlFile. Nothing is read from the file
    /// here.
    /// </summary>
    public ProcessMapConfiguration(string filePath)
    {
      this._filePath = filePath;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds a new instance from the XML file at path. Elements present in the file overwrite the
    /// initial field values, and the path is recorded for a later SaveToXmlFile().
    /// </summary>
    public static ProcessMapConfiguration GetFromXmlFile(string path)
    {
      XmlReader xmlReader = null;
      try
      {
        XmlSerializer serializer = new XmlSerializer(typeof(ProcessMapConfiguration));
        // Read access with FileShare.Read, so other readers may hold the file open at the same
        // time.
        FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        XmlTextReader textReader = new XmlTextReader(fileStream);
        // With no resolver, the reader does not fetch external resources referenced by the
        // document.
        textReader.XmlResolver = null;
        xmlReader = textReader;
        ProcessMapConfiguration map = (ProcessMapConfiguration)serializer.Deserialize(xmlReader);
        // The path is not part of the XML, so it is set after deserializing.
        map._filePath = path;
        return map;
      }
      catch(Exception ex)
      {
        // Any failure, including a missing file or malformed XML, comes out as a
        // ProcessMapException. The original exception is kept as the inner exception and its
        // message is appended to the text.
        throw new ProcessMapException("Error Reading configuration. " + ex.Message, ex);
      }
      finally
      {
        // xmlReader is still null when the failure happens before the reader is assigned.
        if (xmlReader != null)
        {
          xmlReader.Close();
        }
      }
    }

    /// <summary>
    /// Needs a path recorded by the path constructor, GetFromXmlFile or an earlier save. With a
    /// null path, File.Open throws.
    /// </summary>
    public void SaveToXmlFile()
    {
      SaveToXmlFile(_filePath);
    }

    public void SaveToXmlFile(string path)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(ProcessMapConfiguration));
      // FileMode.Create replaces any existing file, and FileShare.None keeps others from opening
      // it while it is written.
      FileStream fileStream = File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
      XmlWriter xmlWriter = new XmlTextWriter(fileStream, Encoding.UTF8);
      serializer.Serialize(xmlWriter, this);
      xmlWriter.Close();
      // The new path is recorded only after serialization has completed without an exception.
      this._filePath = path;
    }

    #endregion

  }
}
