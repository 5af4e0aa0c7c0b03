/*
 * Lets the user edit the selected diagram boxes or arrow through five panels. The caller sets
 * SelectedBox, SelectedBoxes or SelectedArrow, then calls ShowProperties, which reloads translated
 * labels, enables controls from configuration, rebuilds a hidden FlowChart for arrowhead previews,
 * and moves one panel into the scrolling host before filling it from the selection. Control
 * handlers then write each change straight to the Box, Arrow or the ProcessItem in a box's Tag,
 * with no apply step. Because the loaders and handlers share the selection fields, minimum sizes
 * and connector arrays, the selection must be set before ShowProperties runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using MindFusion.Diagramming;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.V2;
using Se.AlteTec.Drawing;

namespace ProcessMapEditor.Controls
{
	/// <summary>
	/// Summary description for ProcessMapProperties.
	/// </summary>
    public class ProcessMapProperties : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Compared by equality only, in ShowProperties and UpdateProperties. None hides every
        /// panel; the two symbol values pick a panel by the item type in the box's Tag, and the two
        /// arrow values load the same arrow data into different panels.
        /// </summary>
        public enum PropertyType
        {
            None = 0,
            ArrowTextProperty = 1,
            ArrowAppearanceProperty = 2,
            SymbolTextProperty = 3,
            SymbolAppearanceProperty = 4
        }
        
        /// <summary>
        /// Host panel with AutoScroll; ShowPanel reparents the chosen property panel into it docked
        /// at the top, and the constructor docks it to fill this control so its designer size of
        /// zero does not matter.
        /// </summary>
        private System.Windows.Forms.Panel pnlProperties;
        private System.Windows.Forms.Panel pnlPropertiesSymbolTexts;
        public System.Windows.Forms.TextBox txtSymbolTextsTitle;
        private System.Windows.Forms.TextBox txtSymbolTextsComment;
        private System.Windows.Forms.TextBox txtSymbolTextsTitleFont;
        private System.Windows.Forms.TextBox txtSymbolTextsCommentFont;
        private System.Windows.Forms.Button btnSymbolTextsCommentFont;
        private System.Windows.Forms.Button btnSymbolTextsTitleFont;
        private System.Windows.Forms.Label lblSymbolTextsTitle;
        private System.Windows.Forms.Label lblSymbolTextsComment;
        private System.Windows.Forms.ComboBox cboArrowAppearancesType;
        private System.Windows.Forms.ComboBox cboArrowAppearancesStartShape;
        private System.Windows.Forms.ComboBox cboArrowAppearancesEndShape;
        private System.Windows.Forms.TextBox txtArrowText;
        private System.Windows.Forms.Button btnArrowTextFont;
        private System.Windows.Forms.TextBox txtArrowTextFont;
        private System.Windows.Forms.ComboBox cboArrowTextStyle;
        private System.Windows.Forms.Label lblSymbol;
        private System.Windows.Forms.Label lblSymbolFont2;
        private System.Windows.Forms.Label lblSymbolFont1;
        private System.Windows.Forms.Label lblArrowAppearancesColor;
        private System.Windows.Forms.Label lblArrowAppearancesSize;
        private System.Windows.Forms.Label lblArrowAppearancesEndShape;
        private System.Windows.Forms.Label lblArrowAppearancesType;
        private System.Windows.Forms.Label lblArrowAppearancesStartShape;
        private System.Windows.Forms.Label lblArrowTextsStyle;
        private System.Windows.Forms.Label lblArrowTextsFont;
        private System.Windows.Forms.Label lblArrowTextsText;
        private System.Windows.Forms.Label lblSymbolAlignment1; //headline
        private System.Windows.Forms.Label lblSymbolAlignment2; //comment
        private System.Windows.Forms.ComboBox cboSymbolAlignment1; //headline
        private System.Windows.Forms.ComboBox cboSymbolAlignment2; //comment
        private System.Windows.Forms.ComboBox cboArrowAppearancesSize;
        /// <summary>
        /// Single selected box. Whenever it is non-null, ShowProperties, ResizeSymbol, the angle
        /// handler and the frame and fill colour handlers act on it and ignore _boxes. Most symbol
        /// and text handlers cast its Tag to ProcessItem with no null check, so it has to be set
        /// while those panels can raise events.
        /// </summary>
        private MindFusion.Diagramming.WinForms.Box _box = null;
        /// <summary>
        /// Multi-selection, consulted only where _box is null: ResizeSymbol, the angle handler and
        /// the frame and fill colour handlers then write the same value to every entry.
        /// </summary>
        private MindFusion.Diagramming.WinForms.Box[] _boxes = null;
        /// <summary>
        /// Arrow edited by both arrow panels; their handlers and LoadArrowPanel dereference it
        /// without a null check, so it must be set before an arrow PropertyType is shown.
        /// </summary>
        private MindFusion.Diagramming.WinForms.Arrow _selectedArrow = null;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Static, so one TranslateUtil serves every instance of this control; assigning Translate
        /// on one instance changes what LoadLanguageStrings uses for all of them.
        /// </summary>
        private static ProcessMapEditor.Util.TranslateUtil _translate = null;
        /// <summary>
        /// Custom numeric format with at most one decimal and no forced digits: 12.34 becomes
        /// "12.3", 12 becomes "12", and 0 becomes an empty string, which is why the validating
        /// handlers write a literal "0" for zero.
        /// </summary>
        private const string FORMAT_STRING = "#.#";
        /// <summary>
        /// Off-screen chart that each ShowProperties call replaces; cboArrowAppearances_DrawItem
        /// clears it and draws one sample arrow per combo item, so it must exist before the shape
        /// combos are painted.
        /// </summary>
        private FlowChart _ctrlHiddenFlowChart;
        /// <summary>
        /// Full connector list. The two numbers kept in an arrow's Tag are indexes into this array,
        /// not into the combo lists.
        /// </summary>
        private ProcessItemConnector[] _connectors;
        /// <summary>
        /// Connectors offered in the shape combos; LoadConnectors adds their names in array order,
        /// so combo position i refers to element i here.
        /// </summary>
        private ProcessItemConnector[] _selectableConnectors;
        /// <summary>
        /// Lower size limit that ResizeSymbol clamps the height to; both LoadSymbolPanel overloads
        /// set it from the item template. It stays 0, so nothing is clamped, until a symbol has
        /// been loaded.
        /// </summary>
        private float _boxMinHeight = 0f;
        private System.Windows.Forms.Label lblArrowTextsColor;
        private System.Windows.Forms.Label lblSymbolColor1;
        private System.Windows.Forms.Label lblSymbolColor2;
        private System.Windows.Forms.Panel pnlPropertiesSymbolTitle;
        private System.Windows.Forms.Panel pnlPropertiesSymbolComment;
        private ColorPickerButton colorPickerSymbolTextsTitleColor;
        private ColorPickerButton colorPickerSymbolTextsCommentColor;
        private ColorPickerButton colorPickerArrowAppearancesLineColor;
        private ColorPickerButton colorPickerArrowTextsColor;
        /// <summary>
        /// Width counterpart of _boxMinHeight, set and read the same way.
        /// </summary>
        private float _boxMinWidth = 0f;
        private System.Windows.Forms.Label lblSymbolApperancesWidth;
        private System.Windows.Forms.TextBox txtSymbolAppearancesWidth;
        private System.Windows.Forms.Label lblSymbolApperancesBackcolor;
        private ColorPickerButton colorPickerSymbolAppearancesBackcolor;
        private ColorPickerButton colorPickerSymbolApperanceFrameColor;
        private System.Windows.Forms.Label lblSymbolApperancesAngle;
        private System.Windows.Forms.TextBox txtSymbolAppearancesAngle;
        private System.Windows.Forms.Label lblSymbolApperancesThickness;
        private System.Windows.Forms.Label lblSymbolApperancesHeight;
        private System.Windows.Forms.TextBox txtSymbolAppearancesHeight;
        private System.Windows.Forms.ComboBox cboSymbolApperancesThickness;
        private System.Windows.Forms.Label lblSymbolApperancesFramecolor;
        private Panel pnlPropertiesText;

        private ColorPickerButton colorPickerTextColor;
        private Label lblTextAppearancesColor;
        private ComboBox cboTextAlignment;
        private Label lblTextAppearancesAlign;
        private Label lblTextAppearancesFont;
        private TextBox txtTextAngle;
        private Label lblTextAppearancesAngle;
        private Button btnTextTextFont;
        private TextBox textTextBoxFont;
        private RichTextBox textTextBox;
        private bool _istextTextBoxEventsDisabled = false;

        private Panel pnlPropertiesSymbolAppearance;
        private Panel pnlPropertiesArrowText;
        private Panel pnlPropertiesArrowAppearance;

        /// <summary>
        /// Gets or sets a selected box
        /// </summary>
        [CLSCompliant(false)]
        public MindFusion.Diagramming.WinForms.Box SelectedBox
        {
            get
            {
                return _box;
            }
            set
            {
                _box = value;
            }
        }

        /// <summary>
        /// Gets or sets selected boxes
        /// </summary>
        [CLSCompliant(false)]
        public MindFusion.Diagramming.WinForms.Box[] SelectedBoxes
        {
            get
            {
                return _boxes;
            }
            set
            {
                _boxes = value;
            }
        }

        /// <summary>
        /// Gets or sets a selected arrow
        /// </summary>
        [CLSCompliant(false)]
        public MindFusion.Diagramming.WinForms.Arrow SelectedArrow
        {
            get
            {
                return _selectedArrow;
            }
            set
            {
                _selectedArrow = value;
            }
        }

        /// <summary>
        /// Gets/sets TranslateUtil
        /// </summary>
        public ProcessMapEditor.Util.TranslateUtil Translate
        {
            // Creates a TranslateUtil with two null arguments on first read when none was
            // assigned, so labels can still be loaded without setup; the instance is then kept in
            // the static field.
            get
            {
                if (_translate == null)
                {
                    _translate = new ProcessMapEditor.Util.TranslateUtil(null, null);
                }
                return _translate;
            }
            set
            {
                _translate = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
		public ProcessMapProperties() : this(null)
        {
        }

        /// <summary>
        /// Adding the control to a given container ties its disposal to that container.
        /// InitializeComponent places pnlProperties with size zero, so it is fill-docked afterwards
        /// to cover the whole control.
        /// </summary>
        public ProcessMapProperties(System.ComponentModel.IContainer container)
		{
            if (container != null)
            {
                container.Add(this);
            }

            InitializeComponent();

            pnlProperties.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// components is the container passed to every ColorPickerButton in InitializeComponent, so
        /// disposing it disposes the pickers as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.lblSymbolTextsComment = new System.Windows.Forms.Label();
            this.lblSymbolTextsTitle = new System.Windows.Forms.Label();
            this.pnlProperties = new System.Windows.Forms.Panel();
            this.pnlPropertiesSymbolTexts = new System.Windows.Forms.Panel();
            this.pnlPropertiesSymbolComment = new System.Windows.Forms.Panel();
            this.txtSymbolTextsComment = new System.Windows.Forms.TextBox();
            this.lblSymbolColor2 = new System.Windows.Forms.Label();
            this.cboSymbolAlignment2 = new System.Windows.Forms.ComboBox();
            this.lblSymbolAlignment2 = new System.Windows.Forms.Label();
            this.txtSymbolTextsCommentFont = new System.Windows.Forms.TextBox();
            this.lblSymbolFont2 = new System.Windows.Forms.Label();
            this.btnSymbolTextsCommentFont = new System.Windows.Forms.Button();
            this.colorPickerSymbolTextsCommentColor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.pnlPropertiesSymbolTitle = new System.Windows.Forms.Panel();
            this.txtSymbolTextsTitleFont = new System.Windows.Forms.TextBox();
            this.cboSymbolAlignment1 = new System.Windows.Forms.ComboBox();
            this.txtSymbolTextsTitle = new System.Windows.Forms.TextBox();
            this.lblSymbolAlignment1 = new System.Windows.Forms.Label();
            this.lblSymbolFont1 = new System.Windows.Forms.Label();
            this.lblSymbolColor1 = new System.Windows.Forms.Label();
            this.btnSymbolTextsTitleFont = new System.Windows.Forms.Button();
            this.colorPickerSymbolTextsTitleColor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.lblSymbol = new System.Windows.Forms.Label();
            this.cboArrowAppearancesSize = new System.Windows.Forms.ComboBox();
            this.cboArrowAppearancesEndShape = new System.Windows.Forms.ComboBox();
            this.cboArrowAppearancesStartShape = new System.Windows.Forms.ComboBox();
            this.lblArrowAppearancesColor = new System.Windows.Forms.Label();
            this.lblArrowAppearancesSize = new System.Windows.Forms.Label();
            this.lblArrowAppearancesEndShape = new System.Windows.Forms.Label();
            this.lblArrowAppearancesType = new System.Windows.Forms.Label();
            this.lblArrowAppearancesStartShape = new System.Windows.Forms.Label();
            this.cboArrowAppearancesType = new System.Windows.Forms.ComboBox();
            this.lblArrowTextsColor = new System.Windows.Forms.Label();
            this.lblArrowTextsStyle = new System.Windows.Forms.Label();
            this.lblArrowTextsFont = new System.Windows.Forms.Label();
            this.lblArrowTextsText = new System.Windows.Forms.Label();
            this.cboArrowTextStyle = new System.Windows.Forms.ComboBox();
            this.btnArrowTextFont = new System.Windows.Forms.Button();
            this.txtArrowText = new System.Windows.Forms.TextBox();
            this.txtArrowTextFont = new System.Windows.Forms.TextBox();
            this.lblSymbolApperancesWidth = new System.Windows.Forms.Label();
            this.lblSymbolApperancesHeight = new System.Windows.Forms.Label();
            this.txtSymbolAppearancesWidth = new System.Windows.Forms.TextBox();
            this.lblSymbolApperancesBackcolor = new System.Windows.Forms.Label();
            this.lblSymbolApperancesAngle = new System.Windows.Forms.Label();
            this.txtSymbolAppearancesAngle = new System.Windows.Forms.TextBox();
            this.lblSymbolApperancesThickness = new System.Windows.Forms.Label();
            this.txtSymbolAppearancesHeight = new System.Windows.Forms.TextBox();
            this.cboSymbolApperancesThickness = new System.Windows.Forms.ComboBox();
            this.lblSymbolApperancesFramecolor = new System.Windows.Forms.Label();
            this.pnlPropertiesText = new System.Windows.Forms.Panel();
            this.colorPickerTextColor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.lblTextAppearancesColor = new System.Windows.Forms.Label();
            this.cboTextAlignment = new System.Windows.Forms.ComboBox();
            this.lblTextAppearancesAlign = new System.Windows.Forms.Label();
            this.lblTextAppearancesFont = new System.Windows.Forms.Label();
            this.txtTextAngle = new System.Windows.Forms.TextBox();
            this.lblTextAppearancesAngle = new System.Windows.Forms.Label();
            this.btnTextTextFont = new System.Windows.Forms.Button();
            this.textTextBoxFont = new System.Windows.Forms.TextBox();
            this.textTextBox = new System.Windows.Forms.RichTextBox();
            this.pnlPropertiesSymbolAppearance = new System.Windows.Forms.Panel();
            this.colorPickerSymbolApperanceFrameColor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.colorPickerSymbolAppearancesBackcolor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.pnlPropertiesArrowText = new System.Windows.Forms.Panel();
            this.colorPickerArrowTextsColor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.pnlPropertiesArrowAppearance = new System.Windows.Forms.Panel();
            this.colorPickerArrowAppearancesLineColor = new ProcessMapEditor.Controls.ColorPickerButton(this.components);
            this.pnlPropertiesSymbolTexts.SuspendLayout();
            this.pnlPropertiesSymbolComment.SuspendLayout();
            this.pnlPropertiesSymbolTitle.SuspendLayout();
            this.pnlPropertiesText.SuspendLayout();
            this.pnlPropertiesSymbolAppearance.SuspendLayout();
            this.pnlPropertiesArrowText.SuspendLayout();
            this.pnlPropertiesArrowAppearance.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblSymbolTextsComment
            // 
            this.lblSymbolTextsComment.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblSymbolTextsComment.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolTextsComment.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolTextsComment.Location = new System.Drawing.Point(24, 4);
            this.lblSymbolTextsComment.Name = "lblSymbolTextsComment";
            this.lblSymbolTextsComment.Size = new System.Drawing.Size(163, 15);
            this.lblSymbolTextsComment.TabIndex = 6;
            this.lblSymbolTextsComment.Text = "lblSymbolTextsComment";
            // 
            // lblSymbolTextsTitle
            // 
            this.lblSymbolTextsTitle.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblSymbolTextsTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolTextsTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolTextsTitle.Location = new System.Drawing.Point(24, 4);
            this.lblSymbolTextsTitle.Name = "lblSymbolTextsTitle";
            this.lblSymbolTextsTitle.Size = new System.Drawing.Size(163, 16);
            this.lblSymbolTextsTitle.TabIndex = 5;
            this.lblSymbolTextsTitle.Text = "lblSymbolTextsTitle";
            // 
            // pnlProperties
            // 
            this.pnlProperties.AutoScroll = true;
            this.pnlProperties.BackColor = System.Drawing.SystemColors.Control;
            this.pnlProperties.Location = new System.Drawing.Point(16, 16);
            this.pnlProperties.Name = "pnlProperties";
            this.pnlProperties.Size = new System.Drawing.Size(0, 0);
            this.pnlProperties.TabIndex = 0;
            // 
            // pnlPropertiesSymbolTexts
            // 
            this.pnlPropertiesSymbolTexts.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.pnlPropertiesSymbolTexts.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPropertiesSymbolTexts.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPropertiesSymbolTexts.Controls.Add(this.pnlPropertiesSymbolComment);
            this.pnlPropertiesSymbolTexts.Controls.Add(this.pnlPropertiesSymbolTitle);
            this.pnlPropertiesSymbolTexts.Location = new System.Drawing.Point(477, 16);
            this.pnlPropertiesSymbolTexts.Name = "pnlPropertiesSymbolTexts";
            this.pnlPropertiesSymbolTexts.Size = new System.Drawing.Size(215, 328);
            this.pnlPropertiesSymbolTexts.TabIndex = 23;
            // 
            // pnlPropertiesSymbolComment
            // 
            this.pnlPropertiesSymbolComment.BackColor = System.Drawing.Color.Transparent;
            this.pnlPropertiesSymbolComment.Controls.Add(this.txtSymbolTextsComment);
            this.pnlPropertiesSymbolComment.Controls.Add(this.lblSymbolColor2);
            this.pnlPropertiesSymbolComment.Controls.Add(this.cboSymbolAlignment2);
            this.pnlPropertiesSymbolComment.Controls.Add(this.lblSymbolAlignment2);
            this.pnlPropertiesSymbolComment.Controls.Add(this.txtSymbolTextsCommentFont);
            this.pnlPropertiesSymbolComment.Controls.Add(this.lblSymbolFont2);
            this.pnlPropertiesSymbolComment.Controls.Add(this.btnSymbolTextsCommentFont);
            this.pnlPropertiesSymbolComment.Controls.Add(this.colorPickerSymbolTextsCommentColor);
            this.pnlPropertiesSymbolComment.Controls.Add(this.lblSymbolTextsComment);
            this.pnlPropertiesSymbolComment.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPropertiesSymbolComment.Location = new System.Drawing.Point(0, 161);
            this.pnlPropertiesSymbolComment.Name = "pnlPropertiesSymbolComment";
            this.pnlPropertiesSymbolComment.Size = new System.Drawing.Size(211, 163);
            this.pnlPropertiesSymbolComment.TabIndex = 47;
            // 
            // txtSymbolTextsComment
            // 
            this.txtSymbolTextsComment.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtSymbolTextsComment.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolTextsComment.Location = new System.Drawing.Point(24, 20);
            this.txtSymbolTextsComment.Multiline = true;
            this.txtSymbolTextsComment.Name = "txtSymbolTextsComment";
            this.txtSymbolTextsComment.Size = new System.Drawing.Size(159, 40);
            this.txtSymbolTextsComment.TabIndex = 15;
            this.txtSymbolTextsComment.Text = "";
            this.txtSymbolTextsComment.TextChanged += new System.EventHandler(this.txtSymbolTextsComment_TextChanged);
            // 
            // lblSymbolColor2
            // 
            this.lblSymbolColor2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSymbolColor2.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolColor2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolColor2.Location = new System.Drawing.Point(24, 116);
            this.lblSymbolColor2.Name = "lblSymbolColor2";
            this.lblSymbolColor2.Size = new System.Drawing.Size(56, 16);
            this.lblSymbolColor2.TabIndex = 43;
            this.lblSymbolColor2.Text = "Color:";
            // 
            // cboSymbolAlignment2
            // 
            this.cboSymbolAlignment2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cboSymbolAlignment2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSymbolAlignment2.Location = new System.Drawing.Point(80, 132);
            this.cboSymbolAlignment2.Name = "cboSymbolAlignment2";
            this.cboSymbolAlignment2.Size = new System.Drawing.Size(95, 19);
            this.cboSymbolAlignment2.TabIndex = 18;
            this.cboSymbolAlignment2.SelectedIndexChanged += new System.EventHandler(this.cboSymbolAlignment2_SelectedIndexChanged);
            // 
            // lblSymbolAlignment2
            // 
            this.lblSymbolAlignment2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSymbolAlignment2.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolAlignment2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolAlignment2.Location = new System.Drawing.Point(80, 116);
            this.lblSymbolAlignment2.Name = "lblSymbolAlignment2";
            this.lblSymbolAlignment2.Size = new System.Drawing.Size(56, 16);
            this.lblSymbolAlignment2.TabIndex = 38;
            this.lblSymbolAlignment2.Text = "Align";
            // 
            // txtSymbolTextsCommentFont
            // 
            this.txtSymbolTextsCommentFont.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.txtSymbolTextsCommentFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolTextsCommentFont.Location = new System.Drawing.Point(24, 84);
            this.txtSymbolTextsCommentFont.Name = "txtSymbolTextsCommentFont";
            this.txtSymbolTextsCommentFont.Size = new System.Drawing.Size(128, 21);
            this.txtSymbolTextsCommentFont.TabIndex = 10;
            this.txtSymbolTextsCommentFont.Text = "";
            this.txtSymbolTextsCommentFont.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSymbolTextsCommentFont_KeyPress);
            // 
            // lblSymbolFont2
            // 
            this.lblSymbolFont2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSymbolFont2.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolFont2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolFont2.Location = new System.Drawing.Point(24, 68);
            this.lblSymbolFont2.Name = "lblSymbolFont2";
            this.lblSymbolFont2.Size = new System.Drawing.Size(56, 19);
            this.lblSymbolFont2.TabIndex = 35;
            this.lblSymbolFont2.Text = "Font";
            // 
            // btnSymbolTextsCommentFont
            // 
            this.btnSymbolTextsCommentFont.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnSymbolTextsCommentFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSymbolTextsCommentFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSymbolTextsCommentFont.Location = new System.Drawing.Point(152, 84);
            this.btnSymbolTextsCommentFont.Name = "btnSymbolTextsCommentFont";
            this.btnSymbolTextsCommentFont.Size = new System.Drawing.Size(32, 21);
            this.btnSymbolTextsCommentFont.TabIndex = 16;
            this.btnSymbolTextsCommentFont.Text = "...";
            this.btnSymbolTextsCommentFont.Click += new System.EventHandler(this.btnSymbolTextsCommentFont_Click);
            // 
            // colorPickerSymbolTextsCommentColor
            // 
            this.colorPickerSymbolTextsCommentColor.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.colorPickerSymbolTextsCommentColor.AutomaticButtonText = "automatic";
            this.colorPickerSymbolTextsCommentColor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerSymbolTextsCommentColor.Location = new System.Drawing.Point(24, 132);
            this.colorPickerSymbolTextsCommentColor.Name = "colorPickerSymbolTextsCommentColor";
            this.colorPickerSymbolTextsCommentColor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerSymbolTextsCommentColor.Size = new System.Drawing.Size(56, 20);
            this.colorPickerSymbolTextsCommentColor.TabIndex = 17;
            this.colorPickerSymbolTextsCommentColor.SelectedColorChanged += new System.EventHandler(this.colorPickerSymbolTextsCommentColor_SelectedColorChanged);
            // 
            // pnlPropertiesSymbolTitle
            // 
            this.pnlPropertiesSymbolTitle.BackColor = System.Drawing.Color.Transparent;
            this.pnlPropertiesSymbolTitle.Controls.Add(this.txtSymbolTextsTitleFont);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.cboSymbolAlignment1);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.txtSymbolTextsTitle);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.lblSymbolTextsTitle);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.lblSymbolAlignment1);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.lblSymbolFont1);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.lblSymbolColor1);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.btnSymbolTextsTitleFont);
            this.pnlPropertiesSymbolTitle.Controls.Add(this.colorPickerSymbolTextsTitleColor);
            this.pnlPropertiesSymbolTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlPropertiesSymbolTitle.Location = new System.Drawing.Point(0, 0);
            this.pnlPropertiesSymbolTitle.Name = "pnlPropertiesSymbolTitle";
            this.pnlPropertiesSymbolTitle.Size = new System.Drawing.Size(211, 161);
            this.pnlPropertiesSymbolTitle.TabIndex = 46;
            // 
            // txtSymbolTextsTitleFont
            // 
            this.txtSymbolTextsTitleFont.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtSymbolTextsTitleFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolTextsTitleFont.Location = new System.Drawing.Point(24, 84);
            this.txtSymbolTextsTitleFont.Name = "txtSymbolTextsTitleFont";
            this.txtSymbolTextsTitleFont.Size = new System.Drawing.Size(128, 21);
            this.txtSymbolTextsTitleFont.TabIndex = 12;
            this.txtSymbolTextsTitleFont.Text = "";
            this.txtSymbolTextsTitleFont.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSymbolTextsTitleFont_KeyPress);
            // 
            // cboSymbolAlignment1
            // 
            this.cboSymbolAlignment1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cboSymbolAlignment1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSymbolAlignment1.Location = new System.Drawing.Point(80, 132);
            this.cboSymbolAlignment1.Name = "cboSymbolAlignment1";
            this.cboSymbolAlignment1.Size = new System.Drawing.Size(104, 19);
            this.cboSymbolAlignment1.TabIndex = 14;
            this.cboSymbolAlignment1.SelectedIndexChanged += new System.EventHandler(this.cboSymbolAlignment1_SelectedIndexChanged);
            // 
            // txtSymbolTextsTitle
            // 
            this.txtSymbolTextsTitle.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtSymbolTextsTitle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolTextsTitle.Location = new System.Drawing.Point(24, 20);
            this.txtSymbolTextsTitle.Multiline = true;
            this.txtSymbolTextsTitle.Name = "txtSymbolTextsTitle";
            this.txtSymbolTextsTitle.Size = new System.Drawing.Size(160, 40);
            this.txtSymbolTextsTitle.TabIndex = 11;
            this.txtSymbolTextsTitle.Text = "";
            this.txtSymbolTextsTitle.TextChanged += new System.EventHandler(this.txtSymbolTextsTitle_TextChanged);
            // 
            // lblSymbolAlignment1
            // 
            this.lblSymbolAlignment1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblSymbolAlignment1.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolAlignment1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolAlignment1.Location = new System.Drawing.Point(80, 116);
            this.lblSymbolAlignment1.Name = "lblSymbolAlignment1";
            this.lblSymbolAlignment1.Size = new System.Drawing.Size(56, 16);
            this.lblSymbolAlignment1.TabIndex = 36;
            this.lblSymbolAlignment1.Text = "Align";
            // 
            // lblSymbolFont1
            // 
            this.lblSymbolFont1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblSymbolFont1.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolFont1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolFont1.Location = new System.Drawing.Point(24, 68);
            this.lblSymbolFont1.Name = "lblSymbolFont1";
            this.lblSymbolFont1.Size = new System.Drawing.Size(56, 16);
            this.lblSymbolFont1.TabIndex = 33;
            this.lblSymbolFont1.Text = "Font";
            // 
            // lblSymbolColor1
            // 
            this.lblSymbolColor1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblSymbolColor1.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolColor1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolColor1.Location = new System.Drawing.Point(24, 116);
            this.lblSymbolColor1.Name = "lblSymbolColor1";
            this.lblSymbolColor1.Size = new System.Drawing.Size(56, 16);
            this.lblSymbolColor1.TabIndex = 40;
            this.lblSymbolColor1.Text = "Color";
            // 
            // btnSymbolTextsTitleFont
            // 
            this.btnSymbolTextsTitleFont.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSymbolTextsTitleFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSymbolTextsTitleFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSymbolTextsTitleFont.Location = new System.Drawing.Point(152, 84);
            this.btnSymbolTextsTitleFont.Name = "btnSymbolTextsTitleFont";
            this.btnSymbolTextsTitleFont.Size = new System.Drawing.Size(32, 21);
            this.btnSymbolTextsTitleFont.TabIndex = 12;
            this.btnSymbolTextsTitleFont.Text = "...";
            this.btnSymbolTextsTitleFont.Click += new System.EventHandler(this.btnSymbolTextsTitleFont_Click);
            // 
            // colorPickerSymbolTextsTitleColor
            // 
            this.colorPickerSymbolTextsTitleColor.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.colorPickerSymbolTextsTitleColor.AutomaticButtonText = "automatic";
            this.colorPickerSymbolTextsTitleColor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerSymbolTextsTitleColor.Location = new System.Drawing.Point(24, 132);
            this.colorPickerSymbolTextsTitleColor.Name = "colorPickerSymbolTextsTitleColor";
            this.colorPickerSymbolTextsTitleColor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerSymbolTextsTitleColor.Size = new System.Drawing.Size(56, 20);
            this.colorPickerSymbolTextsTitleColor.TabIndex = 13;
            this.colorPickerSymbolTextsTitleColor.SelectedColorChanged += new System.EventHandler(this.colorPickerSymbolTextsTitleColor_SelectedColorChanged);
            // 
            // lblSymbol
            // 
            this.lblSymbol.Location = new System.Drawing.Point(0, 0);
            this.lblSymbol.Name = "lblSymbol";
            this.lblSymbol.TabIndex = 0;
            // 
            // cboArrowAppearancesSize
            // 
            this.cboArrowAppearancesSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArrowAppearancesSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboArrowAppearancesSize.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cboArrowAppearancesSize.Location = new System.Drawing.Point(10, 19);
            this.cboArrowAppearancesSize.Name = "cboArrowAppearancesSize";
            this.cboArrowAppearancesSize.Size = new System.Drawing.Size(58, 21);
            this.cboArrowAppearancesSize.TabIndex = 19;
            this.cboArrowAppearancesSize.SelectedIndexChanged += new System.EventHandler(this.cboArrowAppearancesSize_SelectedIndexChanged);
            // 
            // cboArrowAppearancesEndShape
            // 
            this.cboArrowAppearancesEndShape.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboArrowAppearancesEndShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboArrowAppearancesEndShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArrowAppearancesEndShape.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboArrowAppearancesEndShape.Location = new System.Drawing.Point(97, 59);
            this.cboArrowAppearancesEndShape.Name = "cboArrowAppearancesEndShape";
            this.cboArrowAppearancesEndShape.Size = new System.Drawing.Size(80, 22);
            this.cboArrowAppearancesEndShape.TabIndex = 23;
            this.cboArrowAppearancesEndShape.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboArrowAppearances_KeyDown);
            this.cboArrowAppearancesEndShape.SelectedIndexChanged += new System.EventHandler(this.cboArrowAppearancesEndShape_SelectedIndexChanged);
            this.cboArrowAppearancesEndShape.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cboArrowAppearances_MeasureItem);
            this.cboArrowAppearancesEndShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboArrowAppearances_DrawItem);
            // 
            // cboArrowAppearancesStartShape
            // 
            this.cboArrowAppearancesStartShape.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboArrowAppearancesStartShape.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboArrowAppearancesStartShape.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArrowAppearancesStartShape.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboArrowAppearancesStartShape.Location = new System.Drawing.Point(10, 59);
            this.cboArrowAppearancesStartShape.Name = "cboArrowAppearancesStartShape";
            this.cboArrowAppearancesStartShape.Size = new System.Drawing.Size(80, 22);
            this.cboArrowAppearancesStartShape.TabIndex = 22;
            this.cboArrowAppearancesStartShape.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cboArrowAppearances_KeyDown);
            this.cboArrowAppearancesStartShape.SelectedIndexChanged += new System.EventHandler(this.cboArrowAppearancesStartShape_SelectedIndexChanged);
            this.cboArrowAppearancesStartShape.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.cboArrowAppearances_MeasureItem);
            this.cboArrowAppearancesStartShape.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboArrowAppearances_DrawItem);
            // 
            // lblArrowAppearancesColor
            // 
            this.lblArrowAppearancesColor.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowAppearancesColor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowAppearancesColor.Location = new System.Drawing.Point(7, 83);
            this.lblArrowAppearancesColor.Name = "lblArrowAppearancesColor";
            this.lblArrowAppearancesColor.Size = new System.Drawing.Size(73, 16);
            this.lblArrowAppearancesColor.TabIndex = 6;
            this.lblArrowAppearancesColor.Text = "Color";
            this.lblArrowAppearancesColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowAppearancesSize
            // 
            this.lblArrowAppearancesSize.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowAppearancesSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowAppearancesSize.Location = new System.Drawing.Point(10, 0);
            this.lblArrowAppearancesSize.Name = "lblArrowAppearancesSize";
            this.lblArrowAppearancesSize.Size = new System.Drawing.Size(73, 16);
            this.lblArrowAppearancesSize.TabIndex = 2;
            this.lblArrowAppearancesSize.Text = "Size";
            this.lblArrowAppearancesSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowAppearancesEndShape
            // 
            this.lblArrowAppearancesEndShape.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowAppearancesEndShape.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowAppearancesEndShape.Location = new System.Drawing.Point(96, 40);
            this.lblArrowAppearancesEndShape.Name = "lblArrowAppearancesEndShape";
            this.lblArrowAppearancesEndShape.Size = new System.Drawing.Size(73, 16);
            this.lblArrowAppearancesEndShape.TabIndex = 15;
            this.lblArrowAppearancesEndShape.Text = "End Shape";
            this.lblArrowAppearancesEndShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowAppearancesType
            // 
            this.lblArrowAppearancesType.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowAppearancesType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowAppearancesType.Location = new System.Drawing.Point(73, 1);
            this.lblArrowAppearancesType.Name = "lblArrowAppearancesType";
            this.lblArrowAppearancesType.Size = new System.Drawing.Size(73, 16);
            this.lblArrowAppearancesType.TabIndex = 3;
            this.lblArrowAppearancesType.Text = "Type";
            this.lblArrowAppearancesType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowAppearancesStartShape
            // 
            this.lblArrowAppearancesStartShape.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowAppearancesStartShape.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowAppearancesStartShape.Location = new System.Drawing.Point(10, 41);
            this.lblArrowAppearancesStartShape.Name = "lblArrowAppearancesStartShape";
            this.lblArrowAppearancesStartShape.Size = new System.Drawing.Size(73, 16);
            this.lblArrowAppearancesStartShape.TabIndex = 14;
            this.lblArrowAppearancesStartShape.Text = "Start Shape";
            this.lblArrowAppearancesStartShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboArrowAppearancesType
            // 
            this.cboArrowAppearancesType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboArrowAppearancesType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArrowAppearancesType.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboArrowAppearancesType.Location = new System.Drawing.Point(75, 19);
            this.cboArrowAppearancesType.Name = "cboArrowAppearancesType";
            this.cboArrowAppearancesType.Size = new System.Drawing.Size(102, 21);
            this.cboArrowAppearancesType.TabIndex = 20;
            this.cboArrowAppearancesType.SelectedIndexChanged += new System.EventHandler(this.cboArrowAppearancesType_SelectedIndexChanged);
            // 
            // lblArrowTextsColor
            // 
            this.lblArrowTextsColor.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowTextsColor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowTextsColor.Location = new System.Drawing.Point(7, 83);
            this.lblArrowTextsColor.Name = "lblArrowTextsColor";
            this.lblArrowTextsColor.Size = new System.Drawing.Size(54, 21);
            this.lblArrowTextsColor.TabIndex = 34;
            this.lblArrowTextsColor.Text = "Color";
            this.lblArrowTextsColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowTextsStyle
            // 
            this.lblArrowTextsStyle.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowTextsStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowTextsStyle.Location = new System.Drawing.Point(72, 83);
            this.lblArrowTextsStyle.Name = "lblArrowTextsStyle";
            this.lblArrowTextsStyle.Size = new System.Drawing.Size(54, 21);
            this.lblArrowTextsStyle.TabIndex = 33;
            this.lblArrowTextsStyle.Text = "Style";
            this.lblArrowTextsStyle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowTextsFont
            // 
            this.lblArrowTextsFont.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowTextsFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowTextsFont.Location = new System.Drawing.Point(7, 39);
            this.lblArrowTextsFont.Name = "lblArrowTextsFont";
            this.lblArrowTextsFont.Size = new System.Drawing.Size(54, 21);
            this.lblArrowTextsFont.TabIndex = 32;
            this.lblArrowTextsFont.Text = "Font";
            this.lblArrowTextsFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArrowTextsText
            // 
            this.lblArrowTextsText.BackColor = System.Drawing.Color.Transparent;
            this.lblArrowTextsText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArrowTextsText.Location = new System.Drawing.Point(10, 0);
            this.lblArrowTextsText.Name = "lblArrowTextsText";
            this.lblArrowTextsText.Size = new System.Drawing.Size(54, 21);
            this.lblArrowTextsText.TabIndex = 31;
            this.lblArrowTextsText.Text = "Text";
            this.lblArrowTextsText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboArrowTextStyle
            // 
            this.cboArrowTextStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboArrowTextStyle.Location = new System.Drawing.Point(75, 101);
            this.cboArrowTextStyle.Name = "cboArrowTextStyle";
            this.cboArrowTextStyle.Size = new System.Drawing.Size(95, 19);
            this.cboArrowTextStyle.TabIndex = 27;
            this.cboArrowTextStyle.SelectedIndexChanged += new System.EventHandler(this.cboArrowTextStyle_SelectedIndexChanged);
            // 
            // btnArrowTextFont
            // 
            this.btnArrowTextFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnArrowTextFont.Location = new System.Drawing.Point(145, 59);
            this.btnArrowTextFont.Name = "btnArrowTextFont";
            this.btnArrowTextFont.Size = new System.Drawing.Size(25, 21);
            this.btnArrowTextFont.TabIndex = 25;
            this.btnArrowTextFont.Text = "...";
            this.btnArrowTextFont.Click += new System.EventHandler(this.btnArrowTextFont_Click);
            // 
            // txtArrowText
            // 
            this.txtArrowText.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtArrowText.Location = new System.Drawing.Point(10, 19);
            this.txtArrowText.Name = "txtArrowText";
            this.txtArrowText.Size = new System.Drawing.Size(160, 21);
            this.txtArrowText.TabIndex = 24;
            this.txtArrowText.Text = "";
            this.txtArrowText.TextChanged += new System.EventHandler(this.txtArrowText_TextChanged);
            // 
            // txtArrowTextFont
            // 
            this.txtArrowTextFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtArrowTextFont.Location = new System.Drawing.Point(10, 59);
            this.txtArrowTextFont.Name = "txtArrowTextFont";
            this.txtArrowTextFont.Size = new System.Drawing.Size(133, 21);
            this.txtArrowTextFont.TabIndex = 23;
            this.txtArrowTextFont.Text = "";
            // 
            // lblSymbolApperancesWidth
            // 
            this.lblSymbolApperancesWidth.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolApperancesWidth.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolApperancesWidth.Location = new System.Drawing.Point(10, 0);
            this.lblSymbolApperancesWidth.Name = "lblSymbolApperancesWidth";
            this.lblSymbolApperancesWidth.Size = new System.Drawing.Size(54, 21);
            this.lblSymbolApperancesWidth.TabIndex = 0;
            this.lblSymbolApperancesWidth.Text = "Width";
            this.lblSymbolApperancesWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSymbolApperancesHeight
            // 
            this.lblSymbolApperancesHeight.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolApperancesHeight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolApperancesHeight.Location = new System.Drawing.Point(73, 0);
            this.lblSymbolApperancesHeight.Name = "lblSymbolApperancesHeight";
            this.lblSymbolApperancesHeight.Size = new System.Drawing.Size(54, 21);
            this.lblSymbolApperancesHeight.TabIndex = 1;
            this.lblSymbolApperancesHeight.Text = "Height";
            this.lblSymbolApperancesHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSymbolAppearancesWidth
            // 
            this.txtSymbolAppearancesWidth.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolAppearancesWidth.Location = new System.Drawing.Point(10, 21);
            this.txtSymbolAppearancesWidth.Name = "txtSymbolAppearancesWidth";
            this.txtSymbolAppearancesWidth.Size = new System.Drawing.Size(59, 21);
            this.txtSymbolAppearancesWidth.TabIndex = 4;
            this.txtSymbolAppearancesWidth.Text = "";
            this.txtSymbolAppearancesWidth.Validating += new System.ComponentModel.CancelEventHandler(this.txtSymbolAppearancesWidth_Validating);
            this.txtSymbolAppearancesWidth.Validated += new System.EventHandler(this.txtSymbolAppearancesWidth_Validated);
            // 
            // lblSymbolApperancesBackcolor
            // 
            this.lblSymbolApperancesBackcolor.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolApperancesBackcolor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolApperancesBackcolor.Location = new System.Drawing.Point(7, 89);
            this.lblSymbolApperancesBackcolor.Name = "lblSymbolApperancesBackcolor";
            this.lblSymbolApperancesBackcolor.Size = new System.Drawing.Size(54, 21);
            this.lblSymbolApperancesBackcolor.TabIndex = 23;
            this.lblSymbolApperancesBackcolor.Text = "Color";
            this.lblSymbolApperancesBackcolor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSymbolApperancesAngle
            // 
            this.lblSymbolApperancesAngle.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolApperancesAngle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolApperancesAngle.Location = new System.Drawing.Point(10, 45);
            this.lblSymbolApperancesAngle.Name = "lblSymbolApperancesAngle";
            this.lblSymbolApperancesAngle.Size = new System.Drawing.Size(54, 21);
            this.lblSymbolApperancesAngle.TabIndex = 26;
            this.lblSymbolApperancesAngle.Text = "Angle";
            this.lblSymbolApperancesAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSymbolAppearancesAngle
            // 
            this.txtSymbolAppearancesAngle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolAppearancesAngle.Location = new System.Drawing.Point(10, 67);
            this.txtSymbolAppearancesAngle.Name = "txtSymbolAppearancesAngle";
            this.txtSymbolAppearancesAngle.Size = new System.Drawing.Size(59, 21);
            this.txtSymbolAppearancesAngle.TabIndex = 6;
            this.txtSymbolAppearancesAngle.Text = "";
            this.txtSymbolAppearancesAngle.Validated += new System.EventHandler(this.txtSymbolAppearancesAngle_TextChanged);
            // 
            // lblSymbolApperancesThickness
            // 
            this.lblSymbolApperancesThickness.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolApperancesThickness.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolApperancesThickness.Location = new System.Drawing.Point(73, 45);
            this.lblSymbolApperancesThickness.Name = "lblSymbolApperancesThickness";
            this.lblSymbolApperancesThickness.Size = new System.Drawing.Size(64, 21);
            this.lblSymbolApperancesThickness.TabIndex = 31;
            this.lblSymbolApperancesThickness.Text = "Thickness";
            this.lblSymbolApperancesThickness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSymbolApperancesThickness.Visible = false;
            // 
            // txtSymbolAppearancesHeight
            // 
            this.txtSymbolAppearancesHeight.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtSymbolAppearancesHeight.Location = new System.Drawing.Point(75, 21);
            this.txtSymbolAppearancesHeight.Name = "txtSymbolAppearancesHeight";
            this.txtSymbolAppearancesHeight.Size = new System.Drawing.Size(59, 21);
            this.txtSymbolAppearancesHeight.TabIndex = 5;
            this.txtSymbolAppearancesHeight.Text = "";
            this.txtSymbolAppearancesHeight.Validating += new System.ComponentModel.CancelEventHandler(this.txtSymbolAppearancesHeight_Validating);
            this.txtSymbolAppearancesHeight.Validated += new System.EventHandler(this.txtSymbolAppearancesHeight_Validated);
            // 
            // cboSymbolApperancesThickness
            // 
            this.cboSymbolApperancesThickness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSymbolApperancesThickness.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboSymbolApperancesThickness.Items.AddRange(new object[] {
            "1",
            "2",
            "3"});
            this.cboSymbolApperancesThickness.Location = new System.Drawing.Point(75, 67);
            this.cboSymbolApperancesThickness.Name = "cboSymbolApperancesThickness";
            this.cboSymbolApperancesThickness.Size = new System.Drawing.Size(59, 21);
            this.cboSymbolApperancesThickness.TabIndex = 9;
            this.cboSymbolApperancesThickness.Visible = false;
            this.cboSymbolApperancesThickness.SelectedIndexChanged += new System.EventHandler(this.cboSymbolApperancesThickness_SelectedIndexChanged);
            // 
            // lblSymbolApperancesFramecolor
            // 
            this.lblSymbolApperancesFramecolor.BackColor = System.Drawing.Color.Transparent;
            this.lblSymbolApperancesFramecolor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSymbolApperancesFramecolor.Location = new System.Drawing.Point(75, 89);
            this.lblSymbolApperancesFramecolor.Name = "lblSymbolApperancesFramecolor";
            this.lblSymbolApperancesFramecolor.Size = new System.Drawing.Size(54, 21);
            this.lblSymbolApperancesFramecolor.TabIndex = 28;
            this.lblSymbolApperancesFramecolor.Text = "Frame";
            this.lblSymbolApperancesFramecolor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnlPropertiesText
            // 
            this.pnlPropertiesText.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pnlPropertiesText.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPropertiesText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPropertiesText.Controls.Add(this.colorPickerTextColor);
            this.pnlPropertiesText.Controls.Add(this.lblTextAppearancesColor);
            this.pnlPropertiesText.Controls.Add(this.cboTextAlignment);
            this.pnlPropertiesText.Controls.Add(this.lblTextAppearancesAlign);
            this.pnlPropertiesText.Controls.Add(this.lblTextAppearancesFont);
            this.pnlPropertiesText.Controls.Add(this.txtTextAngle);
            this.pnlPropertiesText.Controls.Add(this.lblTextAppearancesAngle);
            this.pnlPropertiesText.Controls.Add(this.btnTextTextFont);
            this.pnlPropertiesText.Controls.Add(this.textTextBoxFont);
            this.pnlPropertiesText.Controls.Add(this.textTextBox);
            this.pnlPropertiesText.Location = new System.Drawing.Point(784, 167);
            this.pnlPropertiesText.Name = "pnlPropertiesText";
            this.pnlPropertiesText.Size = new System.Drawing.Size(215, 248);
            this.pnlPropertiesText.TabIndex = 26;
            // 
            // colorPickerTextColor
            // 
            this.colorPickerTextColor.AutomaticButtonText = "automatic";
            this.colorPickerTextColor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerTextColor.Location = new System.Drawing.Point(10, 174);
            this.colorPickerTextColor.Name = "colorPickerTextColor";
            this.colorPickerTextColor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerTextColor.Size = new System.Drawing.Size(56, 20);
            this.colorPickerTextColor.TabIndex = 30;
            this.colorPickerTextColor.SelectedColorChanged += new System.EventHandler(this.colorPickerTextColor_SelectedColorChanged);
            // 
            // lblTextAppearancesColor
            // 
            this.lblTextAppearancesColor.BackColor = System.Drawing.Color.Transparent;
            this.lblTextAppearancesColor.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTextAppearancesColor.Location = new System.Drawing.Point(7, 156);
            this.lblTextAppearancesColor.Name = "lblTextAppearancesColor";
            this.lblTextAppearancesColor.Size = new System.Drawing.Size(56, 18);
            this.lblTextAppearancesColor.TabIndex = 34;
            this.lblTextAppearancesColor.Text = "Color";
            this.lblTextAppearancesColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboTextAlignment
            // 
            this.cboTextAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTextAlignment.Location = new System.Drawing.Point(76, 175);
            this.cboTextAlignment.Name = "cboTextAlignment";
            this.cboTextAlignment.Size = new System.Drawing.Size(95, 19);
            this.cboTextAlignment.TabIndex = 32;
            this.cboTextAlignment.SelectedIndexChanged += new System.EventHandler(this.cboTextAlignment_SelectedIndexChanged);
            // 
            // lblTextAppearancesAlign
            // 
            this.lblTextAppearancesAlign.BackColor = System.Drawing.Color.Transparent;
            this.lblTextAppearancesAlign.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTextAppearancesAlign.Location = new System.Drawing.Point(72, 156);
            this.lblTextAppearancesAlign.Name = "lblTextAppearancesAlign";
            this.lblTextAppearancesAlign.Size = new System.Drawing.Size(56, 19);
            this.lblTextAppearancesAlign.TabIndex = 32;
            this.lblTextAppearancesAlign.Text = "Align";
            this.lblTextAppearancesAlign.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblTextAppearancesFont
            // 
            this.lblTextAppearancesFont.BackColor = System.Drawing.Color.Transparent;
            this.lblTextAppearancesFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTextAppearancesFont.Location = new System.Drawing.Point(7, 116);
            this.lblTextAppearancesFont.Name = "lblTextAppearancesFont";
            this.lblTextAppearancesFont.Size = new System.Drawing.Size(46, 16);
            this.lblTextAppearancesFont.TabIndex = 31;
            this.lblTextAppearancesFont.Text = "Font";
            this.lblTextAppearancesFont.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTextAngle
            // 
            this.txtTextAngle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTextAngle.Location = new System.Drawing.Point(10, 216);
            this.txtTextAngle.Name = "txtTextAngle";
            this.txtTextAngle.Size = new System.Drawing.Size(48, 21);
            this.txtTextAngle.TabIndex = 31;
            this.txtTextAngle.Text = "";
            this.txtTextAngle.Validated += new System.EventHandler(this.txtTextAngle_TextChanged);
            // 
            // lblTextAppearancesAngle
            // 
            this.lblTextAppearancesAngle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)
                        | System.Windows.Forms.AnchorStyles.Top)));
            this.lblTextAppearancesAngle.BackColor = System.Drawing.Color.Transparent;
            this.lblTextAppearancesAngle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTextAppearancesAngle.Location = new System.Drawing.Point(7, 197);
            this.lblTextAppearancesAngle.Name = "lblTextAppearancesAngle";
            this.lblTextAppearancesAngle.Size = new System.Drawing.Size(56, 16);
            this.lblTextAppearancesAngle.TabIndex = 28;
            this.lblTextAppearancesAngle.Text = "Angle";
            this.lblTextAppearancesAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnTextTextFont
            // 
            this.btnTextTextFont.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTextTextFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnTextTextFont.Location = new System.Drawing.Point(144, 132);
            this.btnTextTextFont.Name = "btnTextTextFont";
            this.btnTextTextFont.Size = new System.Drawing.Size(25, 21);
            this.btnTextTextFont.TabIndex = 29;
            this.btnTextTextFont.Text = "...";
            this.btnTextTextFont.Click += new System.EventHandler(this.btnTextTextFont_Click);
            // 
            // textTextBoxFont
            // 
            this.textTextBoxFont.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textTextBoxFont.Location = new System.Drawing.Point(10, 132);
            this.textTextBoxFont.Name = "textTextBoxFont";
            this.textTextBoxFont.Size = new System.Drawing.Size(133, 21);
            this.textTextBoxFont.TabIndex = 25;
            this.textTextBoxFont.Text = "";
            // 
            // textTextBox
            // 
            this.textTextBox.Location = new System.Drawing.Point(8, 8);
            this.textTextBox.Name = "textTextBox";
            this.textTextBox.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedHorizontal;
            this.textTextBox.Size = new System.Drawing.Size(160, 100);
            this.textTextBox.TabIndex = 28;
            this.textTextBox.Text = "";
            this.textTextBox.TextChanged += new System.EventHandler(this.textTextBox_TextChanged);
            // 
            // pnlPropertiesSymbolAppearance
            // 
            this.pnlPropertiesSymbolAppearance.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPropertiesSymbolAppearance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.lblSymbolApperancesWidth);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.lblSymbolApperancesHeight);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.txtSymbolAppearancesWidth);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.colorPickerSymbolApperanceFrameColor);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.lblSymbolApperancesAngle);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.txtSymbolAppearancesHeight);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.lblSymbolApperancesBackcolor);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.lblSymbolApperancesThickness);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.colorPickerSymbolAppearancesBackcolor);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.cboSymbolApperancesThickness);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.txtSymbolAppearancesAngle);
            this.pnlPropertiesSymbolAppearance.Controls.Add(this.lblSymbolApperancesFramecolor);
            this.pnlPropertiesSymbolAppearance.Location = new System.Drawing.Point(255, 16);
            this.pnlPropertiesSymbolAppearance.Name = "pnlPropertiesSymbolAppearance";
            this.pnlPropertiesSymbolAppearance.Size = new System.Drawing.Size(215, 143);
            this.pnlPropertiesSymbolAppearance.TabIndex = 38;
            // 
            // colorPickerSymbolApperanceFrameColor
            // 
            this.colorPickerSymbolApperanceFrameColor.AutomaticButtonText = "automatic";
            this.colorPickerSymbolApperanceFrameColor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerSymbolApperanceFrameColor.Location = new System.Drawing.Point(75, 111);
            this.colorPickerSymbolApperanceFrameColor.Name = "colorPickerSymbolApperanceFrameColor";
            this.colorPickerSymbolApperanceFrameColor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerSymbolApperanceFrameColor.Size = new System.Drawing.Size(51, 27);
            this.colorPickerSymbolApperanceFrameColor.TabIndex = 8;
            this.colorPickerSymbolApperanceFrameColor.SelectedColorChanged += new System.EventHandler(this.colorPickerSymbolApperanceFrame_SelectedColorChanged);
            // 
            // colorPickerSymbolAppearancesBackcolor
            // 
            this.colorPickerSymbolAppearancesBackcolor.AutomaticButtonText = "automatic";
            this.colorPickerSymbolAppearancesBackcolor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerSymbolAppearancesBackcolor.Location = new System.Drawing.Point(10, 111);
            this.colorPickerSymbolAppearancesBackcolor.Name = "colorPickerSymbolAppearancesBackcolor";
            this.colorPickerSymbolAppearancesBackcolor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerSymbolAppearancesBackcolor.Size = new System.Drawing.Size(59, 21);
            this.colorPickerSymbolAppearancesBackcolor.TabIndex = 7;
            this.colorPickerSymbolAppearancesBackcolor.SelectedColorChanged += new System.EventHandler(this.colorPickerSymbolAppearancesBackcolor_SelectedColorChanged);
            // 
            // pnlPropertiesArrowText
            // 
            this.pnlPropertiesArrowText.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPropertiesArrowText.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPropertiesArrowText.Controls.Add(this.cboArrowTextStyle);
            this.pnlPropertiesArrowText.Controls.Add(this.colorPickerArrowTextsColor);
            this.pnlPropertiesArrowText.Controls.Add(this.btnArrowTextFont);
            this.pnlPropertiesArrowText.Controls.Add(this.lblArrowTextsStyle);
            this.pnlPropertiesArrowText.Controls.Add(this.lblArrowTextsColor);
            this.pnlPropertiesArrowText.Controls.Add(this.txtArrowTextFont);
            this.pnlPropertiesArrowText.Controls.Add(this.txtArrowText);
            this.pnlPropertiesArrowText.Controls.Add(this.lblArrowTextsText);
            this.pnlPropertiesArrowText.Controls.Add(this.lblArrowTextsFont);
            this.pnlPropertiesArrowText.Location = new System.Drawing.Point(16, 446);
            this.pnlPropertiesArrowText.Name = "pnlPropertiesArrowText";
            this.pnlPropertiesArrowText.Size = new System.Drawing.Size(215, 134);
            this.pnlPropertiesArrowText.TabIndex = 39;
            // 
            // colorPickerArrowTextsColor
            // 
            this.colorPickerArrowTextsColor.AutomaticButtonText = "automatic";
            this.colorPickerArrowTextsColor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerArrowTextsColor.Location = new System.Drawing.Point(10, 101);
            this.colorPickerArrowTextsColor.Name = "colorPickerArrowTextsColor";
            this.colorPickerArrowTextsColor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerArrowTextsColor.Size = new System.Drawing.Size(56, 22);
            this.colorPickerArrowTextsColor.TabIndex = 26;
            this.colorPickerArrowTextsColor.SelectedColorChanged += new System.EventHandler(this.colorPickerArrowTextsColor_SelectedColorChanged);
            // 
            // pnlPropertiesArrowAppearance
            // 
            this.pnlPropertiesArrowAppearance.BackColor = System.Drawing.SystemColors.ControlLight;
            this.pnlPropertiesArrowAppearance.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlPropertiesArrowAppearance.Controls.Add(this.lblArrowAppearancesEndShape);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.lblArrowAppearancesStartShape);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.lblArrowAppearancesColor);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.lblArrowAppearancesType);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.lblArrowAppearancesSize);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.cboArrowAppearancesEndShape);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.colorPickerArrowAppearancesLineColor);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.cboArrowAppearancesStartShape);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.cboArrowAppearancesSize);
            this.pnlPropertiesArrowAppearance.Controls.Add(this.cboArrowAppearancesType);
            this.pnlPropertiesArrowAppearance.Location = new System.Drawing.Point(246, 446);
            this.pnlPropertiesArrowAppearance.Name = "pnlPropertiesArrowAppearance";
            this.pnlPropertiesArrowAppearance.Size = new System.Drawing.Size(215, 134);
            this.pnlPropertiesArrowAppearance.TabIndex = 40;
            // 
            // colorPickerArrowAppearancesLineColor
            // 
            this.colorPickerArrowAppearancesLineColor.AutomaticButtonText = "automatic";
            this.colorPickerArrowAppearancesLineColor.AvailableColors = new System.Drawing.Color[] {
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(51)), ((System.Byte)(51))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(102)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(0)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(102)), ((System.Byte)(102)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(128)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(0)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(153)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(204)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(51)), ((System.Byte)(102)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(0)), ((System.Byte)(128))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(150)), ((System.Byte)(150)), ((System.Byte)(150))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(205)), ((System.Byte)(0)), ((System.Byte)(205))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(0))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(0)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(51)), ((System.Byte)(102))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(153)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(204)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(153))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(204))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(255)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(153)), ((System.Byte)(204)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(153)), ((System.Byte)(255))))),
        ((System.Drawing.Color)(System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)))))};
            this.colorPickerArrowAppearancesLineColor.Location = new System.Drawing.Point(10, 101);
            this.colorPickerArrowAppearancesLineColor.Name = "colorPickerArrowAppearancesLineColor";
            this.colorPickerArrowAppearancesLineColor.SelectedColor = System.Drawing.Color.Empty;
            this.colorPickerArrowAppearancesLineColor.Size = new System.Drawing.Size(56, 20);
            this.colorPickerArrowAppearancesLineColor.TabIndex = 21;
            this.colorPickerArrowAppearancesLineColor.SelectedColorChanged += new System.EventHandler(this.colorPickerArrowAppearancesLineColor_SelectedColorChanged);
            // 
            // ProcessMapProperties
            // 
            this.Controls.Add(this.pnlPropertiesArrowAppearance);
            this.Controls.Add(this.pnlPropertiesArrowText);
            this.Controls.Add(this.pnlPropertiesSymbolAppearance);
            this.Controls.Add(this.pnlPropertiesText);
            this.Controls.Add(this.pnlProperties);
            this.Controls.Add(this.pnlPropertiesSymbolTexts);
            this.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ProcessMapProperties";
            this.Size = new System.Drawing.Size(1056, 649);
            this.pnlPropertiesSymbolTexts.ResumeLayout(false);
            this.pnlPropertiesSymbolComment.ResumeLayout(false);
            this.pnlPropertiesSymbolTitle.ResumeLayout(false);
            this.pnlPropertiesText.ResumeLayout(false);
            this.pnlPropertiesSymbolAppearance.ResumeLayout(false);
            this.pnlPropertiesArrowText.ResumeLayout(false);
            this.pnlPropertiesArrowAppearance.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Hides all five property panels but leaves their parents unchanged; ShowProperties
        /// decides later which one is reattached to pnlProperties.
        /// </summary>
        public void ClearProperties()
        {
            pnlPropertiesSymbolTexts.Visible = false;
            pnlPropertiesSymbolAppearance.Visible = false;
            pnlPropertiesArrowText.Visible = false;
            pnlPropertiesArrowAppearance.Visible = false;
            pnlPropertiesText.Visible = false;
        }

        /// <summary>
        /// Call order matters: labels and combo items are reloaded first, because reloading clears
        /// the combo selections, then control enablement and colour palettes are refreshed, and
        /// only then is a panel loaded from _box, _boxes or _selectedArrow. Which panel appears
        /// depends on both type and the ProcessItemType of the selected box's Tag.
        /// </summary>
        public void ShowProperties(PropertyType type)
        {
            LoadLanguageStrings();
            HandleEnabledFunctions();
            SetAvailableColors();
            
            // A fresh hidden chart is built on each call with the configured arrow size and line
            // colour, so the arrowhead previews in the shape combos match arrows in the editor.
            // Its 50 by 50 document and NoRestriction setting leave room for the sample boxes at x
            // = -4 and x = 18.
            _ctrlHiddenFlowChart = new FlowChart();
            _ctrlHiddenFlowChart.ActiveMnpColor = Color.FromArgb(255, 255, 255);
            _ctrlHiddenFlowChart.AntiAlias = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            float size = DataFactory.Instance.Configuration.ArrowSize;
            _ctrlHiddenFlowChart.ArrowBaseSize = size;
            _ctrlHiddenFlowChart.ArrowHeadSize = size;
            _ctrlHiddenFlowChart.ArrowIntermSize = size;
            _ctrlHiddenFlowChart.BoxFrameColor = Color.FromArgb(0, 0, 0);
            _ctrlHiddenFlowChart.DefaultControlType = typeof(System.Windows.Forms.Button);
            _ctrlHiddenFlowChart.MeasureUnit = GraphicsUnit.Pixel;
            _ctrlHiddenFlowChart.RoutingOptions.GridSize = 16f;
            _ctrlHiddenFlowChart.RoutingOptions.NodeVicinitySize = 48f;
            _ctrlHiddenFlowChart.SelectAfterCreate = false;
            _ctrlHiddenFlowChart.DocExtents = new RectangleF(0, 0, 50, 50);
            _ctrlHiddenFlowChart.RestrObjsToDoc = RestrictToDoc.NoRestriction;
            _ctrlHiddenFlowChart.ArrowFillColor = ImageUtil.ParseColor(DataFactory.Instance.Configuration.LineColor);
            _ctrlHiddenFlowChart.ArrowColor = ImageUtil.ParseColor(DataFactory.Instance.Configuration.LineColor);

            // None hides every panel without detaching any, unlike the other branches.
            if (type == PropertyType.None)
            {
                pnlPropertiesSymbolTexts.Visible = false;
                pnlPropertiesSymbolAppearance.Visible = false;
                pnlPropertiesArrowText.Visible = false;
                pnlPropertiesArrowAppearance.Visible = false;
                pnlPropertiesText.Visible = false;
            }
            else if (type == PropertyType.SymbolTextProperty)
            {
                // Setting Parent to null takes a panel out of pnlProperties, so after ShowPanel
                // only the newly attached one of these is hosted there. Panels not named in a
                // branch keep whatever parent and visibility they had before.
                pnlPropertiesSymbolTexts.Parent = null;
                pnlPropertiesArrowText.Parent = null;
                pnlPropertiesText.Parent = null;
                if (_box != null)
                {
                    // A null Tag skips the branch; a Tag of another type makes the cast throw. A
                    // Text item gets the free-text panel, a Symbol item the title and comment
                    // panel, and any other item type shows nothing.
                    ProcessItem symbol = (ProcessItem)_box.Tag;
                    if (symbol != null)
                    {
                        if (symbol.ProcessItemType == ProcessMapEditor.Data.V2.ProcessItem.ItemType.Text)
                        {
                            ShowPanel(pnlPropertiesText);
                            LoadTextPanel(_box);
                        }
                        else if (symbol.ProcessItemType == ProcessMapEditor.Data.V2.ProcessItem.ItemType.Symbol)
                        {
                            ShowPanel(pnlPropertiesSymbolTexts);
                            LoadSymbolPanel(_box);
                        }
                    }
                }
                else if (CountSelectedProcessItems(_boxes) > 1)
                {
                    pnlPropertiesSymbolTexts.Visible = false;
                    pnlPropertiesSymbolAppearance.Visible = false;
                    pnlPropertiesArrowText.Visible = false;
                    pnlPropertiesArrowAppearance.Visible = false;
                    pnlPropertiesText.Visible = false;
                }
            }
            else if (type == PropertyType.SymbolAppearanceProperty)
            {
                pnlPropertiesSymbolAppearance.Parent = null;
                pnlPropertiesArrowAppearance.Parent = null;
                pnlPropertiesText.Parent = null;
                if (_box != null)
                {
                    // The size fields are filled before the item type is checked, so they hold
                    // this box's size even when its Tag is a Text item and the appearance panel
                    // stays hidden.
                    txtSymbolAppearancesWidth.Text = _box.BoundingRect.Width.ToString(FORMAT_STRING);
                    txtSymbolAppearancesHeight.Text = _box.BoundingRect.Height.ToString(FORMAT_STRING);
                    ProcessItem symbol = (ProcessItem)_box.Tag;
                    if (symbol != null)
                    {
                        if (symbol.ProcessItemType == ProcessMapEditor.Data.V2.ProcessItem.ItemType.Symbol)
                        {
                            ShowPanel(pnlPropertiesSymbolAppearance);
                            LoadSymbolPanel(_box);
                        }
                    }
                }
                else if (CountSelectedProcessItems(_boxes) > 1)
                {
                    pnlPropertiesSymbolTexts.Visible = false;
                    pnlPropertiesSymbolAppearance.Visible = false;
                    pnlPropertiesArrowText.Visible = false;
                    pnlPropertiesArrowAppearance.Visible = false;
                    pnlPropertiesText.Visible = false;
                }
            }
            else if (type == PropertyType.ArrowTextProperty)
            {
                // Arrow branches hide the symbol panels without detaching them. LoadConnectors
                // must run before LoadArrowTagValue, which looks up connector names in _connectors
                // and in the shape combo items that LoadConnectors refills.
                pnlPropertiesSymbolTexts.Visible = false;
                pnlPropertiesSymbolAppearance.Visible = false;
                pnlPropertiesArrowText.Parent = null;
                pnlPropertiesText.Parent = null;
                ShowPanel(pnlPropertiesArrowText);
                LoadConnectors();
                LoadArrowPanel(_selectedArrow);
                LoadArrowTagValue();
            }
            else if (type == PropertyType.ArrowAppearanceProperty)
            {
                pnlPropertiesSymbolTexts.Visible = false;
                pnlPropertiesSymbolAppearance.Visible = false;
                pnlPropertiesArrowAppearance.Parent = null;
                pnlPropertiesText.Parent = null;
                ShowPanel(pnlPropertiesArrowAppearance);
                LoadConnectors();
                LoadArrowPanel(_selectedArrow);
                LoadArrowTagValue();
            }
        }
        
        /// <summary>
        /// Sets focus.
        /// </summary>
        /// <param name="box">box</param>
        [CLSCompliant(false)]
        public void SetFocusonProperty(MindFusion.Diagramming.WinForms.Box box)
        {
            // Moves keyboard focus to the first editable text field for the box: the title when it
            // is shown, else the comment, or the rich text box for a Text item. Unlike
            // CountSelectedProcessItems, the is check here also accepts subclasses of ProcessItem.
            if (box == null)
            {
                return;
            }

            if (!(box.Tag is ProcessItem))
            {
                return;
            }

            ProcessItem symbol = (ProcessItem)box.Tag;
            if (symbol.ProcessItemType == ProcessMapEditor.Data.V2.ProcessItem.ItemType.Symbol)
            {
                // These are the same three conditions LoadSymbolPanel uses to show the title or
                // comment section, so focus goes only to a text box that LoadSymbolPanel makes
                // visible.
                if (symbol.TitleTextInfo != null &&
                   symbol.TitleTextInfo.Title.Count > 0 &&
                   symbol.TitleFont != null)
                {
                    txtSymbolTextsTitle.Focus();
                }
                else if (symbol.CommentTextInfo != null &&
                        symbol.CommentTextInfo.Title.Count > 0 &&
                        symbol.CommentFont != null)
                {
                    txtSymbolTextsComment.Focus();
                }
            }
            else if (symbol.ProcessItemType == ProcessMapEditor.Data.V2.ProcessItem.ItemType.Text)
            {
                textTextBox.Focus();
            }
        }

        /// <summary>
        /// Appends a typed character to whichever symbol text box has focus and drops it otherwise.
        /// AppendText raises TextChanged, so the title or comment of the item in _box is updated
        /// straight away.
        /// </summary>
        public void AddCharacter(char c)
        {
            if (txtSymbolTextsTitle.Focused)
            {
                txtSymbolTextsTitle.AppendText(c.ToString());
            }
            else if (txtSymbolTextsComment.Focused)
            {
                txtSymbolTextsComment.AppendText(c.ToString());
            }
        }

        /// <summary>
        /// Replaces the designer palettes with lists parsed from configuration: the frame, fill and
        /// arrow line pickers offer the background colours, and the four text colour pickers offer
        /// the text colours.
        /// </summary>
        private void SetAvailableColors()
        {
            colorPickerSymbolApperanceFrameColor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorBackgroundColors);
            colorPickerSymbolAppearancesBackcolor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorBackgroundColors);
            colorPickerSymbolTextsCommentColor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorTextColors);
            colorPickerSymbolTextsTitleColor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorTextColors);
            colorPickerArrowAppearancesLineColor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorBackgroundColors);
            colorPickerArrowTextsColor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorTextColors);
            colorPickerTextColor.AvailableColors = ImageUtil.ParseColors(DataFactory.Instance.Configuration.EditorTextColors);
        }

        /// <summary>
        /// Refreshes only the size and angle fields from _box after the box changed elsewhere,
        /// without reloading panels or combos. None and both arrow types do nothing.
        /// </summary>
        public void UpdateProperties(PropertyType type)
        {
            if (type == PropertyType.None)
            {
                return;
            }
            else if (type == PropertyType.SymbolAppearanceProperty ||
                     type == PropertyType.SymbolTextProperty)
            {
                if (_box != null)
                {
                    txtSymbolAppearancesWidth.Text = _box.BoundingRect.Width.ToString(FORMAT_STRING);
                    txtSymbolAppearancesHeight.Text = _box.BoundingRect.Height.ToString(FORMAT_STRING);
                    ProcessItem symbol = (ProcessItem)_box.Tag;
                    if (symbol != null)
                    {
                        // Adding 0.5 before the int cast rounds non-negative angles to the nearest
                        // degree: 44.6 gives 45 and 44.4 gives 44. The cast truncates toward zero,
                        // so -10.7 gives -10.
                        txtSymbolAppearancesAngle.Text = Convert.ToString((int)(symbol.RotateAngle + 0.5));
                    }
                }
            }
        }

        /// <summary>
        /// Caches both connector arrays and rebuilds both shape combos from the selectable list in
        /// the same order, which keeps combo position and _selectableConnectors index aligned for
        /// the draw and selection handlers.
        /// </summary>
        private void LoadConnectors()
        {
            _connectors = ProcessItemConnector.ProcessItemConnectorArr;
            _selectableConnectors = ProcessItemConnector.SelectableProcessItemConnectorArr;

            cboArrowAppearancesStartShape.Items.Clear();
            cboArrowAppearancesEndShape.Items.Clear();

            for (int i = 0; i < _selectableConnectors.Length; i++)
            {
                ProcessItemConnector connector = _selectableConnectors[i];
                cboArrowAppearancesStartShape.Items.Add(connector.Name);
                cboArrowAppearancesEndShape.Items.Add(connector.Name);
            }
        }

        private void ResizeSymbol()
        {
            // Does nothing while either field is empty; otherwise both fields must hold text that
            // float.Parse accepts under the current culture.
            if (txtSymbolAppearancesWidth.Text.Length > 0 && txtSymbolAppearancesHeight.Text.Length > 0)
            {
                float width = float.Parse(txtSymbolAppearancesWidth.Text);
                float height = float.Parse(txtSymbolAppearancesHeight.Text);

                if (_box != null)
                {
                    // Entered sizes below the template minimum are raised to it and the field is
                    // rewritten: with a minimum width of 40, typing 25 resizes to 40 and the field
                    // shows "40".
                    if (width < _boxMinWidth)
                    {
                        width = _boxMinWidth;
                        txtSymbolAppearancesWidth.Text = width.ToString(FORMAT_STRING);
                    }
                    if (height < _boxMinHeight)
                    {
                        height = _boxMinHeight;
                        txtSymbolAppearancesHeight.Text = height.ToString(FORMAT_STRING);
                    }
                    // Keeps X and Y, so the top-left corner stays put and the box grows or shrinks
                    // to the right and downward.
                    _box.BoundingRect = new RectangleF(_box.BoundingRect.X, _box.BoundingRect.Y, width, height); 
                }
                else if (_boxes != null)
                {
                    if (width < _boxMinWidth)
                    {
                        width = _boxMinWidth;
                        txtSymbolAppearancesWidth.Text = width.ToString(FORMAT_STRING);
                    }
                    if (height < _boxMinHeight)
                    {
                        height = _boxMinHeight;
                        txtSymbolAppearancesHeight.Text = height.ToString(FORMAT_STRING);
                    }
                    // Each selected box gets the same width and height, clamped against the limits
                    // LoadSymbolPanel(Box[]) derived from the selection.
                    for (int i = 0; i < _boxes.Length; i++)
                    {
                        MindFusion.Diagramming.WinForms.Box box = _boxes[i];
                        box.BoundingRect = new RectangleF(box.BoundingRect.X, box.BoundingRect.Y, width, height); 
                    }
                }
            }
        }

        /// <summary>
        /// Writes the arrow's Tag as two connector indexes joined by a comma, one per combo, after
        /// passing each combo position through GetIndexFromSelectableIndex; results 3 and 7 give
        /// the tag "3,7". LoadArrowTagValue reads this format back.
        /// </summary>
        private void SaveArrowTagValue()
        {
            if (_selectedArrow != null)
            {
                _selectedArrow.Tag = ProcessItemConnector.GetIndexFromSelectableIndex(cboArrowAppearancesStartShape.SelectedIndex) +
                                     ","
                                   + ProcessItemConnector.GetIndexFromSelectableIndex(cboArrowAppearancesEndShape.SelectedIndex);
            }
        }

        /// <summary>
        /// Selects the shape combo entries that match the arrow's Tag, or clears both combos when
        /// there is no arrow or the arrow has no Tag.
        /// </summary>
        private void LoadArrowTagValue()
        {
            if (_selectedArrow != null && _selectedArrow.Tag != null)
            {
                string tag = _selectedArrow.Tag.ToString();
                string[] arrows = tag.Split(new char[] { ',' });
                // The Tag must be in the "start,end" form SaveArrowTagValue writes; each part is
                // converted with Convert.ToInt16, which throws on non-numeric text. For "2,5",
                // startArrow is 2 and endArrow is 5.
                int startArrow = Convert.ToInt16(arrows[0]);
                int startSelectableArrow = -1;
                int endArrow = Convert.ToInt16(arrows[1]);
                int endSelectableArrow = -1;

                // A stored index is mapped back to a combo position by connector name. A negative
                // index, or a connector that is not selectable, leaves the position at -1, which
                // clears the combo.
                if (startArrow > -1 && ProcessItemConnector.IsSelectableProcessItemConnector(_connectors[startArrow].Name))
                {
                    for (int i = 0; i < cboArrowAppearancesStartShape.Items.Count; i++)
                    {
                        if (cboArrowAppearancesStartShape.Items[i].Equals(_connectors[startArrow].Name))
                        {
                            startSelectableArrow = i;
                            break;
                        }
                    }
                }
                // Assigning SelectedIndex raises the start shape handler when the index changes,
                // and that handler rewrites _selectedArrow.Tag from both combos; endArrow was
                // parsed from the original tag above, so the end shape is still restored from it.
                cboArrowAppearancesStartShape.SelectedIndex = startSelectableArrow;

                if (endArrow > -1 && ProcessItemConnector.IsSelectableProcessItemConnector(_connectors[endArrow].Name))
                {
                    for (int i = 0; i < cboArrowAppearancesEndShape.Items.Count; i++)
                    {
                        if (cboArrowAppearancesEndShape.Items[i].Equals(_connectors[endArrow].Name))
                        {
                            endSelectableArrow = i;
                            break;
                        }
                    }
                }
                cboArrowAppearancesEndShape.SelectedIndex = endSelectableArrow;
            }
            else
            {
                cboArrowAppearancesStartShape.SelectedIndex = -1;
                cboArrowAppearancesEndShape.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// Several translation keys are shared, so the font, colour and alignment labels read the
        /// same in every panel.
        /// </summary>
        private void LoadLanguageStrings()
        {
            lblSymbolApperancesWidth.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/Width", "");
            lblSymbolApperancesHeight.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/Height", "");
            lblSymbolApperancesAngle.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/Angle", "");
            lblSymbolApperancesBackcolor.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/BackgroundColor", "");
            lblSymbolApperancesFramecolor.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/FrameColor", "");
            lblSymbolApperancesThickness.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Symbols/Thickness", "");
            lblSymbolFont1.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Font", "");
            lblSymbolColor1.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Color", "");
            lblSymbolAlignment1.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Label", "");
            lblSymbolFont2.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Font", "");
            lblSymbolColor2.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Color", "");
            lblSymbolAlignment2.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Label", "");

            lblArrowAppearancesSize.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Appearances/Size", "");
            lblArrowAppearancesType.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Appearances/Type", "");
            lblArrowAppearancesColor.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Appearances/Color", "");
            lblArrowAppearancesStartShape.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Appearances/StartShape", "");
            lblArrowAppearancesEndShape.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Appearances/EndShape", "");

            lblArrowTextsText.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Text", "");
            lblArrowTextsFont.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Font", "");
            lblArrowTextsColor.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Color", "");
            lblArrowTextsStyle.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Text/Label", "");

            lblTextAppearancesFont.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Font", "");
            lblTextAppearancesColor.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Color", "");
            lblTextAppearancesAngle.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Angle", "");
            lblTextAppearancesAlign.Text = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Label", "");


            // Each combo is cleared and refilled, which drops its selection; the panel loaders set
            // selections after this. Item order is a contract with the load and save code:
            // positions 0, 1 and 2 stand for Near, Center and Far alignment.
            cboTextAlignment.Items.Clear();
            cboTextAlignment.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Left", ""));
            cboTextAlignment.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Center", ""));
            cboTextAlignment.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Right", ""));
  
            cboSymbolAlignment1.Items.Clear();
            cboSymbolAlignment1.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Left", ""));
            cboSymbolAlignment1.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Center", ""));
            cboSymbolAlignment1.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Right", ""));

            cboSymbolAlignment2.Items.Clear();
            cboSymbolAlignment2.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Left", ""));
            cboSymbolAlignment2.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Center", ""));
            cboSymbolAlignment2.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Text/Alignment/Right", ""));

            // Positions 0, 1 and 2 map to ArrowTextStyle Center, Rotated and OverLongestSegment in
            // LoadArrowPanel and cboArrowTextStyle_SelectedIndexChanged.
            cboArrowTextStyle.Items.Clear();
            cboArrowTextStyle.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Text/Style/Center", ""));
            cboArrowTextStyle.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Text/Style/Rotated", ""));
            cboArrowTextStyle.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/Arrows/Text/Style/OverLongestSegment", ""));

            // Positions 0, 1 and 2 map to ArrowStyle Polyline, Bezier and Cascading; the type
            // handler also switches AutoRoute off for position 0 and on for the other two.
            cboArrowAppearancesType.Items.Clear();
            cboArrowAppearancesType.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/LineTypes/Polyline", ""));
            cboArrowAppearancesType.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/LineTypes/Bezier", ""));
            cboArrowAppearancesType.Items.Add(Translate.Translate("/ProcessMapExtension/ProcessMapEditor/Properties/LineTypes/Perpendicular", ""));

            // Only the frame colour picker gets a translated automatic-button label; the other
            // pickers keep the designer text.
            colorPickerSymbolApperanceFrameColor.AutomaticButtonText = Translate.Translate("/ProcessMapExtension/ProcessMapEditor/ToolBar/AutomaticLabel", "Automatic");
        }

        /// <summary>
        /// Reparents the panel into pnlProperties, docks it to the top so it takes the host's
        /// width, and shows it.
        /// </summary>
        private void ShowPanel(Panel panel)
        {
            panel.Parent = pnlProperties;
            panel.Dock = DockStyle.Top;
            panel.Visible = true;
        }

        #region Text panel

        private void LoadTextPanel(MindFusion.Diagramming.WinForms.Box box)
        {
            // The flag suppresses textTextBox_TextChanged, txtTextAngle_TextChanged and
            // colorPickerTextColor_SelectedColorChanged while the controls are filled, so loading
            // does not save a half-filled panel. Only those three handlers check it.
            _istextTextBoxEventsDisabled = true;
            ProcessItem symbol = (ProcessItem)box.Tag;

            colorPickerTextColor.SelectedColor = box.TextColor;

            textTextBox.Text = box.Text;
            textTextBoxFont.Tag = box.Font;
            textTextBoxFont.Text = WorldToPoints(box.Font).ToString();

            txtTextAngle.Text = box.RotationAngle.ToString();

            StringFormat stringFormat = box.TextFormat;
            // Alignment is loaded last. cboTextAlignment's handler does not check the flag, so
            // when the index changes here it calls SaveTextPanel, which then finds every other
            // control already filled from this box.
            if (stringFormat.Alignment == StringAlignment.Near)
            {
                cboTextAlignment.SelectedIndex = 0;
            }
            else if (stringFormat.Alignment == StringAlignment.Center)
            {
                cboTextAlignment.SelectedIndex = 1;
            }
            else if (stringFormat.Alignment == StringAlignment.Far)
            {
                cboTextAlignment.SelectedIndex = 2;
            }
            _istextTextBoxEventsDisabled = false;
        }

        /// <summary>
        /// Copies the whole text panel back to the box and its ProcessItem in one pass, whichever
        /// control changed.
        /// </summary>
        private void SaveTextPanel(Box box)
        {
            // Any exception ends the save silently, for example a non-numeric angle or a Tag that
            // is not a ProcessItem; fields assigned before the failing line keep their new values.
            try
            {
                ProcessItem symbol = (ProcessItem)box.Tag;
                // An empty angle field counts as 0. The angle is stored on the ProcessItem, not on
                // the box.
                symbol.RotateAngle = float.Parse(txtTextAngle.Text == string.Empty ? "0" : txtTextAngle.Text);

                box.Text = textTextBox.Text;
                // The font comes from textTextBoxFont.Tag, which LoadTextPanel and
                // btnTextTextFont_Click keep in world units; the text field itself only shows the
                // point-size description.
                box.Font = (Font)textTextBoxFont.Tag;

                // Color.Empty from the picker is saved as black.
                box.TextColor = (colorPickerTextColor.SelectedColor == Color.Empty) ? Color.Black : colorPickerTextColor.SelectedColor;

                // A new StringFormat is built on each save, vertically centred; with no alignment
                // selected (index -1) its horizontal alignment keeps the StringFormat default,
                // Near.
                StringFormat stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Center;
                if (cboTextAlignment.SelectedIndex == 0)
                {
                    stringFormat.Alignment = StringAlignment.Near;
                }
                else if (cboTextAlignment.SelectedIndex == 1)
                {
                    stringFormat.Alignment = StringAlignment.Center;
                }
                else if (cboTextAlignment.SelectedIndex == 2)
                {
                    stringFormat.Alignment = StringAlignment.Far;
                }
                box.TextFormat = stringFormat;
            }
            catch(Exception)
            {
            }            
        }

        #endregion

        #region Symbol Texts panel

        /// <summary>
        /// Fills the symbol panels from one box. It reads the angle and colours from the field _box
        /// and the item from box, so the two must be the same box, as in ShowProperties. The item's
        /// ProcessMapTemplate must not be null, because the minimum size is read from it unchecked.
        /// </summary>
        private void LoadSymbolPanel(MindFusion.Diagramming.WinForms.Box box)
        {
            pnlPropertiesSymbolTexts.Visible = true;
            ProcessItem symbol = (ProcessItem)box.Tag;
            _boxMinWidth = symbol.ProcessMapTemplate.MinimumWidth;
            _boxMinHeight = symbol.ProcessMapTemplate.MinimumHeight;

            txtSymbolAppearancesAngle.Text = _box.RotationAngle.ToString(FORMAT_STRING);

            colorPickerSymbolAppearancesBackcolor.SelectedColor = _box.FillColor;
            colorPickerSymbolApperanceFrameColor.SelectedColor = _box.FrameColor;
            // Pen width 0, 0.5 and 1 select positions 0, 1 and 2, matching
            // cboSymbolApperancesThickness_SelectedIndexChanged; any other width leaves the
            // previous selection. A changed index fires that handler, which writes the same width
            // back to _box.
            if (box.PenWidth == 0)
            {
                cboSymbolApperancesThickness.SelectedIndex = 0;
            }
            else if (box.PenWidth == 0.5f)
            {
                cboSymbolApperancesThickness.SelectedIndex = 1;
            }
            else if (box.PenWidth == 1f)
            {
                cboSymbolApperancesThickness.SelectedIndex = 2;
            }
            
            bool titleVisible = false;
            bool commentVisible = false;
            
            // The title section is shown only when the item has title info with at least one entry
            // and a title font; the label takes the entry for Translate.Language.
            if (symbol.TitleTextInfo != null && symbol.TitleTextInfo.Title.Count > 0 && symbol.TitleFont != null)
            {
                titleVisible = true;
                lblSymbolTextsTitle.Text = symbol.TitleTextInfo.Title.GetValueByLanguage(Translate.Language, "Error");
                // Setting the text box raises txtSymbolTextsTitle_TextChanged, which writes the
                // same text back to the item; a changed alignment index likewise rewrites the
                // title's TextFormat with a new centred StringFormat.
                txtSymbolTextsTitle.Text = symbol.TitleText;
                txtSymbolTextsTitleFont.Text = WorldToPoints(symbol.TitleFont).ToString();
                colorPickerSymbolTextsTitleColor.SelectedColor = symbol.TitleTextBox.TextColor;
                StringFormat titleStringFormat = symbol.TitleTextBox.TextFormat;
                if (titleStringFormat.Alignment == StringAlignment.Near)
                {
                    cboSymbolAlignment1.SelectedIndex = 0;
                }
                else if (titleStringFormat.Alignment == StringAlignment.Center)
                {
                    cboSymbolAlignment1.SelectedIndex = 1;
                }
                else if (titleStringFormat.Alignment == StringAlignment.Far)
                {
                    cboSymbolAlignment1.SelectedIndex = 2;
                }
            }

            if (symbol.CommentTextInfo != null && symbol.CommentTextInfo.Title.Count > 0 && symbol.CommentFont != null)
            {
                commentVisible = true;
                lblSymbolTextsComment.Text = symbol.CommentTextInfo.Title.GetValueByLanguage(Translate.Language, "Error");
                txtSymbolTextsComment.Text = symbol.CommentText;
                txtSymbolTextsCommentFont.Text = WorldToPoints(symbol.CommentFont).ToString();
                colorPickerSymbolTextsCommentColor.SelectedColor = symbol.CommentTextBox.TextColor;
                StringFormat commentStringFormat = symbol.CommentTextBox.TextFormat;
                if (commentStringFormat.Alignment == StringAlignment.Near)
                {
                    cboSymbolAlignment2.SelectedIndex = 0;
                }
                else if (commentStringFormat.Alignment == StringAlignment.Center)
                {
                    cboSymbolAlignment2.SelectedIndex = 1;
                }
                else if (commentStringFormat.Alignment == StringAlignment.Far)
                {
                    cboSymbolAlignment2.SelectedIndex = 2;
                }
            }

            SymbolTextVisible(titleVisible, commentVisible);

            // Angle and size fields follow the item's RotateEnabled and Sizeable flags, so fixed
            // items show their values but cannot be edited.
            txtSymbolAppearancesAngle.Enabled = symbol.RotateEnabled;
            txtSymbolAppearancesWidth.Enabled = symbol.Sizeable;
            txtSymbolAppearancesHeight.Enabled = symbol.Sizeable;
        }

        private void SaveSymbolPanel(MindFusion.Diagramming.WinForms.Box[] boxes)
        {
            for (int i = 0; i < boxes.Length; i++)
            {
                // We do not have any properties to save for the selected symbols.
            }
        }

        /// <summary>
        /// Builds the appearance fields for a multi-selection, showing a value only where every box
        /// agrees. boxes must hold at least one box, every Tag must be a ProcessItem, and non-text
        /// items also need a ProcessMapTemplate.
        /// </summary>
        private void LoadSymbolPanel(MindFusion.Diagramming.WinForms.Box[] boxes)
        {
            pnlPropertiesSymbolTexts.Visible = false;

            float boxWidth = 0f;
            float boxHeight = 0f;
            // Width and height stay at the first box's values only if every later box matches; one
            // mismatch sets them to 0, the blank marker. Widths 100, 100 and 80 give 0, so the
            // width field is left empty.
            if (boxes.Length == 1)
            {
                boxWidth = boxes[0].BoundingRect.Width;
                boxHeight = boxes[0].BoundingRect.Height;
            }
            else
            {
                boxWidth = boxes[0].BoundingRect.Width;
                boxHeight = boxes[0].BoundingRect.Height;
                for (int i = 1; i < boxes.Length; i++)
                {
                    if (boxWidth != boxes[i].BoundingRect.Width)
                    {
                        boxWidth = 0;
                    }
                    if (boxHeight != boxes[i].BoundingRect.Height)
                    {
                        boxHeight = 0;
                    }
                }
            }

            ProcessItem symbol = (ProcessItem)boxes[0].Tag;
            // The limits start from the first item's template, or keep their previous values when
            // it has none, and the loop below lowers them to the smallest minimum among the
            // non-text items. Minimum widths 40 and 60 give 40, so entering 50 resizes all boxes
            // to 50.
            _boxMinWidth = symbol.ProcessMapTemplate != null ? symbol.ProcessMapTemplate.MinimumWidth : _boxMinWidth;
            _boxMinHeight = symbol.ProcessMapTemplate != null ? symbol.ProcessMapTemplate.MinimumHeight : _boxMinHeight;

            Color boxFrameColor = boxes[0].FrameColor;
            Color boxFillColor = boxes[0].FillColor;
            bool boxRotateEnabled = symbol.RotateEnabled;
            float boxRotateAngle = symbol.RotateAngle;

            txtSymbolAppearancesAngle.Text = boxRotateAngle.ToString();

            for (int i = 0; i < boxes.Length; i++)
            {
                symbol = (ProcessItem)boxes[i].Tag;

                if (symbol.ProcessItemType != ProcessItem.ItemType.Text)
                {
                    if (symbol.ProcessMapTemplate.MinimumWidth < _boxMinWidth)
                    {
                        _boxMinWidth = symbol.ProcessMapTemplate.MinimumWidth;
                    }
                    if (symbol.ProcessMapTemplate.MinimumHeight < _boxMinHeight)
                    {
                        _boxMinHeight = symbol.ProcessMapTemplate.MinimumHeight;
                    }
                }
                // Frame and fill colours collapse to Color.Empty once any box differs from the
                // first, and stay Empty for the rest of the loop.
                if (boxFrameColor != Color.Empty &&
                    boxFrameColor != boxes[i].FrameColor)
                {
                    boxFrameColor = Color.Empty;
                }
                if (boxFillColor != Color.Empty &&
                    boxFillColor != boxes[i].FillColor)
                {
                    boxFillColor = Color.Empty;
                }
                // Rotation is enabled only when every item has RotateEnabled set: any mismatch
                // with the first forces false.
                if (boxRotateEnabled != symbol.RotateEnabled)
                {
                    boxRotateEnabled = false;
                }
                // Any angle differing from the first item's blanks the angle field.
                if (boxRotateAngle != symbol.RotateAngle)
                {
                    txtSymbolAppearancesAngle.Text = "";
                }
            }

            // 0 is the mixed-value marker, so a common width that really is 0 also shows as blank.
            if (boxWidth == 0f)
            {
                txtSymbolAppearancesWidth.Text = "";
            }
            else
            {
                txtSymbolAppearancesWidth.Text = boxWidth.ToString(FORMAT_STRING);
            }

            if (boxHeight == 0f)
            {
                txtSymbolAppearancesHeight.Text = "";
            }
            else
            {
                txtSymbolAppearancesHeight.Text = boxHeight.ToString(FORMAT_STRING);
            }

            // After the loop, symbol is the last box's item, so its Sizeable flag alone decides
            // whether the size fields are editable.
            txtSymbolAppearancesWidth.Enabled = symbol.Sizeable;
            txtSymbolAppearancesHeight.Enabled = symbol.Sizeable;

            colorPickerSymbolAppearancesBackcolor.SelectedColor = boxFillColor;
            colorPickerSymbolApperanceFrameColor.SelectedColor = boxFrameColor;

            if (boxRotateEnabled)
            {
                txtSymbolAppearancesAngle.Enabled = true;
            }
            else
            {
                txtSymbolAppearancesAngle.Enabled = false;
            }
        }

        /// <summary>
        /// Shows or hides the two text sections. The comment section moves to the top only when it
        /// is the sole visible one; in every other case it goes back to offset 136.
        /// </summary>
        private void SymbolTextVisible(bool titleVisible, bool commentVisible)
        {
            pnlPropertiesSymbolTitle.Visible = titleVisible;
            pnlPropertiesSymbolComment.Visible = commentVisible;
            if (titleVisible == false && commentVisible == true)
            {
                pnlPropertiesSymbolComment.Top = 0;
            }
            else
            {
                pnlPropertiesSymbolComment.Top = 136;
            }
        }
        #endregion

        #region Arrow panel

        /// <summary>
        /// Loads both arrow panels at once from one arrow. Width 0, 0.5 and 1 and the three arrow
        /// and text styles map to positions 0 to 2; other values leave the previous selection. Each
        /// changed index raises its handler, which writes the value back to the arrow, and the type
        /// handler also sets AutoRoute.
        /// </summary>
        private void LoadArrowPanel(MindFusion.Diagramming.WinForms.Arrow arrow)
        {
            if (arrow.PenWidth == 0)
            {
                cboArrowAppearancesSize.SelectedIndex = 0;
            }
            else if (arrow.PenWidth == 0.5f)
            {
                cboArrowAppearancesSize.SelectedIndex = 1;
            }
            else if (arrow.PenWidth == 1f)
            {
                cboArrowAppearancesSize.SelectedIndex = 2;
            }

            if (arrow.Style == ArrowStyle.Polyline)
            {
                cboArrowAppearancesType.SelectedIndex = 0;
            }
            else if (arrow.Style == ArrowStyle.Bezier)
            {
                cboArrowAppearancesType.SelectedIndex = 1;
            }
            else if (arrow.Style == ArrowStyle.Cascading)
            {
                cboArrowAppearancesType.SelectedIndex = 2;
            }

            // Line and text colours are loaded as stored; the picker handlers turn Color.Empty
            // into the configured line colour and black respectively.
            colorPickerArrowAppearancesLineColor.SelectedColor = arrow.PenColor;

            colorPickerArrowTextsColor.SelectedColor = arrow.TextColor;

            txtArrowText.Text = arrow.Text;
            txtArrowTextFont.Text = WorldToPoints(arrow.Font).ToString();
            if (arrow.TextStyle == ArrowTextStyle.Center)
            {
                cboArrowTextStyle.SelectedIndex = 0;
            }
            else if (arrow.TextStyle == ArrowTextStyle.Rotated)
            {
                cboArrowTextStyle.SelectedIndex = 1;
            }
            else if (arrow.TextStyle == ArrowTextStyle.OverLongestSegment)
            {
                cboArrowTextStyle.SelectedIndex = 2;
            }
        }

        #endregion

        /// <summary>
        /// Three configuration switches gate editing: ChangeColor governs the colour pickers and
        /// the thickness combo, ChangeFont the font fields and their dialog buttons, and
        /// ChangeAlignment only the symbol title and comment alignment combos, not
        /// cboTextAlignment.
        /// </summary>
        private void HandleEnabledFunctions()
        {
            colorPickerSymbolAppearancesBackcolor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerSymbolApperanceFrameColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerSymbolTextsTitleColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerSymbolTextsCommentColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerArrowAppearancesLineColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerArrowAppearancesLineColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerArrowTextsColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            colorPickerTextColor.Enabled = DataFactory.Instance.Configuration.ChangeColor;
            cboSymbolApperancesThickness.Enabled = DataFactory.Instance.Configuration.ChangeColor;

            txtSymbolTextsTitleFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            btnSymbolTextsTitleFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            txtSymbolTextsCommentFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            btnSymbolTextsCommentFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            txtArrowTextFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            btnArrowTextFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            textTextBoxFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;
            btnTextTextFont.Enabled = DataFactory.Instance.Configuration.ChangeFont;

            cboSymbolAlignment1.Enabled = DataFactory.Instance.Configuration.ChangeAlignment;
            cboSymbolAlignment2.Enabled = DataFactory.Instance.Configuration.ChangeAlignment;
        }

        /// <summary>
        /// Counts boxes whose Tag is exactly ProcessItem; a null array gives 0, null Tags are
        /// skipped, and since GetType is compared for equality, a subclass of ProcessItem is not
        /// counted.
        /// </summary>
        private int CountSelectedProcessItems(MindFusion.Diagramming.WinForms.Box[] boxes)
        {
            if (null == boxes)
            {
                return 0;
            }
            else
            {
                int counter = 0;
                foreach (MindFusion.Diagramming.WinForms.Box b in boxes)
                {
                    if (b.Tag != null && b.Tag.GetType() == typeof(ProcessItem))
                    {
                        counter++;
                    }
                }
                return counter;
            }
        }

        /// <summary>
        /// Multiplies the size by 8/3 and marks it as points, for display in font dialogs and text
        /// fields: a 3-unit world font becomes an 8-point font.
        /// </summary>
        private Font WorldToPoints(Font font)
        {
            return new Font(font.FontFamily, font.Size * 8.0f / 3.0f, font.Style, GraphicsUnit.Point,
                            font.GdiCharSet, font.GdiVerticalFont);
        }

        /// <summary>
        /// Inverse of WorldToPoints: multiplies by 3/8 and marks the size as world units, so a
        /// 12-point dialog choice is stored as 4.5. Converting back gives 12 again, so the
        /// displayed size matches the chosen one.
        /// </summary>
        private Font PointsToWorld(Font font)
        {
            return new Font(font.FontFamily, font.Size * 3.0f / 8.0f, font.Style, GraphicsUnit.World,
                            font.GdiCharSet, font.GdiVerticalFont);
        }

        #region Symbol Texts panel events

        /// <summary>
        /// Runs on every keystroke and on programmatic Text changes, writing the title straight to
        /// the ProcessItem in _box; _box must be set whenever this text box changes.
        /// </summary>
        private void txtSymbolTextsTitle_TextChanged(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            symbol.TitleText = txtSymbolTextsTitle.Text;
        }

        private void txtSymbolTextsComment_TextChanged(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            symbol.CommentText = txtSymbolTextsComment.Text;
        }
        
        /// <summary>
        /// Normalises the angle field: empty becomes "0", text float.Parse rejects cancels the
        /// focus change and selects the whole entry, zero becomes "0" because FORMAT_STRING would
        /// render it empty, and other values are reformatted, so "12.34" turns into "12.3".
        /// </summary>
        private void txtSymbolAppearancesAngle_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtSymbolAppearancesAngle.Text.Length == 0)
            {
                txtSymbolAppearancesAngle.Text = "0";
                return;
            }
            
            if (validateFloat(txtSymbolAppearancesAngle.Text) == false)
            {
                e.Cancel = true;
                txtSymbolAppearancesAngle.Select(0, txtSymbolAppearancesAngle.Text.Length);
                return;
            }
            if ((float)0.0 == float.Parse(txtSymbolAppearancesAngle.Text))
            {
                txtSymbolAppearancesAngle.Text = "0";
                return;
            }
            txtSymbolAppearancesAngle.Text = float.Parse(txtSymbolAppearancesAngle.Text).ToString(FORMAT_STRING);
        }

        /// <summary>
        /// Validated fires only when Validating did not cancel, so ResizeSymbol sees a parsed value
        /// in this field.
        /// </summary>
        private void txtSymbolAppearancesWidth_Validated(object sender, System.EventArgs e)
        {
            ResizeSymbol();
        }

        /// <summary>
        /// Same rules as the angle field. An emptied width becomes "0", and the following Validated
        /// call to ResizeSymbol raises that 0 to _boxMinWidth.
        /// </summary>
        private void txtSymbolAppearancesWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtSymbolAppearancesWidth.Text.Length == 0)
            {
                txtSymbolAppearancesWidth.Text = "0";
                return;
            }
            
            if (validateFloat(txtSymbolAppearancesWidth.Text) == false)
            {
                e.Cancel = true;
                txtSymbolAppearancesWidth.Select(0, txtSymbolAppearancesWidth.Text.Length);
                return;
            }
            if ((float)0.0 == float.Parse(txtSymbolAppearancesWidth.Text))
            {
                txtSymbolAppearancesWidth.Text = "0";
                return;
            }
            txtSymbolAppearancesWidth.Text = float.Parse(txtSymbolAppearancesWidth.Text).ToString(FORMAT_STRING);
        }

        private void txtSymbolAppearancesHeight_Validated(object sender, System.EventArgs e)
        {
            ResizeSymbol();
        }

        /// <summary>
        /// Mirrors the width validation; an emptied height becomes "0" and is raised to
        /// _boxMinHeight by ResizeSymbol.
        /// </summary>
        private void txtSymbolAppearancesHeight_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (txtSymbolAppearancesHeight.Text.Length == 0)
            {
                txtSymbolAppearancesHeight.Text = "0";
                return;
            }

            if (validateFloat(txtSymbolAppearancesHeight.Text) == false)
            {
                e.Cancel = true;
                txtSymbolAppearancesHeight.Select(0, txtSymbolAppearancesHeight.Text.Length);
                return;
            }
            if ((float)0.0 == float.Parse(txtSymbolAppearancesHeight.Text))
            {
                txtSymbolAppearancesHeight.Text = "0";
                return;
            }
            txtSymbolAppearancesHeight.Text = float.Parse(txtSymbolAppearancesHeight.Text).ToString(FORMAT_STRING);
        }

        /// <summary>
        /// Seeds the dialog with the title font in points, stores the chosen font back in world
        /// units and refreshes the display field; cancelling changes nothing.
        /// </summary>
        private void btnSymbolTextsTitleFont_Click(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog();
            fontDialog.Font = WorldToPoints(symbol.TitleFont);
            if (DialogResult.OK == fontDialog.ShowDialog())
            {
                symbol.TitleFont = PointsToWorld(fontDialog.Font);
                txtSymbolTextsTitleFont.Text = WorldToPoints(symbol.TitleFont).ToString();
            }
        }

        /// <summary>
        /// Comment counterpart of btnSymbolTextsTitleFont_Click, with the same point and world
        /// conversions.
        /// </summary>
        private void btnSymbolTextsCommentFont_Click(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog();
            fontDialog.Font = WorldToPoints(symbol.CommentFont);
            if (DialogResult.OK == fontDialog.ShowDialog())
            {
                symbol.CommentFont = PointsToWorld(fontDialog.Font);
                txtSymbolTextsCommentFont.Text = WorldToPoints(symbol.CommentFont).ToString();
            }
        }

        /// <summary>
        /// Swallows typed characters so the font field is changed through the dialog button instead
        /// of by typing.
        /// </summary>
        private void txtSymbolTextsTitleFont_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        private void txtSymbolTextsCommentFont_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            e.Handled = true;
        }

        #endregion

        #region Arrow Appearance panel events

        /// <summary>
        /// Writes the style chosen in the type combo to the arrow: Polyline turns AutoRoute off,
        /// Bezier and Cascading turn it on. Index -1 changes nothing.
        /// </summary>
        private void cboArrowAppearancesType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboArrowAppearancesType.SelectedIndex == 0)
            {
                _selectedArrow.Style = ArrowStyle.Polyline;
                _selectedArrow.AutoRoute = false;
            }
            else if (cboArrowAppearancesType.SelectedIndex == 1)
            {
                _selectedArrow.Style = ArrowStyle.Bezier;
                _selectedArrow.AutoRoute = true;
            }
            else if (cboArrowAppearancesType.SelectedIndex == 2)
            {
                _selectedArrow.Style = ArrowStyle.Cascading;
                _selectedArrow.AutoRoute = true;
            }
        }
        
        // Shows how an item in the comboboox will look.
        private void ComboBox_DrawItem(ComboBox lb, DrawItemEventArgs e)
        {
            System.Drawing.Rectangle recN = e.Bounds;
            recN.Inflate(-1, -1);

            System.Drawing.SolidBrush foreBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
            System.Drawing.Pen greenPen = new System.Drawing.Pen(System.Drawing.Color.Goldenrod);
            System.Drawing.SolidBrush backBrushL = new System.Drawing.SolidBrush(System.Drawing.Color.LightYellow);

            System.Drawing.StringFormat stringFormat = System.Drawing.StringFormat.GenericDefault;
            stringFormat.LineAlignment = System.Drawing.StringAlignment.Center;

            System.Drawing.SolidBrush backBrushW = new System.Drawing.SolidBrush(System.Drawing.Color.White);
            // Clears the item rectangle to white; cboArrowAppearances_DrawItem then paints the
            // arrow preview over it.
            e.Graphics.FillRectangle(backBrushW, e.Bounds);
            backBrushW.Dispose();
            foreBrush.Dispose();
            greenPen.Dispose();
            backBrushL.Dispose();
        }
        
        /// <summary>
        /// Paints each shape combo item as a small arrow picture rendered by the hidden chart. It
        /// needs ShowProperties to have created _ctrlHiddenFlowChart and LoadConnectors to have
        /// filled _selectableConnectors; e.Index is -1 when there is no item to draw, so that case
        /// returns.
        /// </summary>
        private void cboArrowAppearances_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            
            ComboBox_DrawItem((ComboBox)sender, e);

            // The chart background is light yellow only when the state is exactly NoFocusRect, and
            // white for every other state combination.
            if (e.State == DrawItemState.NoFocusRect)
            {
                _ctrlHiddenFlowChart.BackColor = Color.LightYellow;
            }
            else
            {
                _ctrlHiddenFlowChart.BackColor = Color.White;
            }

            _ctrlHiddenFlowChart.ClearAll();
            // Two hidden boxes 5 wide and 24 tall, spanning x -4 to 1 and 18 to 23, give a short
            // arrow between them; only its base and head sizes of 5 are set here, so the head
            // shape is the part that varies per item.
            Box box1 = _ctrlHiddenFlowChart.CreateBox(-4.0f, 1.0f, 5.0f, 24.0f);
            Box box2 = _ctrlHiddenFlowChart.CreateBox(18.0f, 1.0f, 5.0f, 24.0f);
            Arrow arrow = _ctrlHiddenFlowChart.CreateArrow(box1, box2);
            box1.Visible = false;
            box2.Visible = false;
            // e.Index is the combo position, which LoadConnectors kept equal to the index in
            // _selectableConnectors.
            arrow.ArrowHead = (MindFusion.Diagramming.WinForms.ArrowHead)_selectableConnectors[e.Index].Head;
            arrow.ArrowBaseSize = 5.0f;
            arrow.ArrowHeadSize = 5.0f;

            Bitmap theImage = _ctrlHiddenFlowChart.CreateImage();
            // A 26-pixel square from (1, 1) of the chart image is scaled into a 24-pixel square at
            // the item's left edge, 3 pixels above its top.
            Rectangle sourceRectangle = new Rectangle(1, 1, 26, 26);
            Rectangle destRectangle = new Rectangle(e.Bounds.Left, e.Bounds.Top - 3, 24, 24);
            e.Graphics.DrawImage(theImage, destRectangle, sourceRectangle, GraphicsUnit.Pixel);
            theImage.Dispose();
        }

        private void cboArrowAppearances_MeasureItem(object sender, System.Windows.Forms.MeasureItemEventArgs e)
        {
            // Fixes the height of each shape combo item at 20 pixels.
            e.ItemHeight = 20;
        }

        private void cboArrowAppearancesStartShape_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The Tag is saved before the shape changes, from both combos' current positions; a
            // position of -1 removes the base shape, otherwise the selectable connector at that
            // position supplies it.
            SaveArrowTagValue();
            if (cboArrowAppearancesStartShape.SelectedIndex < 0)
            {
                _selectedArrow.ArrowBase = MindFusion.Diagramming.WinForms.ArrowHead.None;
            }
            else
            {
                _selectedArrow.ArrowBase = (MindFusion.Diagramming.WinForms.ArrowHead)_selectableConnectors[cboArrowAppearancesStartShape.SelectedIndex].Head;
            }
        }

        private void cboArrowAppearances_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBox cbo = (ComboBox)sender;
            // Delete clears the selection; the SelectedIndexChanged handlers then save the tag and
            // set the base or head to None.
            if (e.KeyCode == Keys.Delete)
            {
                cbo.SelectedIndex = -1;
            }
        }
           
        /// <summary>
        /// Same as the start shape handler, but for the arrow's head: -1 sets ArrowHead to None.
        /// </summary>
        private void cboArrowAppearancesEndShape_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SaveArrowTagValue();
            if (cboArrowAppearancesEndShape.SelectedIndex < 0)
            {
                _selectedArrow.ArrowHead = MindFusion.Diagramming.WinForms.ArrowHead.None;
            }
            else
            {
                _selectedArrow.ArrowHead = (MindFusion.Diagramming.WinForms.ArrowHead)_selectableConnectors[cboArrowAppearancesEndShape.SelectedIndex].Head;
            }
        }

        #endregion

        #region Arrow Text panel events

        private void txtArrowText_TextChanged(object sender, System.EventArgs e)
        {
            // Copies the text to the arrow on every change, including the assignment made by
            // LoadArrowPanel.
            _selectedArrow.Text = txtArrowText.Text;
        }

        /// <summary>
        /// Seeds the dialog with the arrow font in points and stores the choice in world units;
        /// cancelling leaves the font as it was.
        /// </summary>
        private void btnArrowTextFont_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog();
            fontDialog.Font = WorldToPoints(_selectedArrow.Font);
            if (DialogResult.OK == fontDialog.ShowDialog())
            {
                _selectedArrow.Font = PointsToWorld(fontDialog.Font);
                txtArrowTextFont.Text = WorldToPoints(_selectedArrow.Font).ToString();
            } 
        }

        private void cboArrowTextStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Index -1 leaves the text style unchanged.
            if (cboArrowTextStyle.SelectedIndex == 0)
            {
                _selectedArrow.TextStyle = ArrowTextStyle.Center;
            }
            else if (cboArrowTextStyle.SelectedIndex == 1)
            {
                _selectedArrow.TextStyle = ArrowTextStyle.Rotated;
            }
            else if (cboArrowTextStyle.SelectedIndex == 2)
            {
                _selectedArrow.TextStyle = ArrowTextStyle.OverLongestSegment;
            }
            
        }

        #endregion

        /// <summary>
        /// Reports whether float.Parse accepts the text under the current culture; any exception it
        /// throws, including for null, counts as invalid.
        /// </summary>
        private bool validateFloat(string value)
        {
            try
            {
                float.Parse(value);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Wired to the angle field's Validated event, not TextChanged, so the angle is applied
        /// when focus leaves the field. Empty or unparsable text is ignored; otherwise the value
        /// goes to the ProcessItem of _box, or of every box in _boxes when _box is null.
        /// </summary>
        private void txtSymbolAppearancesAngle_TextChanged(object sender, System.EventArgs e)
        {
            if (txtSymbolAppearancesAngle.Text.Length == 0)
            {
                return;
            }

            try
            {
                float.Parse(txtSymbolAppearancesAngle.Text);
            }
            catch
            {
                return;
            }

            float angle = float.Parse(txtSymbolAppearancesAngle.Text);
            if (_box != null)
            {
                ProcessItem symbol = (ProcessItem)_box.Tag;
                symbol.RotateAngle = angle;
            }
            else if (_boxes != null)
            {
                for (int i = 0; i < _boxes.Length; i++)
                {
                    ProcessItem symbol = (ProcessItem)_boxes[i].Tag;
                    symbol.RotateAngle = angle;
                }
            }
        }

        /// <summary>
        /// Each edit of the rich text box re-saves the entire text panel to _box through
        /// SaveTextPanel, not just the text.
        /// </summary>
        private void textTextBox_TextChanged(object sender, System.EventArgs e)
        {
            if (_istextTextBoxEventsDisabled == false)
            {
                SaveTextPanel(_box);
            }
        }

        /// <summary>
        /// Seeds the dialog from the box's current font, keeps the chosen font in
        /// textTextBoxFont.Tag in world units where SaveTextPanel reads it, then saves straight
        /// away.
        /// </summary>
        private void btnTextTextFont_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.FontDialog fontDialog = new System.Windows.Forms.FontDialog();
            fontDialog.Font = WorldToPoints(_box.Font);
            if (DialogResult.OK == fontDialog.ShowDialog())
            {
                textTextBoxFont.Tag = PointsToWorld(fontDialog.Font);
                textTextBoxFont.Text = WorldToPoints((Font)textTextBoxFont.Tag).ToString();
                SaveTextPanel(_box);
            }
        }

        /// <summary>
        /// Runs on Validated. Text that does not parse, including an empty field, is replaced by
        /// "0" and this pass saves nothing; that 0 is written by the next SaveTextPanel call from
        /// any control.
        /// </summary>
        private void txtTextAngle_TextChanged(object sender, System.EventArgs e)
        {
            if (_istextTextBoxEventsDisabled == false)
            {
                try
                {
                    float.Parse(txtTextAngle.Text);
                }
                catch (Exception)
                {
                    txtTextAngle.Text = "0";
                    return;
                }
                SaveTextPanel(_box);
            }
        }

        /// <summary>
        /// Unlike the other text panel handlers it saves without checking the load flag.
        /// </summary>
        private void cboTextAlignment_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            SaveTextPanel(_box);
        }

        /// <summary>
        /// Builds a new vertically centred format from the title alignment combo and assigns it to
        /// the title text box of the item in _box; index -1 keeps the Near default.
        /// </summary>
        private void cboSymbolAlignment1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            if (cboSymbolAlignment1.SelectedIndex == 0)
            {
                stringFormat.Alignment = StringAlignment.Near;
            }
            else if (cboSymbolAlignment1.SelectedIndex == 1)
            {
                stringFormat.Alignment = StringAlignment.Center;
            }
            else if (cboSymbolAlignment1.SelectedIndex == 2)
            {
                stringFormat.Alignment = StringAlignment.Far;
            }
            symbol.TitleTextBox.TextFormat = stringFormat;
        }

        /// <summary>
        /// Comment counterpart of the title alignment handler, writing to the comment text box.
        /// </summary>
        private void cboSymbolAlignment2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            StringFormat stringFormat = new StringFormat();
            stringFormat.LineAlignment = StringAlignment.Center;
            if (cboSymbolAlignment2.SelectedIndex == 0)
            {
                stringFormat.Alignment = StringAlignment.Near;
            }
            else if (cboSymbolAlignment2.SelectedIndex == 1)
            {
                stringFormat.Alignment = StringAlignment.Center;
            }
            else if (cboSymbolAlignment2.SelectedIndex == 2)
            {
                stringFormat.Alignment = StringAlignment.Far;
            }
            symbol.CommentTextBox.TextFormat = stringFormat;
        }

        /// <summary>
        /// Maps the three thickness entries to pen widths 0, 0.5 and 1 on _box only; a
        /// multi-selection is not changed here.
        /// </summary>
        private void cboSymbolApperancesThickness_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSymbolApperancesThickness.SelectedIndex == 0)
            {
                _box.PenWidth = 0.0f;
            }
            else if (cboSymbolApperancesThickness.SelectedIndex == 1)
            {
                _box.PenWidth = 0.5f;
            }
            else if (cboSymbolApperancesThickness.SelectedIndex == 2)
            {
                _box.PenWidth = 1f;
            }
        }

        /// <summary>
        /// Maps the three size entries, labelled 1 to 3, to pen widths 0, 0.5 and 1 on the selected
        /// arrow.
        /// </summary>
        private void cboArrowAppearancesSize_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboArrowAppearancesSize.SelectedIndex == 0)
            {
                _selectedArrow.PenWidth = 0.0f;
            }
            else if (cboArrowAppearancesSize.SelectedIndex == 1)
            {
                _selectedArrow.PenWidth = 0.5f;
            }
            else if (cboArrowAppearancesSize.SelectedIndex == 2)
            {
                _selectedArrow.PenWidth = 1f;
            }
        }

        /// <summary>
        /// Color.Empty becomes the item's DefaultElementFrameColor, but only for a single box; with
        /// a multi-selection Empty is written to every box unchanged, and _boxes must then be
        /// non-null.
        /// </summary>
        private void colorPickerSymbolApperanceFrame_SelectedColorChanged(object sender, System.EventArgs e)
        {
            Color color = colorPickerSymbolApperanceFrameColor.SelectedColor;
            if (color == Color.Empty && _box != null)
            {
                ProcessItem symbol = (ProcessItem)_box.Tag;
                color = symbol.DefaultElementFrameColor;
            }
            if (_box != null)
            {
                _box.FrameColor = color;
            }
            else
            {
                for (int i = 0; i < _boxes.Length; i++)
                {
                    _boxes[i].FrameColor = color;
                }
            }
        }

        /// <summary>
        /// Fill colour counterpart of the frame handler, using DefaultElementFillColor for
        /// Color.Empty when a single box is selected.
        /// </summary>
        private void colorPickerSymbolAppearancesBackcolor_SelectedColorChanged(object sender, System.EventArgs e)
        {
            Color color = colorPickerSymbolAppearancesBackcolor.SelectedColor;
            if (color == Color.Empty && _box != null)
            {
                ProcessItem symbol = (ProcessItem)_box.Tag;
                color = symbol.DefaultElementFillColor;
            }
            if (_box != null)
            {
                _box.FillColor = color;
            }
            else
            {
                for (int i = 0; i < _boxes.Length; i++)
                {
                    _boxes[i].FillColor = color;
                }
            }
        }

        /// <summary>
        /// Color.Empty falls back to the item's DefaultTextColor before being applied to the title
        /// text box.
        /// </summary>
        private void colorPickerSymbolTextsTitleColor_SelectedColorChanged(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            Color color = colorPickerSymbolTextsTitleColor.SelectedColor;
            if (color == Color.Empty)
            {
                color = symbol.DefaultTextColor;
            }
            symbol.TitleTextBox.TextColor = color;
        }

        /// <summary>
        /// Same fallback, applied to the comment text box.
        /// </summary>
        private void colorPickerSymbolTextsCommentColor_SelectedColorChanged(object sender, System.EventArgs e)
        {
            ProcessItem symbol = (ProcessItem)_box.Tag;
            Color color = colorPickerSymbolTextsCommentColor.SelectedColor;
            if (color == Color.Empty)
            {
                color = symbol.DefaultTextColor;
            }
            symbol.CommentTextBox.TextColor = color;
        }

        /// <summary>
        /// Color.Empty falls back to the configured line colour; the colour is applied to the pen,
        /// the head pen and the fill, so line and arrowhead match.
        /// </summary>
        private void colorPickerArrowAppearancesLineColor_SelectedColorChanged(object sender, System.EventArgs e)
        {
            Color color = colorPickerArrowAppearancesLineColor.SelectedColor;
            if (color == Color.Empty)
            {
                color = ImageUtil.ParseColor(DataFactory.Instance.Configuration.LineColor);
            }
            _selectedArrow.PenColor = color;
            _selectedArrow.HeadPen.Color = color;
            _selectedArrow.FillColor = color;
        }

        /// <summary>
        /// Color.Empty is written as black.
        /// </summary>
        private void colorPickerArrowTextsColor_SelectedColorChanged(object sender, System.EventArgs e)
        {
            Color textcolor = colorPickerArrowTextsColor.SelectedColor;
            if (textcolor == Color.Empty)
            {
                textcolor = Color.Black;
            }
            _selectedArrow.TextColor = textcolor;
        }

        /// <summary>
        /// The picked colour reaches the box only through SaveTextPanel, which reads the picker
        /// itself.
        /// </summary>
        private void colorPickerTextColor_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_istextTextBoxEventsDisabled == false)
            {
                SaveTextPanel(_box);
            }
        }
    }
}
