// Stand-in for the MindFusion diagram component (old FlowChart API): the diagram control holding boxes, tables, arrows and groups.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Items are kept in document units (MeasureUnit, millimetres by default) and drawn in z-order. The mouse
    /// selects items, moves the selected nodes and, in BehaviorType.FlowChart, draws an arrow when dragged from
    /// a node that is not selected.
    /// </summary>
    public partial class FlowChart : ScrollableControl {
        private readonly List<ChartObject> _zOrder = new List<ChartObject>();
        private readonly List<Box> _boxes = new List<Box>();
        private readonly List<Arrow> _arrows = new List<Arrow>();
        private readonly List<Group> _groups = new List<Group>();
        private readonly Selection _selection;
        private readonly RoutingOptions _routingOptions = new RoutingOptions();
        private readonly UndoManager _undoManager = new UndoManager();
        private GraphicsUnit _measureUnit = GraphicsUnit.Millimeter;

        public event BoxCustomDraw DrawBox;

        public FlowChart() {
            _selection = new Selection(this);
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                     | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            BackColor = Color.White;
            DocExtents = new RectangleF(0, 0, 210, 297);
            AntiAlias = SmoothingMode.AntiAlias;
            ShadowsStyle = ShadowsStyle.OneLevel;
            ShadowOffsetX = ShadowOffsetY = 1;
            GridSizeX = GridSizeY = 4;
            GridColor = Color.Gray;
            ArrowHeadSize = ArrowBaseSize = ArrowIntermSize = 5;
            ArrowColor = ArrowFillColor = BoxFrameColor = Color.Black;
            ActiveMnpColor = Color.White;
            SelectAfterCreate = true;
            AllowUnconnectedArrows = true;
            Behavior = BehaviorType.FlowChart;
        }

        #region Settings

        /// <summary>The unit of all document coordinates. World is taken as Pixel.</summary>
        public GraphicsUnit MeasureUnit {
            get { return _measureUnit; }
            set {
                _measureUnit = value;
                Invalidate();
            }
        }

        /// <summary>The document area, in document units.</summary>
        public RectangleF DocExtents { get; set; }

        /// <summary>Whether the document grows to take in items outside DocExtents, when drawn or exported.</summary>
        public AutoSize AutoSizeDoc { get; set; }
        public CustomDraw BoxCustomDraw { get; set; }
        public SmoothingMode AntiAlias { get; set; }

        /// <summary>None keeps new boxes without shadow offsets; a box draws a shadow when it has an offset and a visible ShadowColor.</summary>
        public ShadowsStyle ShadowsStyle { get; set; }
        public float ShadowOffsetX { get; set; }
        public float ShadowOffsetY { get; set; }
        public bool ShowGrid { get; set; }

        /// <summary>Nodes moved with the mouse land on the grid.</summary>
        public bool AlignToGrid { get; set; }
        public float GridSizeX { get; set; }
        public float GridSizeY { get; set; }
        public GridStyle GridStyle { get; set; }
        public Color GridColor { get; set; }
        public bool Dirty { get; set; }
        public bool SelectAfterCreate { get; set; }
        public BehaviorType Behavior { get; set; }
        public HandlesStyle BoxHandlesStyle { get; set; }
        public HandlesStyle ArrowHandlesStyle { get; set; }
        public ShowAnchors ShowAnchors { get; set; }

        /// <summary>Arrows drawn with the mouse end at the nearest anchor point.</summary>
        public SnapToAnchor SnapToAnchor { get; set; }

        /// <summary>Defaults for new boxes and arrows.</summary>
        public Color BoxFrameColor { get; set; }
        public Color ArrowColor { get; set; }
        public Color ArrowFillColor { get; set; }
        public float ArrowHeadSize { get; set; }
        public float ArrowBaseSize { get; set; }

        // The settings below are stored only.
        public Color ActiveMnpColor { get; set; }
        public float ArrowIntermSize { get; set; }
        public ArrowCrossings ArrowCrossings { get; set; }
        public bool AllowSplitArrows { get; set; }
        public bool AllowUnanchoredArrows { get; set; }
        public bool AllowUnconnectedArrows { get; set; }
        public bool ArrowsSnapToBorders { get; set; }
        public bool SelectionOnTop { get; set; }
        public bool AllowInplaceEdit { get; set; }
        public Type DefaultControlType { get; set; }
        public RestrictToDoc RestrObjsToDoc { get; set; }

        public RoutingOptions RoutingOptions {
            get { return _routingOptions; }
        }

        public UndoManager UndoManager {
            get { return _undoManager; }
        }

        #endregion

        #region Items

        /// <summary>The boxes in the order they were added; the XML writer numbers them by this order.</summary>
        public ReadOnlyCollection<Box> Boxes {
            get { return _boxes.AsReadOnly(); }
        }

        public ReadOnlyCollection<Arrow> Arrows {
            get { return _arrows.AsReadOnly(); }
        }

        internal List<Group> Groups {
            get { return _groups; }
        }

        /// <summary>All items, the first drawn first.</summary>
        internal List<ChartObject> ZOrder {
            get { return _zOrder; }
        }

        public Selection Selection {
            get { return _selection; }
        }

        /// <summary>Puts a box, table or arrow on the chart, on top of the others.</summary>
        public void Add(ChartObject item, bool select = false) {
            if (item.chart == this) {
                return;
            }
            if (item.chart != null) {
                item.chart.DeleteObject(item);
            }
            item.chart = this;
            _zOrder.Add(item);
            if (item is Box) {
                _boxes.Add((Box)item);
            } else if (item is Arrow) {
                _arrows.Add((Arrow)item);
                if (((Arrow)item).ControlPoints.Count < 2) {
                    ((Arrow)item).UpdateEnds();
                }
            }
            if (select) {
                _selection.AddObject(item);
            }
            Dirty = true;
            Invalidate();
        }

        public Box CreateBox(float x, float y, float width, float height) {
            Box box = new Box(this);
            box.BoundingRect = new RectangleF(x, y, width, height);
            Add(box, SelectAfterCreate);
            return box;
        }

        public Arrow CreateArrow(Node origin, Node destination) {
            return CreateArrow(origin, -1, destination, -1);
        }

        /// <summary>An anchor index the node's pattern lacks makes that end meet the node's border.</summary>
        public Arrow CreateArrow(Node origin, int orgnAnchor, Node destination, int destAnchor) {
            Arrow arrow = new Arrow(this);
            arrow.Connect(origin, orgnAnchor, destination, destAnchor);
            Add(arrow, SelectAfterCreate);
            return arrow;
        }

        public Group CreateGroup(Node mainObject) {
            Group group = mainObject.SubordinateGroup ?? new Group(mainObject);
            if (!_groups.Contains(group)) {
                _groups.Add(group);
            }
            return group;
        }

        /// <summary>
        /// Removes an item. A node takes its arrows with it, and its group's attached nodes when the group's
        /// AutoDeleteItems is set.
        /// </summary>
        public void DeleteObject(ChartObject item) {
            if (item.chart != this) {
                return;
            }
            _zOrder.Remove(item);
            _selection.Objects.Remove(item);
            item.chart = null;
            Node node = item as Node;
            if (node != null) {
                _boxes.Remove(item as Box);
                foreach (Arrow arrow in _arrows.Where(a => a.Origin == node || a.Destination == node).ToArray()) {
                    DeleteObject(arrow);
                }
                node.Detach();
                Group group = node.SubordinateGroup;
                if (group != null) {
                    _groups.Remove(group);
                    node.SubordinateGroup = null;
                    foreach (Node attached in group.AttachedObjects.Cast<Node>()) {
                        group.Detach(attached);
                        if (group.AutoDeleteItems) {
                            DeleteObject(attached);
                        }
                    }
                }
            } else {
                _arrows.Remove(item as Arrow);
            }
            Dirty = true;
            Invalidate();
        }

        public void ClearAll() {
            foreach (ChartObject item in _zOrder) {
                item.chart = null;
            }
            _zOrder.Clear();
            _boxes.Clear();
            _arrows.Clear();
            _groups.Clear();
            _selection.Objects.Clear();
            Dirty = true;
            Invalidate();
        }

        internal void SetZIndex(ChartObject item, int index) {
            _zOrder.Remove(item);
            _zOrder.Insert(Math.Max(0, Math.Min(index, _zOrder.Count)), item);
            Invalidate();
        }

        internal void UpdateArrows(Node node) {
            foreach (Arrow arrow in _arrows) {
                if (arrow.Origin == node || arrow.Destination == node) {
                    arrow.UpdateEnds();
                }
            }
        }

        internal void RaiseDrawBox(BoxDrawArgs e) {
            if (DrawBox != null) {
                DrawBox(this, e);
            }
        }

        #endregion

        #region Document and drawing

        /// <summary>Pixels per document unit at 96 dpi.</summary>
        internal float PixelsPerUnit {
            get { return PixelsPer(_measureUnit, 96); }
        }

        /// <summary>Pixels per unit at the given resolution; World and Display count as pixels.</summary>
        internal static float PixelsPer(GraphicsUnit unit, float dpi) {
            return unit == GraphicsUnit.Millimeter ? dpi / 25.4f : unit == GraphicsUnit.Inch ? dpi : unit == GraphicsUnit.Point ? dpi / 72
                : unit == GraphicsUnit.Document ? dpi / 300 : 1;
        }

        /// <summary>The area the visible items cover, or an empty rectangle when there is none.</summary>
        internal RectangleF GetContentBounds(bool onlyVisible) {
            RectangleF bounds = RectangleF.Empty;
            foreach (ChartObject item in _zOrder) {
                if (item.Visible || !onlyVisible) {
                    RectangleF r = item.GetBounds();
                    bounds = bounds.IsEmpty ? r : RectangleF.Union(bounds, r);
                }
            }
            return bounds;
        }

        /// <summary>DocExtents, grown to the items as AutoSizeDoc says.</summary>
        internal RectangleF GetDocRect() {
            RectangleF doc = DocExtents;
            RectangleF content = GetContentBounds(true);
            if (AutoSizeDoc == WinForms.AutoSize.None || content.IsEmpty) {
                return doc;
            }
            if (AutoSizeDoc == WinForms.AutoSize.RightAndDown) {
                return RectangleF.FromLTRB(doc.Left, doc.Top, Math.Max(doc.Right, content.Right), Math.Max(doc.Bottom, content.Bottom));
            }
            return RectangleF.Union(doc, content);
        }

        /// <summary>Makes the document the items' bounds plus the margin on each side.</summary>
        public void FitDocToObjects(float margin, bool onlyVisible) {
            RectangleF content = GetContentBounds(onlyVisible);
            if (!content.IsEmpty) {
                content.Inflate(margin, margin);
                DocExtents = content;
                Invalidate();
            }
        }

        /// <summary>Converts a point of the control's client area into document coordinates.</summary>
        public PointF ClientToDoc(Point point) {
            return ClientToDocF(point);
        }

        private PointF ClientToDocF(PointF point) {
            RectangleF doc = GetDocRect();
            float ppu = PixelsPerUnit;
            return new PointF((point.X - AutoScrollPosition.X) / ppu + doc.X, (point.Y - AutoScrollPosition.Y) / ppu + doc.Y);
        }

        /// <summary>An image of the whole document, at 96 dpi, without selection marks.</summary>
        public Bitmap CreateImage() {
            RectangleF doc = GetDocRect();
            float ppu = PixelsPerUnit;
            Bitmap image = new Bitmap(Math.Max(1, (int)Math.Ceiling(doc.Width * ppu)), Math.Max(1, (int)Math.Ceiling(doc.Height * ppu)));
            image.SetResolution(96, 96);
            using (Graphics g = Graphics.FromImage(image)) {
                g.Clear(BackColor);
                Render(g, doc, false);
            }
            return image;
        }

        /// <summary>Draws the document with its top left corner at the graphics' origin.</summary>
        private void Render(Graphics g, RectangleF doc, bool interactive) {
            g.PageUnit = PixelsPerUnit == 1 ? GraphicsUnit.Pixel : _measureUnit;
            g.SmoothingMode = AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            g.TranslateTransform(-doc.X, -doc.Y);
            if (ShowGrid && GridSizeX > 0 && GridSizeY > 0) {
                DrawGrid(g, doc);
            }
            foreach (ChartObject item in _zOrder.ToArray()) {
                if (item.Visible) {
                    item.Draw(g);
                }
            }
            if (!interactive) {
                return;
            }
            float handle = 6 / PixelsPerUnit;
            foreach (ChartObject item in _selection.Objects) {
                item.DrawSelection(g, handle);
            }
            foreach (Node node in _zOrder.OfType<Node>()) {
                if (ShowAnchors == ShowAnchors.Always || (ShowAnchors == ShowAnchors.Auto && node.Selected)) {
                    node.DrawAnchors(g, handle / 2);
                }
            }
            if (_dragMode == DragMode.Link) {
                using (System.Drawing.Pen pen = new System.Drawing.Pen(ArrowColor, 0) { DashStyle = DashStyle.Dash }) {
                    g.DrawLine(pen, _dragStart, _dragPoint);
                }
            }
        }

        private void DrawGrid(Graphics g, RectangleF doc) {
            float dot = 1 / PixelsPerUnit;
            using (System.Drawing.Pen pen = new System.Drawing.Pen(GridColor, 0))
            using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(GridColor)) {
                float startX = (float)Math.Ceiling(doc.Left / GridSizeX) * GridSizeX;
                float startY = (float)Math.Ceiling(doc.Top / GridSizeY) * GridSizeY;
                for (float x = startX; x <= doc.Right; x += GridSizeX) {
                    if (GridStyle == GridStyle.Lines) {
                        g.DrawLine(pen, x, doc.Top, x, doc.Bottom);
                        continue;
                    }
                    for (float y = startY; y <= doc.Bottom; y += GridSizeY) {
                        g.FillRectangle(brush, x, y, dot, dot);
                    }
                }
                for (float y = startY; GridStyle == GridStyle.Lines && y <= doc.Bottom; y += GridSizeY) {
                    g.DrawLine(pen, doc.Left, y, doc.Right, y);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            RectangleF doc = GetDocRect();
            float ppu = PixelsPerUnit;
            Size size = new Size((int)Math.Ceiling(doc.Width * ppu), (int)Math.Ceiling(doc.Height * ppu));
            if (AutoScroll && AutoScrollMinSize != size) {
                AutoScrollMinSize = size;
            }
            e.Graphics.Clear(BackColor);
            e.Graphics.TranslateTransform(AutoScrollPosition.X / ppu, AutoScrollPosition.Y / ppu);
            Render(e.Graphics, doc, true);
            base.OnPaint(e);
        }

        #endregion
    }
}
