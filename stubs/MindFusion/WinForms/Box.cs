// Stand-in for the MindFusion diagram component (old FlowChart API): a node drawn as a rectangle or a custom shape, with text and image.
namespace MindFusion.Diagramming.WinForms {
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    public class Box : Node {
        internal static readonly Font DefaultFont = new Font("Arial", 3f, GraphicsUnit.World);

        private MindFusion.Drawing.Brush _brush;
        private Color _fillColor = Color.White;

        /// <summary>Makes a box with the chart's defaults. FlowChart.Add puts it on the chart.</summary>
        public Box(FlowChart flowChart) {
            Font = DefaultFont;
            TextColor = Color.Black;
            TextFormat = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            FrameColor = flowChart.BoxFrameColor;
            HandlesStyle = flowChart.BoxHandlesStyle;
            EnabledHandles = Handles.Standard | Handles.Rotate;
            ShadowColor = Color.Gray;
            if (flowChart.ShadowsStyle != ShadowsStyle.None) {
                ShadowOffsetX = flowChart.ShadowOffsetX;
                ShadowOffsetY = flowChart.ShadowOffsetY;
            }
            Printable = true;
            Expanded = true;
            Weight = 1;
        }

        /// <summary>Copies the look, text, tag and bounds of a box. The copy is on no chart and in no group.</summary>
        public Box(Box source) {
            CopyProperties(source);
            TextFormat = (StringFormat)source.TextFormat.Clone();
        }

        public BoxStyle Style { get; set; }

        /// <summary>The outline drawn when Style is Custom.</summary>
        public ShapeTemplate Shape { get; set; }

        public StringFormat TextFormat { get; set; }

        /// <summary>Setting it replaces the brush with this colour.</summary>
        public Color FillColor {
            get { return _fillColor; }
            set {
                _fillColor = value;
                _brush = null;
                Invalidate();
            }
        }

        /// <summary>Fills the box. A solid brush also sets FillColor.</summary>
        public MindFusion.Drawing.Brush Brush {
            get { return _brush ?? new MindFusion.Drawing.SolidBrush(_fillColor); }
            set {
                _brush = value;
                if (value is MindFusion.Drawing.SolidBrush) {
                    _fillColor = ((MindFusion.Drawing.SolidBrush)value).Color;
                }
                Invalidate();
            }
        }

        public Color FrameColor { get; set; }
        public float PenWidth { get; set; }
        public DashStyle PenDashStyle { get; set; }

        /// <summary>The frame pen, made of FrameColor, PenWidth and PenDashStyle; setting it sets those three.</summary>
        public MindFusion.Drawing.Pen Pen {
            get { return new MindFusion.Drawing.Pen(FrameColor, PenWidth) { DashStyle = PenDashStyle }; }
            set {
                FrameColor = value.Color;
                PenWidth = value.Width;
                PenDashStyle = value.DashStyle;
                Invalidate();
            }
        }

        public Color ShadowColor { get; set; }
        public float ShadowOffsetX { get; set; }
        public float ShadowOffsetY { get; set; }

        /// <summary>A transparent box draws neither fill nor frame, only its text.</summary>
        public bool Transparent { get; set; }

        /// <summary>When true the text turns with the box.</summary>
        public bool RotateContents { get; set; }
        public bool PolyTextLayout { get; set; }
        public HandlesStyle HandlesStyle { get; set; }
        public Handles EnabledHandles { get; set; }

        /// <summary>The link HtmlBuilder puts in the image map.</summary>
        public string HyperLink { get; set; }
        public string ToolTip { get; set; }
        public Image Image { get; set; }
        public ImageAlign ImageAlign { get; set; }
        public bool Expanded { get; set; }
        public bool Printable { get; set; }
        public float ShapeOrientation { get; set; }
        public float Weight { get; set; }

        internal override void Draw(Graphics g) {
            CustomDraw mode = chart != null ? chart.BoxCustomDraw : CustomDraw.None;
            if (mode != CustomDraw.Full) {
                DrawStandard(g);
            }
            if (mode != CustomDraw.None && chart != null) {
                GraphicsState state = g.Save();
                chart.RaiseDrawBox(new BoxDrawArgs(g, this));
                g.Restore(state);
            }
        }

        private void DrawStandard(Graphics g) {
            RectangleF r = BoundingRect;
            GraphicsState state = g.Save();
            ApplyRotation(g);
            bool custom = Style == BoxStyle.Custom && Shape != null;
            if (!Transparent) {
                using (GraphicsPath path = custom ? Shape.CreatePath(Shape.Outline, r) : RectanglePath(r)) {
                    if (ShadowColor.A > 0 && (ShadowOffsetX != 0 || ShadowOffsetY != 0)) {
                        g.TranslateTransform(ShadowOffsetX, ShadowOffsetY);
                        using (System.Drawing.SolidBrush shadow = new System.Drawing.SolidBrush(ShadowColor)) {
                            g.FillPath(shadow, path);
                        }
                        g.TranslateTransform(-ShadowOffsetX, -ShadowOffsetY);
                    }
                    using (System.Drawing.Brush fill = Brush.CreateGdiBrush(r)) {
                        g.FillPath(fill, path);
                    }
                    if (Image != null) {
                        DrawImage(g, r);
                    }
                    using (System.Drawing.Pen pen = Pen.CreateGdiPen()) {
                        g.DrawPath(pen, path);
                        if (custom) {
                            using (GraphicsPath decorations = Shape.CreatePath(Shape.Decorations, r)) {
                                g.DrawPath(pen, decorations);
                            }
                        }
                    }
                }
            }
            if (Text.Length > 0 && TextColor.A > 0) {
                if (!RotateContents) {
                    g.Restore(state);
                    state = g.Save();
                }
                RectangleF textRect = r;
                if (custom && Shape.TextArea.Length > 0) {
                    using (GraphicsPath area = Shape.CreatePath(Shape.TextArea, r)) {
                        textRect = area.GetBounds();
                    }
                }
                DrawText(g, Text, Font, TextColor, textRect, TextFormat);
            }
            g.Restore(state);
        }

        private void DrawImage(Graphics g, RectangleF r) {
            if (ImageAlign == ImageAlign.Stretch || Image.Width == 0 || Image.Height == 0) {
                g.DrawImage(Image, r);
                return;
            }
            float scale = Math.Min(r.Width / Image.Width, r.Height / Image.Height);
            float w = Image.Width * scale, h = Image.Height * scale;
            g.DrawImage(Image, r.X + (r.Width - w) / 2, r.Y + (r.Height - h) / 2, w, h);
        }

        private static GraphicsPath RectanglePath(RectangleF r) {
            GraphicsPath path = new GraphicsPath();
            path.AddRectangle(r);
            return path;
        }

        internal override void DrawSelection(Graphics g, float handleSize) {
            DrawHandles(g, handleSize, HandlesStyle);
        }
    }
}
