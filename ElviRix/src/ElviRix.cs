/*
 * Backs a link-editor web page: it discovers plugins listed in the ElviRix configuration section,
 * sorts them into lists by plugin type and target area, and exposes request parameters, app
 * settings and localized resource strings as properties for the page. Most properties compute
 * their value on first read and cache it in a field, so a null field such as _allPlugins means
 * "not yet loaded". The filtered plugin lists build on AllPlugins and TargetPlugins, which in turn
 * build on the configuration singleton. CreateChildControls then renders each custom-tab plugin's
 * control into CustomTabsPlaceHolder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ElviRix.Config;
using ElviRix.Properties;
using ElviRix.Tools;

namespace ElviRix
{
    /// <summary>
    /// Typed list of plugins over CollectionBase; the On* overrides reject any value that is not an
    /// IElviRixPlugin, including null, with an ArgumentException, so the cast in the indexer can
    /// rely on the stored type.
    /// </summary>
    public class IElviRixPluginList : CollectionBase
    {
        public IElviRixPlugin this[int i]
        {
            get
            {
                return (IElviRixPlugin)List[i];
            }
            set
            {
                List[i] = value;
            }
        }

        public IElviRixPluginList()
        {
        }

        public int Add(IElviRixPlugin iElviRixPlugin)
        {
            // Returns the index at which the plugin was appended.
            return List.Add(iElviRixPlugin);
        }

        public void Remove(IElviRixPlugin iElviRixPlugin)
        {
            List.Remove(iElviRixPlugin);
        }

        /// <summary>
        /// Linear search by reference: == on an interface type compares references, so a different
        /// instance with equal data is not found. Returns -1 when the plugin is absent, for example
        /// on an empty list.
        /// </summary>
        public int GetIndex(IElviRixPlugin iElviRixPlugin)
        {
            int index = 0;
            while (index < this.Count)
            {
                if (this[index] == iElviRixPlugin)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        public void Insert(int index, IElviRixPlugin iElviRixPlugin)
        {
            List.Insert(index, iElviRixPlugin);
        }

        protected override void OnInsert(Int32 index, Object value)
        {
            if (!(value is IElviRixPlugin))
            {
                throw new ArgumentException(
                    "value must be of type IElviRixPlugin.", "value");
            }
        }

        protected override void OnRemove(Int32 index, Object value)
        {
            if (!(value is IElviRixPlugin))
            {
                throw new ArgumentException(
                    "value must be of type IElviRixPlugin.", "value");
            }
        }

        protected override void OnSet(Int32 index, Object oldValue, Object newValue)
        {
            if (!(newValue is IElviRixPlugin))
            {
                throw new ArgumentException(
                    "newValue must be of type IElviRixPlugin.", "newValue");
            }
        }

        protected override void OnValidate(Object value)
        {
            if (!(value is IElviRixPlugin))
            {
                throw new ArgumentException(
                    "value must be of type IElviRixPlugin.");
            }
        }
    }

    public partial class ElviRix : System.Web.UI.Page
    {
        #region Variables, properties

        #region constants

        protected const int NUMBER_NATIVE_OF_TABS = 3;

        #endregion //constants

        #region controls

        /// <summary>
        /// CreateChildControls clears and refills this placeholder, so it must be assigned before
        /// that method runs.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder CustomTabsPlaceHolder;
        protected HtmlSelect linkContentTargetFrame;
        #endregion //controls

        #region plugins

        /// <summary>
        /// Cache of every plugin loaded from configuration; each list below is a subset of it,
        /// filled on first read.
        /// </summary>
        private IElviRixPluginList _allPlugins;
        private IElviRixPluginList _informationPlugins;

        protected IElviRixPlugin ActiveInformationPlugin;
        private IElviRixPluginList _targetPlugins;
        protected IElviRixPlugin ActiveTargetPlugin;
        private IElviRixPluginList _webbPageTargetPlugins;
        private IElviRixPluginList _fileTargetPlugins;
        private IElviRixPluginList _mailToTargetPlugins;
        private IElviRixPluginList _customTabTargetPlugins;
        #endregion //plugins

        #region base

        private static String _linkToolVersion;
        /// <summary>
        /// _actionMode caches the answer and actionModeChecked records that it was computed, since
        /// a bool field cannot use null as its unread marker.
        /// </summary>
        private bool _actionMode = false;
        private bool actionModeChecked = false;

        private string _action;
        private string _callbackFunction;

        #endregion //base

        #region vars

        /// <summary>
        /// Starts as None, which makes ActiveTargetTab fall back to _defaultActiveTargetTab;
        /// _activeTargetTab is consulted only when the area is CustomTab.
        /// </summary>
        private ElviRixPluginTargetArea ActiveTargetArea = ElviRixPluginTargetArea.None;
        private int _activeTargetTab = 0;
        private int _defaultActiveTargetTab = 0;

        /// <summary>
        /// Null until set; ActiveLinkRadio substitutes a default while null, and ActiveTargetRadio
        /// returns it as is.
        /// </summary>
        private string _activeTargetRadio = null;
        private string _activeLinkRadio = null;
        private string _image;
        private string _targetFrame;
        private string _externalURL;
        private string _localPageDisplayValue;
        private string _localPageLinkURL;
        private string _localPageID;
        private string _bookmark;
        private string _localFileURL;
        private string _localUnifiedFile;
        private string _mailTo;
        private string _virtualIconPath;
        /// <summary>
        /// Stays null until the icon folder has been listed with at least one file in it.
        /// </summary>
        private string[] _linkIcons;
        private string _altTextInputHeading;
        private bool _hideDeleteButton;
        /// <summary>
        /// Plays the same role for _hideDeleteButton as actionModeChecked does for _actionMode.
        /// </summary>
        private bool hideDeleteButtonChecked;
        #endregion //vars

        #region Propertys
        #region plugins

        /// <summary>
        /// Loads plugins once per page instance: each configured entry is passed to Assembly.Load,
        /// every concrete type assignable to IElviRixPlugin is created through its public
        /// parameterless constructor, and the instances are added in configuration order.
        /// Interfaces count as abstract and are skipped. Any failure in loading, type enumeration
        /// or construction is rethrown as ElviRixException, with the original as inner exception,
        /// and stops the loop.
        /// </summary>
        protected IElviRixPluginList AllPlugins
        {
            get
            {
                if (_allPlugins == null)
                {
                    _allPlugins = new IElviRixPluginList();
                    ElviRixConfigurationSection c = ElviRixConfigurationSection.Instance;
                    // When the section is missing, this returns a new empty list while the empty
                    // _allPlugins stays cached, so later reads on the same instance also return
                    // empty without querying configuration again.
                    if (c == null)
                        return new IElviRixPluginList();
                    foreach (AssemblyConfigurationElement ass in c.Plugins)
                    {
                        try
                        {
                            Assembly assembly = Assembly.Load(ass.TypeName);
                            Type[] types = assembly.GetTypes();
                            foreach (Type type in types)
                            {
                                if (!type.IsAbstract)
                                {
                                    if (
                                        typeof(IElviRixPlugin).IsAssignableFrom(
                                            type)) //if type implement interface
                                    {
                                        IElviRixPlugin plugin =
                                            assembly.CreateInstance(type.FullName) as IElviRixPlugin;
                                        // The as cast yields null if the created object is not a
                                        // plugin, and such results are dropped.
                                        if (plugin != null)
                                        {
                                            _allPlugins.Add(plugin);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            throw new ElviRixException("Failed to load plugin!", e);
                        }
                    }
                }
                return _allPlugins;
            }
        }

        /// <summary>
        /// Subset of AllPlugins whose PluginType is Information, built once and kept in AllPlugins
        /// order.
        /// </summary>
        protected IElviRixPluginList InformationPlugins
        {
            get
            {
                if (_informationPlugins == null)
                {
                    _informationPlugins = new IElviRixPluginList();
                    for (int i = 0; i < AllPlugins.Count; i++)
                    {
                        if (AllPlugins[i].PluginType == ElviRixPluginType.Information)
                        {
                            _informationPlugins.Add(AllPlugins[i]);
                        }
                    }
                }
                return _informationPlugins;
            }
        }

        /// <summary>
        /// Same filtering for PluginType Target. The four area lists below filter this list, not
        /// AllPlugins, so a plugin reaches them only if it is a Target plugin.
        /// </summary>
        protected IElviRixPluginList TargetPlugins
        {
            get
            {
                if (_targetPlugins == null)
                {
                    _targetPlugins = new IElviRixPluginList();
                    for (int i = 0; i < AllPlugins.Count; i++)
                    {
                        if (AllPlugins[i].PluginType == ElviRixPluginType.Target)
                        {
                            _targetPlugins.Add(AllPlugins[i]);
                        }
                    }
                }
                return _targetPlugins;
            }
        }

        /// <summary>
        /// Target plugins whose TargetArea is WebbPage; the File, MailTo and CustomTab lists follow
        /// the same pattern with their own area value.
        /// </summary>
        protected IElviRixPluginList WebbPageTargetPlugins
        {
            get
            {
                if (_webbPageTargetPlugins == null)
                {
                    _webbPageTargetPlugins = new IElviRixPluginList();
                    for (int i = 0; i < TargetPlugins.Count; i++)
                    {
                        if (TargetPlugins[i].TargetArea == ElviRixPluginTargetArea.WebbPage)
                        {
                            _webbPageTargetPlugins.Add(TargetPlugins[i]);
                        }
                    }
                }
                return _webbPageTargetPlugins;
            }
        }

        protected IElviRixPluginList FileTargetPlugins
        {
            get
            {
                if (_fileTargetPlugins == null)
                {
                    _fileTargetPlugins = new IElviRixPluginList();
                    for (int i = 0; i < TargetPlugins.Count; i++)
                    {
                        if (TargetPlugins[i].TargetArea == ElviRixPluginTargetArea.File)
                        {
                            _fileTargetPlugins.Add(TargetPlugins[i]);
                        }
                    }
                }
                return _fileTargetPlugins;
            }
        }

        protected IElviRixPluginList MailToTargetPlugins
        {
            get
            {
                if (_mailToTargetPlugins == null)
                {
                    _mailToTargetPlugins = new IElviRixPluginList();
                    for (int i = 0; i < TargetPlugins.Count; i++)
                    {
                        if (TargetPlugins[i].TargetArea == ElviRixPluginTargetArea.MailTo)
                        {
                            _mailToTargetPlugins.Add(TargetPlugins[i]);
                        }
                    }
                }
                return _mailToTargetPlugins;
            }
        }

        protected IElviRixPluginList CustomTabTargetPlugins
        {
            get
            {
                if (_customTabTargetPlugins == null)
                {
                    _customTabTargetPlugins = new IElviRixPluginList();
                    for (int i = 0; i < TargetPlugins.Count; i++)
                    {
                        if (TargetPlugins[i].TargetArea == ElviRixPluginTargetArea.CustomTab)
                        {
                            _customTabTargetPlugins.Add(TargetPlugins[i]);
                        }
                    }
                }
                return _customTabTargetPlugins;
            }
        }
        #endregion //plugins

        #region base
        protected static String LinkToolVersion
        {
            get
            {
                if (_linkToolVersion == null)
                {
                    Type type = typeof(ElviRix);
                    _linkToolVersion = type.Assembly.GetName().Version.ToString(2);
                }
                return _linkToolVersion;
            }
        }

        /// <summary>
        /// Normalizes the parameter to a positive integer string: "15" stays "15" and "007" becomes
        /// "7", while a missing, empty, unparseable, zero or negative value such as "-4" or "abc"
        /// becomes "0". PageID and ParentID follow the same rule.
        /// </summary>
        protected string PageFolderID
        {
            get
            {
                if (Request["PageFolderID"] == null)
                {
                    return "0";
                }
                int id = Tools.StringTool.ToInt(Request["PageFolderID"]);
                return id > 0 ? id.ToString() : "0";
            }
        }

        protected string PageID
        {
            get
            {
                if (Request["PageID"] == null)
                {
                    return "0";
                }
                int id = Tools.StringTool.ToInt(Request["PageID"]);
                return id > 0 ? id.ToString() : "0";
            }
        }

        protected string ParentID
        {
            get
            {
                if (Request["parentID"] == null)
                {
                    return "0";
                }
                int id = Tools.StringTool.ToInt(Request["parentID"]);
                return id > 0 ? id.ToString() : "0";
            }
        }

        /// <summary>
        /// True whenever the ActionMode parameter is present at all, even with an empty value; the
        /// request is read only once.
        /// </summary>
        private bool ActionMode
        {
            get
            {
                if (!this.actionModeChecked)
                {
                    this.actionModeChecked = true;
                    this._actionMode = ((Request["ActionMode"]) != null);
                }
                return this._actionMode;
            }
        }

        /// <summary>
        /// Stays null outside action mode. In action mode a missing Action parameter becomes "" and
        /// any value is lowercased, so "Insert" becomes "insert".
        /// </summary>
        private string Action
        {
            get
            {
                if ((_action == null) && ActionMode)
                {
                    _action = Request["Action"];
                    _action = _action != null ? _action.ToLower() : "";
                }
                return _action;
            }
        }

        /// <summary>
        /// Cached on first read, but a missing parameter leaves the field null, so the request is
        /// queried again on each read.
        /// </summary>
        private string CallbackFunction
        {
            get
            {
                if (_callbackFunction == null)
                {
                    _callbackFunction = Request["CallbackFunction"];
                }
                return _callbackFunction;
            }
        }
        #endregion //base

        #region var mapping

        /// <summary>
        /// Maps the active target area to a tab index: None uses _defaultActiveTargetTab, CustomTab
        /// uses the value stored through the setter, and any other area uses its enum value minus
        /// one, so an area whose underlying value is 3 selects tab 2. The setter affects only the
        /// CustomTab case.
        /// </summary>
        protected int ActiveTargetTab
        {
            get
            {
                if (ActiveTargetArea == ElviRixPluginTargetArea.None)
                {
                    return _defaultActiveTargetTab;
                }

                if (ActiveTargetArea == ElviRixPluginTargetArea.CustomTab)
                {
                    return _activeTargetTab;
                }
                return ((int)ActiveTargetArea) - 1;
            }
            set { _activeTargetTab = value; }
        }

        protected string ActiveTargetRadio
        {
            get { return _activeTargetRadio; }
        }

        /// <summary>
        /// Falls back to "linkRadioText" while no radio has been recorded.
        /// </summary>
        protected string ActiveLinkRadio
        {
            get
            {
                if (_activeLinkRadio == null)
                {
                    return "linkRadioText";
                }
                return _activeLinkRadio;
            }
        }

        protected string Image
        {
            get { return _image; }
        }
        /// <summary>
        /// A missing target parameter is cached as "", so the page sees an empty string rather than
        /// null.
        /// </summary>
        protected string TargetFrame
        {
            get
            {
                if (_targetFrame == null)
                {
                    _targetFrame = Request["target"] != null ? Request["target"] : "";
                }
                return _targetFrame;
            }
        }

        /// <summary>
        /// Read from the request on every access; null when the parameter is absent.
        /// </summary>
        protected string CssClass
        {
            get { return Request["cssClass"]; }
        }

        protected string ExternalURL
        {
            get
            {
                if (_externalURL == null)
                {
                    return "http://";
                }
                return _externalURL;
            }
        }

        protected string LocalPageDisplayValue
        {
            get { return _localPageDisplayValue; }
        }

        protected string LocalPageLinkURL
        {
            get { return _localPageLinkURL; }
        }

        protected string LocalPageID
        {
            get { return _localPageID; }
        }

        protected string Bookmark
        {
            get { return _bookmark; }
        }

        protected string LocalFileURL
        {
            get
            {
                if (_localFileURL == null)
                {
                    return "file:///";
                }
                return _localFileURL;
            }
        }

        protected string LocalUnifiedFile
        {
            get { return _localUnifiedFile; }
        }

        protected string MailTo
        {
            get { return _mailTo; }
        }

        protected string PlugInValue { get; set; }

        /// <summary>
        /// Reads the app setting once, trims it and ensures a trailing slash, so " /icons " becomes
        /// "/icons/". If the setting is absent the result is null, and the setting is read again on
        /// each access.
        /// </summary>
        protected string VirtualIconPath
        {
            get
            {
                if (_virtualIconPath == null)
                {
                    _virtualIconPath = ConfigurationManager.AppSettings[@"BeldaviaEPiServerLinkEditorLinkIconPath"];
                    if (_virtualIconPath != null)
                    {
                        _virtualIconPath = _virtualIconPath.Trim();                        
                        if (!_virtualIconPath.EndsWith("/"))                      
                        {
                           _virtualIconPath = _virtualIconPath + "/";

                        }
                        
                    }
                }
                return _virtualIconPath;
            }
        }

        /// <summary>
        /// Lists the file names, top level only, in the folder that VirtualIconPath maps to on the
        /// server. The result stays null when the setting is absent, the folder does not exist or
        /// holds no files, or any step throws, since the catch discards every exception; in those
        /// cases the lookup is repeated on the next read.
        /// </summary>
        protected string[] LinkIcons
        {
            get
            {
                if (_linkIcons == null)
                {
                    try
                    {
                        if (VirtualIconPath != null)
                        {
                            // Server.MapPath turns the virtual path into a physical folder and
                            // throws for a path it cannot map, which the catch below absorbs.
                            DirectoryInfo dirInfo = new DirectoryInfo(Server.MapPath(VirtualIconPath));
                            if (dirInfo.Exists)
                            {
                                FileInfo[] files = dirInfo.GetFiles();
                                if (files.Length > 0)
                                {
                                    _linkIcons = new string[files.Length];
                                    for (int i = 0; i < files.Length; i++)
                                    {
                                        _linkIcons[i] = files[i].Name;
                                    }                                   
                                }
                            }
                        }
                    }
                    catch
                    {
                        //Ignore
                    }
                }
                return _linkIcons;
            }
        }

        /// <summary>
        /// An empty or missing AltTextInputHeading parameter falls back to the localized resource
        /// text; whichever value is chosen is cached.
        /// </summary>
        protected string AltTextInputHeading
        {
            get
            {
                if (_altTextInputHeading == null)
                {
                    _altTextInputHeading = !string.IsNullOrEmpty(Request["AltTextInputHeading"])
                                               ? Request["AltTextInputHeading"]
                                               : Resources.TextClickableImageAltText;
                }
                return _altTextInputHeading;
            }
        }

        /// <summary>
        /// True only when the parameter, trimmed and lowercased, equals "true": " TRUE " gives
        /// true, while "1" or "yes" give false.
        /// </summary>
        protected bool HideDeleteButton
        {
            get
            {
                if (!this.hideDeleteButtonChecked)
                {
                    this.hideDeleteButtonChecked = true;
                    this._hideDeleteButton = ((Request["HideDeleteButton"] != null) &&  Request["HideDeleteButton"].Trim().ToLower().Equals("true"));
                }
                return this._hideDeleteButton;
            }
        }
        #endregion //var mapping

        #region locale strings

        /// <summary>
        /// The properties in this region pass localized strings from the Resources class through to
        /// the page and resolve them on each read.
        /// </summary>
        protected string MustEnterTextForTextLinkMessage
        {
            get
            {
                return Resources.MustEnterTextForTextLinkMessage;
            }
        }

        protected string MustSelectImageForImageLinkMessage
        {
            get
            {
                return Resources.MustSelectImageForImageLinkMessage;
            }
        }

        protected string MustSelectTargetForLinkMessage
        {
            get
            {
                return Resources.MustSelectTargetForLinkMessage;
            }
        }

        protected string HeadingInformation
        {
            get { return Resources.HeadingInformation; }
        }

        protected string TextClickableText
        {
            get { return Resources.TextClickableText; }
        }

        protected string TextLinkTitle
        {
            get { return Resources.TextLinkTitle; }
        }

        protected string TextLinkIcon
        {
            get { return Resources.TextLinkIcon; }
        }

        protected string LinkIconPreviewImageAltText
        {
            get { return Resources.LinkIconPreviewImageAltText; }
        }

        protected string TextTargetFrame
        {
            get { return Resources.TextTargetFrame; }
        }

        protected string TargetOptionBlank
        {
            get { return Resources.TargetOptionBlank; }
        }

        protected string TargetOptionTop
        {
            get { return Resources.TargetOptionTop; }
        }

        protected string TextLinkCssClass
        {
            get { return Resources.TextLinkCssClass; }
        }

        protected string TabWebPage
        {
            get { return Resources.TabWebPage; }
        }

        protected string TabFile
        {
            get { return Resources.TabFile; }
        }

        protected string HeadingTarget
        {
            get { return Resources.HeadingTarget; }
        }

        protected string TargetWebPagePageOnOtherSite
        {
            get { return Resources.TargetWebPagePageOnOtherSite; }
        }

        protected string TargetWebPageBookmarkOnThisPage
        {
            get { return Resources.TargetWebPageBookmarkOnThisPage; }
        }

        protected string TargetFileDocumentOnNetwork
        {
            get { return Resources.TargetFileDocumentOnNetwork; }
        }

        protected string TargetEmailAddress
        {
            get { return Resources.TargetEmailAddress; }
        }

        protected string ButtonInsertLink
        {
            get { return Resources.ButtonInsertLink; }
        }

        protected string ButtonDelete
        {
            get { return Resources.ButtonDelete; }
        }

        protected string ButtonCancel
        {
            get { return Resources.ButtonCancel; }
        }

        protected string TabMailTo
        {
            get { return Resources.TabMailTo; }
        }

        #endregion //locale strings

        #endregion

        #endregion

        #region Events

        #region Constructors and member functions

        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Page_Load handler is attached to
        /// Load before the page lifecycle reaches that event.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }

        /// <summary>
        /// Rebuilds the custom-tab area, clearing the placeholder first so a second call does not
        /// add every control twice. Each CustomTab plugin contributes its CustomTabControl in list
        /// order. Only the plugin whose UniquePluginName is "SharePointElviRixPlugin" is also
        /// wrapped in a hidden table row holding a radio button and a hidden input whose id is the
        /// plugin's ValueInputID.
        /// </summary>
        protected override void CreateChildControls()
        {
            //Create controls for plugin's CustomTab controls
            this.CustomTabsPlaceHolder.Controls.Clear();

            foreach (IElviRixPlugin taget in this.CustomTabTargetPlugins)
            {
                // Both literals are built for every plugin but added only in the matching case
                // below; the opening markup leaves the td open so the plugin control lands inside
                // it, and defaultTargetEnd closes it.
                var defaultTarget = new LiteralControl(
@"<tr id=""target" + taget.TabName + @""" IsTargetContent=""true"" style=""display: none;"" >
						<td><input type=""radio"" class=""Invisible"" linkType=""SharePoint"" valueInputID=""" + taget.ValueInputID + @""" value=""SharePoint"" >
						<input type=""hidden"" textType=""target"" id=""" + taget.ValueInputID + @""" value="""">");
                var defaultTargetEnd = new LiteralControl(@"</td></tr>");
                
                if (@"SharePointElviRixPlugin".Equals(taget.UniquePluginName))
                {
                    this.CustomTabsPlaceHolder.Controls.Add(defaultTarget);
                }
                this.CustomTabsPlaceHolder.Controls.Add(taget.CustomTabControl);

                if (@"SharePointElviRixPlugin".Equals(taget.UniquePluginName))
                {
                    this.CustomTabsPlaceHolder.Controls.Add(defaultTargetEnd);
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Simple name and ID pair; the constructor assigns both without validation.
        /// </summary>
        protected class Language
        {
            public string Name { get; set; }

            public string ID { get; set; }

            public Language(string name, string ID)
            {
                Name = name;
                this.ID = ID;
            }
        }
    }
}
