using System;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Diagramming.WinForms;
using ProcessMapEditor.Controls;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V2;
using ProcessMapEditor.Util;
using Se.AlteTec.Windows.Forms;
using ProcessMap = ProcessMapEditor.Data.V2.ProcessMap;
using ToolBar = Se.AlteTec.Windows.Forms.ToolBar;
using ToolBarButton = Se.AlteTec.Windows.Forms.ToolBarButton;
using ToolBarButtonClickEventArgs = Se.AlteTec.Windows.Forms.ToolBarButtonClickEventArgs;
using ToolBarButtonClickEventHandler = Se.AlteTec.Windows.Forms.ToolBarButtonClickEventHandler;

namespace ProcessMapEditor
{
    /// <summary>
    /// The map editor the edit page hosted: a chart showing the V2 map, the property panel
    /// following the selection, and a toolbar with save, clipboard, overview, the buttons the
    /// settings enable and one button for each configured symbol template. The host sets the
    /// incoming values, then calls InitiateControls and LoadProcessMap.
    /// </summary>
    public class ProcessMapControl : UserControl, IProcessMapControlCOMIncoming, IOuterContainer
    {
        private const string ToolBarKey = "/ProcessMapExtension/ProcessMapEditor/ToolBar/";

        private FlowChart ctrlFlowChart;
        private ProcessMapProperties ctrlProperties;
        private ToolBar ctrlToolBar;
        private Label lblLoading;
        private ToolBarButton btnSave;
        private ToolBarButton btnCut;
        private ToolBarButton btnCopy;
        private ToolBarButton btnPaste;
        private ToolBarButton btnOverview;
        private ToolBarButton btnRotate;
        private ColorPickerToolbarButton btnBackgroundColor;
        private ColorPickerToolbarButton btnTextColor;

        private ProcessMap _processMap;
        private bool _isChanged;
        private bool _isMapLoaded;
        private bool _isLoadingProperties;

        /// <summary>
        /// Raised after the map was saved; ProcessMapNewFilename then names the file it was saved
        /// to.
        /// </summary>
        public event SaveProcessEventHandler SaveProcess;

        #region IProcessMapControlCOMIncoming

        public int StartPageId { get; set; }

        public int StartWorkPageId { get; set; }

        public string OpenLink { get; set; }

        public string LinkTool { get; set; }

        public string LinkToolText { get; set; }

        public string LinkToolReturn { get; set; }

        public string ProcessMapOriginalFilename { get; set; }

        public string ProcessMapNewFilename { get; set; }

        public string LoadingMessage { get; set; }

        public string Language { get; set; }

        public string FormsAuthenticateCookieName { get; set; }

        public string FormsAuthenticateCookieValue { get; set; }

        public string FormsAuthenticateCookiePath { get; set; }

        public string FormsAuthenticateCookieDomain { get; set; }

        /// <summary>
        /// True after an edit with the mouse, the toolbar or the panel, until the map is saved or
        /// loaded again.
        /// </summary>
        public bool IsChanged
        {
            get { return _isChanged || ctrlFlowChart.Dirty; }
        }

        /// <summary>
        /// Reads the settings, the templates and the texts of the language through the web
        /// service, as the signed-in user of the cookie, and fills the toolbar.
        /// </summary>
        public void InitiateControls()
        {
            DataFactory.Instance.FormsAuthenticateCookieName = FormsAuthenticateCookieName;
            DataFactory.Instance.FormsAuthenticateCookieValue = FormsAuthenticateCookieValue;
            DataFactory.Instance.FormsAuthenticateCookiePath = FormsAuthenticateCookiePath;
            DataFactory.Instance.FormsAuthenticateCookieDomain = FormsAuthenticateCookieDomain;
            ProcessMapConfiguration configuration = DataFactory.Instance.Configuration;
            TranslateUtil translate = new TranslateUtil(DataFactory.Instance.ProcessMapService.GetLanguageData(Language), Language);
            ctrlProperties.Translate = translate;

            ctrlToolBar.Buttons.Clear();
            AddButton(btnSave, translate.Translate(ToolBarKey + "Save", "Save"));
            AddButton(btnCut, translate.Translate(ToolBarKey + "Cut", "Cut"));
            AddButton(btnCopy, translate.Translate(ToolBarKey + "Copy", "Copy"));
            AddButton(btnPaste, translate.Translate(ToolBarKey + "Paste", "Paste"));
            AddButton(btnOverview, translate.Translate(ToolBarKey + "Overview", "Overview"));
            if (configuration.ToolbarButtonChangeBackgroundColorEnabled)
            {
                btnBackgroundColor.AvailableColors = Se.AlteTec.Drawing.ImageUtil.ParseColors(configuration.EditorBackgroundColors);
                btnBackgroundColor.AutomaticButtonText = translate.Translate(ToolBarKey + "AutomaticLabel", "Automatic");
                AddButton(btnBackgroundColor, translate.Translate(ToolBarKey + "BackgroundColor", "Background colour"));
            }
            if (configuration.ToolbarButtonChangeTextColorEnabled)
            {
                btnTextColor.AvailableColors = Se.AlteTec.Drawing.ImageUtil.ParseColors(configuration.EditorTextColors);
                btnTextColor.AutomaticButtonText = translate.Translate(ToolBarKey + "AutomaticLabel", "Automatic");
                AddButton(btnTextColor, translate.Translate(ToolBarKey + "TextColor", "Text colour"));
            }
            if (configuration.ToolbarButtonRotateEnabled)
            {
                AddButton(btnRotate, translate.Translate(ToolBarKey + "Rotate", "Rotate"));
            }
            foreach (ProcessMapItemTemplate template in DataFactory.Instance.MapItemTemplates)
            {
                ToolBarButton button = new ToolBarButton();
                button.Tag = template;
                Bitmap icon = new Bitmap(16, 16);
                using (Graphics g = Graphics.FromImage(icon))
                {
                    template.SvgIconImage.SvgDocument.Render(g, new PointF(0, 0), new SizeF(16, 16));
                }
                button.Image = icon;
                AddButton(button, template.Name);
            }
            _processMap = new ProcessMap(ctrlFlowChart);
        }

        /// <summary>
        /// Loads the map of ProcessMapOriginalFilename through the web service; without a file
        /// name the chart stays empty for a new map.
        /// </summary>
        public void LoadProcessMap()
        {
            lblLoading.Text = LoadingMessage;
            lblLoading.Visible = true;
            lblLoading.Refresh();
            string xmlData = null;
            if (ProcessMapOriginalFilename != null && ProcessMapOriginalFilename.Length > 0)
            {
                xmlData = DataFactory.Instance.ProcessMapService.LoadProcessMap(ProcessMapOriginalFilename);
            }
            ctrlFlowChart.ClearAll();
            _isMapLoaded = _processMap.LoadMap(xmlData);
            ctrlFlowChart.Dirty = false;
            _isChanged = false;
            lblLoading.Visible = false;
            ShowSelection();
        }

        /// <summary>
        /// TRUE when the map cannot be edited as it is: its page cannot be read, the map has no
        /// file to be saved to, or it was not loaded (an old map the settings do not convert).
        /// </summary>
        public bool CheckStatus()
        {
            string xmlDefinition;
            try
            {
                xmlDefinition = new ProcessMapUtil().ProcessMapLoad_EPiServer(StartPageId, StartWorkPageId > 0 ? StartWorkPageId : -1);
            }
            catch (Exception)
            {
                return true;
            }
            string filename = ProcessMapNewFilename != null && ProcessMapNewFilename.Length > 0 ? ProcessMapNewFilename : ProcessMapOriginalFilename;
            return xmlDefinition == null || xmlDefinition.Length == 0 || filename == null || filename.Length == 0 || !_isMapLoaded;
        }

        #endregion

        public ProcessMapControl()
        {
            InitializeComponent();
            HookPropertyChanges(ctrlProperties);
        }

        private void InitializeComponent()
        {
            ctrlFlowChart = new FlowChart();
            ctrlProperties = new ProcessMapProperties();
            ctrlToolBar = new ToolBar();
            lblLoading = new Label();
            btnSave = new ToolBarButton();
            btnCut = new ToolBarButton();
            btnCopy = new ToolBarButton();
            btnPaste = new ToolBarButton();
            btnOverview = new ToolBarButton();
            btnRotate = new ToolBarButton();
            btnBackgroundColor = new ColorPickerToolbarButton();
            btnTextColor = new ColorPickerToolbarButton();
            SuspendLayout();
            // The buttons have no images: each shows a short text, its tooltip the whole name.
            btnSave.Text = "S";
            btnCut.Text = "X";
            btnCopy.Text = "C";
            btnPaste.Text = "V";
            btnOverview.Text = "O";
            btnRotate.Text = "R";
            btnBackgroundColor.ColorPickerToolbarButtonType = ColorPickerToolbarButtonTypes.Background;
            btnTextColor.ColorPickerToolbarButtonType = ColorPickerToolbarButtonTypes.Text;
            btnBackgroundColor.Text = "B";
            btnTextColor.Text = "A";
            ctrlToolBar.ButtonClick += new ToolBarButtonClickEventHandler(ctrlToolBar_ButtonClick);
            ctrlFlowChart.Dock = DockStyle.Fill;
            ctrlFlowChart.AutoScroll = true;
            ctrlFlowChart.SelectionChanged += new EventHandler(ctrlFlowChart_SelectionChanged);
            ctrlProperties.Dock = DockStyle.Right;
            ctrlProperties.Width = 240;
            lblLoading.Dock = DockStyle.Bottom;
            lblLoading.Visible = false;
            // The filling chart is added first, so it is laid out last in the room the others leave.
            Controls.Add(ctrlFlowChart);
            Controls.Add(ctrlProperties);
            Controls.Add(lblLoading);
            Controls.Add(ctrlToolBar);
            Size = new Size(900, 700);
            ResumeLayout(false);
        }

        private void AddButton(ToolBarButton button, string toolTipText)
        {
            button.ToolTipText = toolTipText;
            ctrlToolBar.Buttons.Add(button);
        }

        /// <summary>
        /// An edit in the panel changes the map: the chart is redrawn and the map counts as
        /// changed. The panel's own handlers run first, as they were added first.
        /// </summary>
        private void HookPropertyChanges(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is TextBoxBase)
                {
                    control.TextChanged += new EventHandler(ctrlProperties_Changed);
                    control.Validated += new EventHandler(ctrlProperties_Changed);
                }
                else if (control is ComboBox)
                {
                    ((ComboBox)control).SelectedIndexChanged += new EventHandler(ctrlProperties_Changed);
                }
                else if (control is ColorPickerButton)
                {
                    ((ColorPickerButton)control).SelectedColorChanged += new EventHandler(ctrlProperties_Changed);
                }
                HookPropertyChanges(control);
            }
        }

        private void ctrlProperties_Changed(object sender, EventArgs e)
        {
            if (!_isLoadingProperties)
            {
                _isChanged = true;
                ctrlFlowChart.Invalidate();
            }
        }

        private void ctrlFlowChart_SelectionChanged(object sender, EventArgs e)
        {
            ShowSelection();
        }

        /// <summary>
        /// Shows the panels of the one selected symbol or arrow, and none for several items. An
        /// arrow without the "start,end" connector tag the panel reads (one drawn with the mouse)
        /// gets the tag of its heads first.
        /// </summary>
        private void ShowSelection()
        {
            Box[] boxes = ctrlFlowChart.Selection.Boxes;
            Arrow[] arrows = ctrlFlowChart.Selection.Arrows;
            ctrlProperties.SelectedBoxes = boxes;
            ctrlProperties.SelectedBox = boxes.Length == 1 && arrows.Length == 0 ? boxes[0] : null;
            ctrlProperties.SelectedArrow = arrows.Length == 1 && boxes.Length == 0 ? arrows[0] : null;
            _isLoadingProperties = true;
            ctrlProperties.ClearProperties();
            if (ctrlProperties.SelectedBox != null)
            {
                ctrlProperties.ShowProperties(ProcessMapProperties.PropertyType.SymbolTextProperty);
                ctrlProperties.ShowProperties(ProcessMapProperties.PropertyType.SymbolAppearanceProperty);
            }
            else if (ctrlProperties.SelectedArrow != null)
            {
                Arrow arrow = ctrlProperties.SelectedArrow;
                if (!(arrow.Tag is string))
                {
                    arrow.Tag = ConnectorIndex(arrow.ArrowBase) + "," + ConnectorIndex(arrow.ArrowHead);
                }
                ctrlProperties.ShowProperties(ProcessMapProperties.PropertyType.ArrowTextProperty);
                ctrlProperties.ShowProperties(ProcessMapProperties.PropertyType.ArrowAppearanceProperty);
            }
            _isLoadingProperties = false;
        }

        private static int ConnectorIndex(ArrowHead head)
        {
            ProcessItemConnector[] connectors = ProcessItemConnector.ProcessItemConnectorArr;
            for (int i = 0; i < connectors.Length; i++)
            {
                if ((ArrowHead)connectors[i].Head == head)
                {
                    return i;
                }
            }
            return -1;
        }

        private void ctrlToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == btnSave)
            {
                SaveProcessMap();
                return;
            }
            if (e.Button == btnOverview)
            {
                new ProcessMapOverview(ctrlFlowChart).Show();
                return;
            }
            if (e.Button == btnCut)
            {
                ClipboardUtil.Cut(ctrlFlowChart);
            }
            else if (e.Button == btnCopy)
            {
                ClipboardUtil.Copy(ctrlFlowChart);
                return;
            }
            else if (e.Button == btnPaste)
            {
                ClipboardUtil.Paste(ctrlFlowChart);
            }
            else if (e.Button.Tag is ProcessMapItemTemplate)
            {
                AddSymbol((ProcessMapItemTemplate)e.Button.Tag);
            }
            else
            {
                foreach (Box box in ctrlFlowChart.Selection.Boxes)
                {
                    ChangeSymbol(e.Button, box, box.Tag as ProcessItem);
                }
            }
            _isChanged = true;
            ctrlFlowChart.Invalidate();
            ShowSelection();
        }

        /// <summary>
        /// Puts a symbol of the template at the top left of the visible part of the chart and
        /// selects it alone.
        /// </summary>
        private void AddSymbol(ProcessMapItemTemplate template)
        {
            PointF location = ctrlFlowChart.ClientToDoc(new Point(20, 20));
            ProcessItem item = new ProcessItem(ctrlFlowChart, template, location);
            ctrlFlowChart.Selection.Clear();
            ctrlFlowChart.Selection.AddObject(item.Box);
        }

        /// <summary>
        /// Rotates a symbol by 90 degrees, or gives it the colour of a colour button; "automatic"
        /// is the colour of the symbol's template.
        /// </summary>
        private void ChangeSymbol(ToolBarButton button, Box box, ProcessItem item)
        {
            if (item == null)
            {
                return;
            }
            if (button == btnRotate)
            {
                item.RotateAngle = (item.RotateAngle + 90) % 360;
            }
            else if (button == btnBackgroundColor)
            {
                box.FillColor = btnBackgroundColor.SelectedColor == Color.Empty ? item.DefaultElementFillColor : btnBackgroundColor.SelectedColor;
            }
            else if (button == btnTextColor && item.ProcessItemType == ProcessItem.ItemType.Text)
            {
                box.TextColor = btnTextColor.SelectedColor == Color.Empty ? Color.Black : btnTextColor.SelectedColor;
            }
            else if (button == btnTextColor)
            {
                Color color = btnTextColor.SelectedColor == Color.Empty ? item.DefaultTextColor : btnTextColor.SelectedColor;
                foreach (Box textBox in new Box[] { item.TitleTextBox, item.CommentTextBox })
                {
                    if (textBox != null)
                    {
                        textBox.TextColor = color;
                    }
                }
            }
        }

        /// <summary>
        /// Saves the map under ProcessMapNewFilename, or under the file it was loaded from, and
        /// tells the host.
        /// </summary>
        public void SaveProcessMap()
        {
            string filename = ProcessMapNewFilename != null && ProcessMapNewFilename.Length > 0 ? ProcessMapNewFilename : ProcessMapOriginalFilename;
            ProcessMapNewFilename = DataFactory.Instance.ProcessMapService.SaveProcessMap(filename, _processMap.SaveMap(), true);
            _isChanged = false;
            ShowSelection();
            if (SaveProcess != null)
            {
                SaveProcess();
            }
        }
    }
}
