/*
 * Code-behind for an EPiServer admin page that edits the process map editor settings held in
 * EPiUtil.Configuration. Every load rebuilds the tab strip from rows of contentTable marked with a
 * tabName attribute. It also fills the template, connector line and colour list boxes from lazily
 * built lists, which are cached for the life of the page object. The not-selected lists are
 * derived from the selected ones. On postback the three numeric fields are validated first. Only
 * when they are valid are the posted values copied into configuration, saved to XML and followed
 * by a redirect that ends the request.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V2;
using Se.AlteTec;
using ProcessMapCMS.EPiServer5;
using Configuration = ProcessMapEditor.Data.Configuration;

namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension
{
	public class ProcessMapExtension : global::EPiServer.SimplePage
	{
        /// <summary>
        /// Used only to resolve StylePath.
        /// </summary>
        ProcessMapCMS.EPiServer5.ConfigImpl config = new ProcessMapCMS.EPiServer5.ConfigImpl();
		/// <summary>
		/// Prefix for the translation keys that Tab.Translate builds.
		/// </summary>
		public const string AdminTranslationPath = "/ProcessMapExtension/Admin/";

		protected HtmlTableCell cellTabs;
		protected HtmlTable contentTable;

		protected HtmlSelect selAvailableTemplates;
		protected HtmlSelect selSelectedTemplates;
		protected HtmlSelect selBackgroundColors;
		protected HtmlSelect selTextColors;

		protected HtmlSelect selNotSelectedLines;
		protected HtmlSelect selSelectedLines;
		
		protected Label lblErrorMessage;

		protected HtmlInputHidden		hf_lineColor;				// Default connkector line color
		protected HtmlGenericControl	div_lineColor;				// same as above

		/// <summary>
		/// Never changed here, so the first tab is the one shown and marked active on every load.
		/// </summary>
		private int			currentTab			= 0;

		private	string		_stylePath;
		private Tab[]		_tabs;

		private ProcessMapItemTemplateList	_notSelectedTemplates;
		private ProcessMapItemTemplateList	_selectedTemplates;

		private ArrayList					_notSelectedLines;
		private ArrayList					_selectedLines;

		private	string		_errorMessage;
		private bool		errorMessageChecked = false;

		#region Style properties

		/// <summary>
		/// Read from config on first access and then cached.
		/// </summary>
		protected string StylePath
		{
			get 
			{
				if(_stylePath == null) {
					_stylePath = config.EPiStylePath();
				}
				return _stylePath;
			}
		}

		#endregion

		#region Tab properties

		/// <summary>
		/// Built once by scanning contentTable rows. Each row with a tabName attribute gets the
		/// next index, and rows without one are skipped and not counted. For example, if only rows
		/// 1 and 3 carry tabName, they get ids tabContent0 and tabContent1. Only the currentTab row
		/// is displayed.
		/// </summary>
		protected Tab[] Tabs
		{
			get
			{
				if(_tabs == null)
				{
					ArrayList list = new ArrayList();

					foreach(HtmlTableRow row in this.contentTable.Rows)
					{
						string tabName = row.Attributes["tabName"];
						if(tabName != null)
						{
							int index = list.Count;
							list.Add(new Tab(tabName, "" + index));
							// Ties the row to the index that LoadTabs passes to toggleTabs.
							row.Attributes.Add("id", "tabContent" + index);

							if(index == currentTab)
							{
								row.Style.Add("display", "inline");
							}
							else
							{
								row.Style.Add("display", "none");
							}
						}
					}

					_tabs = new Tab[list.Count];
					for(int i = 0;i < list.Count;i++)
					{
						_tabs[i] = (Tab)list[i];
					}
				}

				return _tabs;
			}
		}

		#endregion

		#region Editor properties

		protected int		EditorWidth					{ get { return EPiUtil.Configuration.EditorSize.Width; } }
		protected int		EditorHeight				{ get { return EPiUtil.Configuration.EditorSize.Height; } }
		protected string	GridMode					{ get { return "" + EPiUtil.Configuration.GridMode; } }
		protected int		GridSize					{ get { return EPiUtil.Configuration.GridSize; } }
		protected string	ProcessMapImageFormatExtension { get { return EPiUtil.Configuration.ProcessMapImageFormatExtension; } }

		protected bool		ToolbarButtonChangeBackgroundColorEnabled	{ get { return EPiUtil.Configuration.ToolbarButtonChangeBackgroundColorEnabled; } }
		protected bool		ToolbarButtonChangeTextColorEnabled			{ get { return EPiUtil.Configuration.ToolbarButtonChangeTextColorEnabled; } }
		protected bool		ToolbarButtonRotateEnabled					{ get { return EPiUtil.Configuration.ToolbarButtonRotateEnabled; } }

		protected string	LineColor					{ get { return EPiUtil.Configuration.LineColor; } }
		protected string	DefaultLineType				{ get { return EPiUtil.Configuration.DefaultLineType; } }
		protected float	    ArrowSize					{ get { return EPiUtil.Configuration.ArrowSize; } }

		/// <summary>
		/// Exposes the setting as the string "checked" or "unchecked" rather than a bool.
		/// </summary>
		protected string	ChangeColorsProperty		{ get { if(EPiUtil.Configuration.ChangeColor) return "checked"; return "unchecked"; } }
		protected string	ChangeFontsProperty			{ get { if(EPiUtil.Configuration.ChangeFont) return "checked"; return "unchecked"; } }
		protected string	ChangeAlignmentsProperty	{ get { if(EPiUtil.Configuration.ChangeAlignment) return "checked"; return "unchecked"; } }

		#endregion

		#region Properties : Menu Settings

		protected int			MenuOpacity			{ get { return EPiUtil.Configuration.MenuOpacity; } }
		protected string        AlwaysShowMenu      { get { if (EPiUtil.Configuration.MenuAlwaysShow) return "checked"; return "unchecked"; } }
		protected string        VisualizeLinksMenu  { get { if (EPiUtil.Configuration.MenuVisualizeLinks) return "checked"; return "unchecked"; } }

		protected string        EPiPageIcon         { get { return EPiUtil.Configuration.MenuEPiPageIcon; } }
		protected string        ProcessMapIcon      { get { return EPiUtil.Configuration.MenuProcessMapIcon; } }
		protected string        ExternalLinkIcon    { get { return EPiUtil.Configuration.MenuExternalLinkIcon; } }
		protected string        WordIcon            { get { return EPiUtil.Configuration.MenuWordIcon; } }
		protected string        ExcelIcon           { get { return EPiUtil.Configuration.MenuExcelIcon; } }
		protected string        FolderIcon          { get { return EPiUtil.Configuration.MenuFolderIcon; } }
		protected string        OtherIcon           { get { return EPiUtil.Configuration.MenuOtherIcon; } }
		protected string        PdfIcon             { get { return EPiUtil.Configuration.MenuPdfIcon; } }
		protected string        PowerpointIcon      { get { return EPiUtil.Configuration.MenuPowerpointIcon; } }

		#endregion
		
		#region Item templates

		/// <summary>
		/// Loads every *.xml file in EPiUtil.SvgImagePath as a template. It keeps those whose Id is
		/// not already selected and sorts them by name. A file that throws while loading or
		/// checking is skipped.
		/// </summary>
		private ProcessMapItemTemplateList NotSelectedTemplates
		{
			get
			{
				if(_notSelectedTemplates == null)
				{
					_notSelectedTemplates = new ProcessMapItemTemplateList();

					DirectoryInfo dir = new DirectoryInfo(EPiUtil.SvgImagePath);
					FileInfo[] files = dir.GetFiles("*.xml");

					foreach(FileInfo file in files)
					{
						try
						{
							ProcessMapItemTemplate template = ProcessMapItemTemplate.Load(file.FullName);
							// Reading SelectedTemplates here builds that list first if it has not
							// been built yet.
							if(!SelectedTemplates.ContainsID(template.Id))
							{
								_notSelectedTemplates.Add(template);
							}
						}
						catch {}
					}

					_notSelectedTemplates.SortByName();
				}
				return _notSelectedTemplates;
			}
		}

		private ProcessMapItemTemplateList SelectedTemplates
		{
			get
			{
				if(_selectedTemplates == null)
				{
					_selectedTemplates = new ProcessMapItemTemplateList();

					// Resolves the configured ids in their stored order. Ids with no matching
					// template are dropped.
					int[] ids = EPiUtil.Configuration.SelectedTemplates;
					foreach(int id in ids)
					{
						ProcessMapItemTemplate template = EPiUtil.Templates.GetItemById(id);
						if(template != null)
						{
							_selectedTemplates.Add(template);
						}
					}
				}
				return _selectedTemplates;
			}
		}
		#endregion
				
		#region process item connector	
		// process item connector (lines)
		private ArrayList NotSelectedLines
		{
			get
			{
				if(_notSelectedLines == null)
				{
					_notSelectedLines = new ArrayList();

					// Every known connector that is not among the selected lines.
					foreach(ProcessItemConnector connector in ProcessItemConnector.ProcessItemConnectorArr)
					{
						try
						{
							// When nothing is selected, the name lookup is skipped and every
							// connector is added.
							if(SelectedLines.Count == 0){
								_notSelectedLines.Add(connector);
							}
							else if(!FoundLine(SelectedLines, connector.Name)) 
							{
								_notSelectedLines.Add(connector);
							}

						}
						catch {}
					}
				}
				return _notSelectedLines;
			}
		}

		private ArrayList SelectedLines
		{
			get
			{
				if(_selectedLines == null)
				{
					_selectedLines = new ArrayList();

					// Configured names that GetProcessItemConnector cannot resolve are dropped.
					string[] names = EPiUtil.Configuration.SelectedLines;
					foreach(string name in names)
					{
						ProcessItemConnector connector = ProcessItemConnector.GetProcessItemConnector(name);
						if(connector != null)
						{
							_selectedLines.Add(connector);
						}
					}
				}
				return _selectedLines;
			}
		}
		#endregion

		/// <summary>
		/// Computed once per request. Each field whose parsed value is below zero adds a line, with
		/// -1 as the parse fallback. For example, EditorWidth="-5" adds "EditorWidth must contain a
		/// positive integer&lt;br&gt;". Zero passes.
		/// </summary>
		private string ErrorMessage
		{
			get
			{
				if(errorMessageChecked == false)
				{
					errorMessageChecked = true;
					_errorMessage = "";

					if(StringUtil.ToInt32(Request["EditorWidth"], -1) < 0){
						_errorMessage += "EditorWidth must contain a positive integer<br>";
					}
					if(StringUtil.ToInt32(Request["EditorHeight"], -1) < 0){
						_errorMessage += "EditorHeight must contain a positive integer<br>";
					}
					if(StringUtil.ToInt32(Request["GridSize"], -1) < 0){
						_errorMessage += "GridSize must contain a positive integer<br>";
					}
					// An empty result becomes null, so callers can simply test for null.
					if(_errorMessage.Length == 0) _errorMessage = null;
				}
				return _errorMessage;
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Empty override, so the base class's template validation does not run for this admin
		/// page.
		/// </summary>
		public override void ValidatePageTemplate()
		{
		}
		
		private void InitializeComponent()
		{    
			Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Event handler

		/// <summary>
		/// On a valid postback, SaveSettings redirects and ends the response, so the Load calls
		/// below it only run on GET or after a failed validation. In the failed case they show the
		/// stored configuration, not the posted values.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			lblErrorMessage.Visible = false;

			if(IsPostBack)
			{
				SaveSettings();
			}

			LoadTabs();
			LoadTemplates();
			LoadColors();


			// On postback the hidden field keeps its posted value. Only the first load seeds it
			// from configuration.
			if (!IsPostBack) 
			{

				hf_lineColor.Value =  LineColor;
				div_lineColor.Style.Add("Background-Color", LineColor);
			}
		}

		private void SaveSettings()
		{
			// When validation fails, nothing is saved, and the messages are shown instead.
			if(this.ErrorMessage != null)
			{
				lblErrorMessage.Visible = true;
				lblErrorMessage.Controls.Add(new LiteralControl(this.ErrorMessage));
				return;
			}

			// select box
			string[] values = this.Request.Form.GetValues(selSelectedTemplates.ClientID);
			// A multi-select posts every option it holds. No options means null, which becomes an
			// empty array. Values that fail to parse become 0.
			int[] ids;
			if(values != null)
			{
				ids = new int[values.Length];
				for(int i = 0;i < values.Length;i++)
				{
					ids[i] = StringUtil.ToInt32(values[i], 0);
				}
			}
			else
			{
				ids = new int[0];
			}

			// Template values are the Id strings written by LoadTemplates.
			EPiUtil.Configuration.SelectedTemplates = ids;

			// select box SelectedLines
			string[] lines = this.Request.Form.GetValues(selSelectedLines.ClientID);
			if(lines != null)
			{
				EPiUtil.Configuration.SelectedLines = lines;
			}
			else
			{
				EPiUtil.Configuration.SelectedLines = new string[0];
			}

			EPiUtil.Configuration.EditorSize				= new System.Drawing.Size(StringUtil.ToInt32(Request["EditorWidth"], 0), StringUtil.ToInt32(Request["EditorHeight"], 0));
			// Starts from the current mode, so a missing or unrecognised GridMode keeps it. The
			// match ignores case; for example, "DOTS" gives Dots.
			Configuration.GridMode grid = EPiUtil.Configuration.GridMode;

			string gridMode = Request["GridMode"];
			if(gridMode != null)
			{
				switch(gridMode.ToLower())
				{
					case "none":	grid = Configuration.GridMode.None; break;
					case "dots":	grid = Configuration.GridMode.Dots; break;
					case "hidden":	grid = Configuration.GridMode.Hidden; break;
					default: break;
				}
			}

            EPiUtil.Configuration.GridMode = grid;
			EPiUtil.Configuration.LineColor					= hf_lineColor.Value;
			// Stored as posted, so it is null when the field is absent.
			EPiUtil.Configuration.DefaultLineType			= Request["DefaultLineType"];
			// An unparsable GridSize keeps the current value, as ArrowSize does below.
			EPiUtil.Configuration.GridSize					= StringUtil.ToInt32(Request["GridSize"], EPiUtil.Configuration.GridSize);
			EPiUtil.Configuration.ProcessMapImageFormatExtension = Request["ProcessMapImageFormatExtension"] == null ? EPiUtil.Configuration.ProcessMapImageFormatExtension : Request["ProcessMapImageFormatExtension"];

			// Checkboxes count as on only when present, because unchecked boxes are not posted.
			EPiUtil.Configuration.ToolbarButtonChangeBackgroundColorEnabled	= Request["ToolbarButtonChangeBackgroundColorEnabled"] != null;
			EPiUtil.Configuration.ToolbarButtonChangeTextColorEnabled		= Request["ToolbarButtonChangeTextColorEnabled"] != null;
			EPiUtil.Configuration.ToolbarButtonRotateEnabled				= Request["ToolbarButtonRotateEnabled"] != null;

			EPiUtil.Configuration.ArrowSize									= StringUtil.ToFloat(Request["ArrowSize"], EPiUtil.Configuration.ArrowSize);

			// These lists are stored as posted; when nothing is selected they are empty.
			string[] textColors			= this.Request.Form.GetValues(selTextColors.ClientID);
			string[] backgroundColors	= this.Request.Form.GetValues(selBackgroundColors.ClientID);
			if(textColors == null) textColors = new string[0];
			if(backgroundColors == null) backgroundColors = new string[0];

			EPiUtil.Configuration.EditorTextColors			= textColors;
			EPiUtil.Configuration.EditorBackgroundColors	= backgroundColors;


			// Save Menu Settings
			EPiUtil.Configuration.MenuOpacity           = StringUtil.ToInt32(Request["ProcessMapMenuOpacity"]);
			EPiUtil.Configuration.MenuAlwaysShow        = Request["MenuAlwaysShow"] == null ? false : true;
			EPiUtil.Configuration.MenuVisualizeLinks    = Request["MenuVisualizeLinks"] == null ? false : true;

			// Icon paths are stored as posted and are null for any field that is absent.
			EPiUtil.Configuration.MenuEPiPageIcon       = Request["MenuIconEPiPage"];
			EPiUtil.Configuration.MenuProcessMapIcon    = Request["MenuIconProcessMap"];
			EPiUtil.Configuration.MenuExternalLinkIcon  = Request["MenuIconExternalLink"];
			EPiUtil.Configuration.MenuWordIcon          = Request["MenuIconWord"];
			EPiUtil.Configuration.MenuExcelIcon         = Request["MenuIconExcel"];
			EPiUtil.Configuration.MenuFolderIcon        = Request["MenuIconFolder"];
			EPiUtil.Configuration.MenuOtherIcon         = Request["MenuIconOther"];
			EPiUtil.Configuration.MenuPdfIcon           = Request["MenuIconPdf"];
			EPiUtil.Configuration.MenuPowerpointIcon    = Request["MenuIconPowerpoint"];
			//Save alignment, font and color
			EPiUtil.Configuration.ChangeAlignment = Request["ChangeAlignments"] == null ? false : true;
			EPiUtil.Configuration.ChangeColor = Request["ChangeColors"] == null ? false : true;
			EPiUtil.Configuration.ChangeFont = Request["ChangeFonts"] == null ? false : true;
			
            // Saved before the redirect. The redirect ends the request, and the follow-up GET
            // shows the saved values.
            EPiUtil.Configuration.SaveToXmlFile();

            Response.Redirect("ProcessMapExtension.aspx", true);
		}


		/// <summary>
		/// Reload colors
		/// </summary>
		private void LoadColors()
		{
			// Each option is shaded with its own colour; for example, "#ff0000" gets style
			// background-color:#ff0000. The text colour list is built the same way.
			selBackgroundColors.Items.Clear();
			foreach (string color in  EPiUtil.Configuration.EditorBackgroundColors) 
			{
				ListItem li = new ListItem(color, color);
				li.Attributes.Add("style", "background-color:" + color);
				selBackgroundColors.Items.Add(li);
			}

			selTextColors.Items.Clear();
			foreach (string color in  EPiUtil.Configuration.EditorTextColors) 
			{
				ListItem li = new ListItem(color, color);
				li.Attributes.Add("style", "background-color:" + color);
				selTextColors.Items.Add(li);
			}
		}

		/// <summary>
		/// Option values are template Id strings and connector names. These are exactly what
		/// SaveSettings reads back from the selected list boxes.
		/// </summary>
		private void LoadTemplates()
		{
			selAvailableTemplates.Items.Clear();

			foreach(ProcessMapItemTemplate notSelectedTemplate in this.NotSelectedTemplates)
			{
				selAvailableTemplates.Items.Add(new ListItem(notSelectedTemplate.Name, (notSelectedTemplate.Id + "")));
			}

			selSelectedTemplates.Items.Clear();

			foreach(ProcessMapItemTemplate selectedTemplate in this.SelectedTemplates)
			{
				selSelectedTemplates.Items.Add(new ListItem(selectedTemplate.Name, (selectedTemplate.Id + "")));
			}


			/****************************
			 * 
			 * Lines
			 * 
			 * ************************/
			selNotSelectedLines.Items.Clear();
			foreach (ProcessItemConnector connector in this.NotSelectedLines)
			{
				selNotSelectedLines.Items.Add(new ListItem(connector.Name, connector.Name + ""));
			}

			selSelectedLines.Items.Clear();
			foreach (ProcessItemConnector connector in this.SelectedLines)
			{
				selSelectedLines.Items.Add(new ListItem(connector.Name, connector.Name + ""));
			}
		}


		/// <summary>
		/// Rebuilds the tab strip markup. Only the currentTab entry gets the epitabactive classes,
		/// and each entry passes its own index to toggleTabs.
		/// </summary>
		private void LoadTabs()
		{
			this.cellTabs.Controls.Clear();
			for(int i = 0;i < Tabs.Length;i++)
			{
				string tab = "";
				if(i == currentTab)
				{
					tab = "<nobr style=\"cursor:hand;\" onclick=\"toggleTabs(this, " + i + ")\"><span class=\"epitabactiveleft\"></span><span class=\"epitabactive\">" + Tabs[i].TranslatedName + "</span><span class=\"epitabactiveright\"></span></nobr>";
				}
				else
				{
					tab = "<nobr style=\"cursor:hand;\" onclick=\"toggleTabs(this, " + i + ")\"><span class=\"epitabinactiveleft\"></span><span class=\"epitabinactive\">" + Tabs[i].TranslatedName + "</span><span class=\"epitabinactiveright\"></span></nobr>";
				}

				this.cellTabs.Controls.Add(new LiteralControl(tab));
			}
		}
		#endregion
		/// <summary>
		/// Compares names with a case-sensitive ordinal match. It scans every entry without
		/// stopping at the first hit.
		/// </summary>
		private bool FoundLine(ArrayList list, string name ) 
		{
			bool result = false;
			for(int i = 0; i < list.Count; i++)
			{
				ProcessItemConnector connector = (ProcessItemConnector)SelectedLines[i];
				if(connector.Name.Equals(name))
				{
					result = true;
				}
			}
			return result;
		}

	}

	/// <summary>
	/// Name is the row's tabName attribute, and ID is its index as a string.
	/// </summary>
	public class Tab
	{
		#region Members

		public string	Name;
		public string	ID;
		
		#endregion

		#region Constructor

		public Tab(string name, string id)
		{
			this.Name	= name;
			this.ID		= id;
		}
		#endregion

		#region Properties

		private string _translatedName;
		/// <summary>
		/// Translated on first access and cached. For example, a tab named "General" reads the key
		/// "/ProcessMapExtension/Admin/GeneralTab/Name".
		/// </summary>
		public string TranslatedName
		{
			get
			{
				if(_translatedName == null)
				{
					_translatedName = this.Translate("Name");
				}
				return _translatedName;
			}
		}
		#endregion

		#region Methods
		
		/// <summary>
		/// When defaultValue is null, the key path itself is used as the fallback, so a missing
		/// translation shows the key.
		/// </summary>
		public string Translate(string name, string defaultValue)
		{
			string location		= ProcessMapExtension.AdminTranslationPath + Name + "Tab/" + name;

			if(defaultValue == null)
			{
				defaultValue	= location;
			}

			return EPiUtil.Translate(location, defaultValue);
		}

		public string Translate(string name)
		{
			return this.Translate(name, null);
		}
		#endregion
	}
}
