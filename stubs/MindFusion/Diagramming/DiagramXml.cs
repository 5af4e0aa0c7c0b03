// Stand-in for the MindFusion diagram component (new Diagram API): saving and loading a diagram as XML.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Xml;

namespace MindFusion.Diagramming {
    /// <summary>
    /// Layout: &lt;Diagram Bounds ...&gt; with &lt;Nodes&gt;&lt;Node Id Bounds ...&gt;, &lt;Links&gt;&lt;Link Id
    /// Origin Destination Points ...&gt; and &lt;Groups&gt;&lt;Group MainItem&gt;&lt;Attached Id/&gt;.
    /// Ids are the items' positions in Items, so loading restores the drawing order. Each item's
    /// tag goes into its &lt;Tag&gt; child through the SerializeTag/DeserializeTag events; strings
    /// and primitive values are written by the diagram itself when no handler takes them.
    /// </summary>
    public partial class Diagram {
        public event EventHandler<SerializeTagEventArgs> SerializeTag;
        public event EventHandler<SerializeTagEventArgs> DeserializeTag;

        public string SaveToString() {
            XmlDocument document = new XmlDocument();
            SaveToXml(document);
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using (StringWriter text = new StringWriter(CultureInfo.InvariantCulture)) {
                using (XmlWriter writer = XmlWriter.Create(text, settings)) {
                    document.Save(writer);
                }
                return text.ToString();
            }
        }

        public void LoadFromString(string xml) {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(xml);
            LoadFromXml(document);
        }

        /// <summary>
        /// Replaces the contents of the document with this diagram.
        /// </summary>
        public void SaveToXml(XmlDocument document) {
            XmlPersistContext context = new XmlPersistContext(this, document);
            document.RemoveAll();
            XmlElement root = document.CreateElement("Diagram");
            document.AppendChild(root);
            root.SetAttribute("Bounds", XmlPersistContext.FloatsToString(Bounds.X, Bounds.Y, Bounds.Width, Bounds.Height));
            context.WriteText(root, "ToolTip", ToolTip);
            XmlElement nodes = context.AddChild(root, "Nodes");
            XmlElement links = context.AddChild(root, "Links");
            XmlElement groups = context.AddChild(root, "Groups");
            for (int id = 0; id < Items.Count; id++) {
                DiagramItem item = Items[id];
                XmlElement element = context.AddChild(item is DiagramLink ? links : nodes, item is DiagramLink ? "Link" : "Node");
                element.SetAttribute("Id", XmlConvert.ToString(id));
                if (item is DiagramNode) {
                    DiagramNode node = (DiagramNode)item;
                    element.SetAttribute("Bounds", XmlPersistContext.FloatsToString(node.Bounds.X, node.Bounds.Y, node.Bounds.Width, node.Bounds.Height));
                    element.SetAttribute("Transparent", XmlConvert.ToString(node.Transparent));
                }
                if (item is ShapeNode) {
                    element.SetAttribute("RotateText", XmlConvert.ToString(((ShapeNode)item).RotateText));
                    context.WriteShape(element, "Shape", ((ShapeNode)item).Shape);
                }
                if (item is DiagramLink) {
                    SaveLink((DiagramLink)item, element, context);
                }
                SaveItem(item, element, context);
            }
            foreach (Group group in Groups) {
                XmlElement element = context.AddChild(groups, "Group");
                element.SetAttribute("MainItem", XmlConvert.ToString(Items.IndexOf(group.MainItem)));
                foreach (DiagramNode node in group.AttachedNodes) {
                    context.AddChild(element, "Attached").SetAttribute("Id", XmlConvert.ToString(Items.IndexOf(node)));
                }
            }
        }

        /// <summary>
        /// Replaces the items of this diagram with those in the document.
        /// </summary>
        public void LoadFromXml(XmlDocument document) {
            XmlPersistContext context = new XmlPersistContext(this, document);
            XmlElement root = document.DocumentElement;
            if (root == null || root.Name != "Diagram") {
                throw new XmlException("The document holds no Diagram element.");
            }
            Items.Clear();
            Groups.Clear();
            Selection.Clear();
            SortedDictionary<int, DiagramItem> items = new SortedDictionary<int, DiagramItem>();
            Dictionary<DiagramItem, XmlElement> elements = new Dictionary<DiagramItem, XmlElement>();
            foreach (XmlElement element in root.SelectNodes("Nodes/Node")) {
                // Every Node element is rebuilt as a ShapeNode, whatever node class was saved. The
                // library records each item's class and restores that class.
                ShapeNode node = new ShapeNode();
                float[] b = XmlPersistContext.ParseFloats(element.GetAttribute("Bounds"));
                node.Bounds = new RectangleF(b[0], b[1], b[2], b[3]);
                node.Transparent = ReadBool(element, "Transparent", false);
                node.RotateText = ReadBool(element, "RotateText", false);
                node.Shape = context.ReadShape(element, "Shape") ?? Shape.FromId("Rectangle");
                LoadItem(node, element, context, items, elements);
            }
            foreach (XmlElement element in root.SelectNodes("Links/Link")) {
                DiagramLink link = new DiagramLink();
                link.Origin = Find(items, element, "Origin") as DiagramNode;
                link.Destination = Find(items, element, "Destination") as DiagramNode;
                float[] points = XmlPersistContext.ParseFloats(element.GetAttribute("Points"));
                for (int i = 0; i + 1 < points.Length; i += 2) {
                    link.ControlPoints.Add(new PointF(points[i], points[i + 1]));
                }
                link.HeadShape = context.ReadShape(element, "HeadShape");
                link.BaseShape = context.ReadShape(element, "BaseShape");
                link.HeadShapeSize = XmlConvert.ToSingle(element.GetAttribute("HeadShapeSize"));
                link.BaseShapeSize = XmlConvert.ToSingle(element.GetAttribute("BaseShapeSize"));
                LoadItem(link, element, context, items, elements);
            }
            foreach (DiagramItem item in items.Values) {
                Items.Add(item);
            }
            foreach (XmlElement element in root.SelectNodes("Groups/Group")) {
                DiagramItem main = Find(items, element, "MainItem");
                if (main != null) {
                    Group group = Factory.CreateGroup(main);
                    foreach (XmlElement attached in element.SelectNodes("Attached")) {
                        DiagramNode node = Find(items, attached, "Id") as DiagramNode;
                        if (node != null) {
                            group.AttachNode(node);
                        }
                    }
                }
            }
            float[] bounds = XmlPersistContext.ParseFloats(root.GetAttribute("Bounds"));
            if (bounds.Length == 4) {
                Bounds = new RectangleF(bounds[0], bounds[1], bounds[2], bounds[3]);
            }
            ToolTip = context.ReadText(root, "ToolTip");
            // Tags last, so handlers see the whole diagram.
            foreach (DiagramItem item in items.Values) {
                LoadTag(item, elements[item], context);
            }
        }

        private void SaveLink(DiagramLink link, XmlElement element, XmlPersistContext context) {
            if (link.Origin != null) {
                element.SetAttribute("Origin", XmlConvert.ToString(Items.IndexOf(link.Origin)));
            }
            if (link.Destination != null) {
                element.SetAttribute("Destination", XmlConvert.ToString(Items.IndexOf(link.Destination)));
            }
            List<float> points = new List<float>();
            foreach (PointF point in link.ControlPoints) {
                points.Add(point.X);
                points.Add(point.Y);
            }
            element.SetAttribute("Points", XmlPersistContext.FloatsToString(points.ToArray()));
            element.SetAttribute("HeadShapeSize", XmlConvert.ToString(link.HeadShapeSize));
            element.SetAttribute("BaseShapeSize", XmlConvert.ToString(link.BaseShapeSize));
            context.WriteShape(element, "HeadShape", link.HeadShape);
            context.WriteShape(element, "BaseShape", link.BaseShape);
        }

        private void SaveItem(DiagramItem item, XmlElement element, XmlPersistContext context) {
            element.SetAttribute("Visible", XmlConvert.ToString(item.Visible));
            element.SetAttribute("TextColor", XmlPersistContext.ColorToString(item.TextColor));
            element.SetAttribute("ShadowOffset", XmlPersistContext.FloatsToString(item.ShadowOffsetX, item.ShadowOffsetY));
            context.WriteText(element, "Text", item.Text);
            context.WriteText(element, "ToolTip", item.ToolTip);
            context.WriteText(element, "HyperLink", item.HyperLink);
            if (item.Font != null) {
                XmlElement font = context.AddChild(element, "Font");
                font.SetAttribute("Name", item.Font.FontFamily.Name);
                font.SetAttribute("Size", XmlConvert.ToString(item.Font.Size));
                font.SetAttribute("Style", item.Font.Style.ToString());
                font.SetAttribute("Unit", item.Font.Unit.ToString());
            }
            context.WriteBrush(element, "Brush", item.Brush);
            context.WriteBrush(element, "ShadowBrush", item.ShadowBrush);
            context.WritePen(element, "Pen", item.Pen);
            if (item.Tag == null) {
                return;
            }
            XmlElement tag = context.AddChild(element, "Tag");
            SerializeTagEventArgs args = new SerializeTagEventArgs(item, item.Tag, tag, context);
            if (SerializeTag != null) {
                SerializeTag(this, args);
            }
            if (!args.Handled) {
                if (item.Tag is string || item.Tag.GetType().IsPrimitive) {
                    tag.SetAttribute("Type", item.Tag.GetType().FullName);
                    tag.InnerText = Convert.ToString(item.Tag, CultureInfo.InvariantCulture);
                } else {
                    element.RemoveChild(tag);
                }
            }
        }

        private static void LoadItem(DiagramItem item, XmlElement element, XmlPersistContext context,
            SortedDictionary<int, DiagramItem> items, Dictionary<DiagramItem, XmlElement> elements) {
            item.Visible = ReadBool(element, "Visible", true);
            if (element.HasAttribute("TextColor")) {
                item.TextColor = XmlPersistContext.StringToColor(element.GetAttribute("TextColor"));
            }
            float[] shadow = XmlPersistContext.ParseFloats(element.GetAttribute("ShadowOffset"));
            if (shadow.Length == 2) {
                item.ShadowOffsetX = shadow[0];
                item.ShadowOffsetY = shadow[1];
            }
            item.Text = context.ReadText(element, "Text");
            item.ToolTip = context.ReadText(element, "ToolTip");
            item.HyperLink = context.ReadText(element, "HyperLink");
            XmlElement font = element["Font"];
            if (font != null) {
                item.Font = new Font(font.GetAttribute("Name"), XmlConvert.ToSingle(font.GetAttribute("Size")),
                    (FontStyle)Enum.Parse(typeof(FontStyle), font.GetAttribute("Style")),
                    (GraphicsUnit)Enum.Parse(typeof(GraphicsUnit), font.GetAttribute("Unit")));
            }
            item.Brush = context.ReadBrush(element, "Brush");
            item.ShadowBrush = context.ReadBrush(element, "ShadowBrush");
            item.Pen = context.ReadPen(element, "Pen");
            items.Add(XmlConvert.ToInt32(element.GetAttribute("Id")), item);
            elements.Add(item, element);
        }

        private void LoadTag(DiagramItem item, XmlElement element, XmlPersistContext context) {
            XmlElement tag = element["Tag"];
            if (tag == null) {
                return;
            }
            SerializeTagEventArgs args = new SerializeTagEventArgs(item, null, tag, context);
            if (DeserializeTag != null) {
                DeserializeTag(this, args);
            }
            if (!args.Handled && tag.HasAttribute("Type")) {
                Type type = Type.GetType(tag.GetAttribute("Type"));
                args.Tag = type != null ? Convert.ChangeType(tag.InnerText, type, CultureInfo.InvariantCulture) : tag.InnerText;
            }
            item.Tag = args.Tag;
        }

        private static DiagramItem Find(SortedDictionary<int, DiagramItem> items, XmlElement element, string attribute) {
            DiagramItem item;
            return element.HasAttribute(attribute) && items.TryGetValue(XmlConvert.ToInt32(element.GetAttribute(attribute)), out item) ? item : null;
        }

        private static bool ReadBool(XmlElement element, string attribute, bool defaultValue) {
            return element.HasAttribute(attribute) ? XmlConvert.ToBoolean(element.GetAttribute(attribute)) : defaultValue;
        }
    }

    /// <summary>
    /// The diagram and document an item or shape is saved to or loaded from.
    /// </summary>
    public class XmlPersistContext {
        public XmlPersistContext(Diagram diagram, XmlDocument document) {
            Diagram = diagram;
            XmlDocument = document;
        }

        public Diagram Diagram { get; private set; }
        public XmlDocument XmlDocument { get; private set; }

        internal XmlElement AddChild(XmlElement parent, string name) {
            XmlElement child = XmlDocument.CreateElement(name);
            parent.AppendChild(child);
            return child;
        }

        internal void WriteText(XmlElement parent, string name, string text) {
            if (text != null) {
                AddChild(parent, name).InnerText = text;
            }
        }

        internal string ReadText(XmlElement parent, string name) {
            XmlElement child = parent[name];
            return child != null ? child.InnerText : null;
        }

        /// <summary>
        /// A predefined shape is written as an attribute holding its id, any other as a child element.
        /// </summary>
        internal void WriteShape(XmlElement parent, string name, Shape shape) {
            if (shape == null) {
                return;
            }
            if (shape.IsPredefined) {
                parent.SetAttribute(name, shape.Id);
            } else {
                shape.SaveToXml(AddChild(parent, name), this);
            }
        }

        internal Shape ReadShape(XmlElement parent, string name) {
            if (parent.HasAttribute(name)) {
                return Shape.FromId(parent.GetAttribute(name));
            }
            XmlElement child = parent[name];
            if (child == null) {
                return null;
            }
            Shape shape = new Shape(null, FillMode.Winding);
            shape.LoadFromXml(child, this);
            return shape;
        }

        /// <summary>
        /// A solid brush is written as &lt;name Color="#AARRGGBB"/&gt;; null or other brushes write nothing.
        /// </summary>
        internal void WriteBrush(XmlElement parent, string name, MindFusion.Drawing.Brush brush) {
            MindFusion.Drawing.SolidBrush solid = brush as MindFusion.Drawing.SolidBrush;
            if (solid != null) {
                AddChild(parent, name).SetAttribute("Color", ColorToString(solid.Color));
            }
        }

        /// <summary>
        /// This always gives a solid brush, so gradient and other brush kinds do not survive a save
        /// and load here. The library keeps those brush kinds in its saved files.
        /// </summary>
        internal MindFusion.Drawing.Brush ReadBrush(XmlElement parent, string name) {
            XmlElement element = parent[name];
            return element != null ? new MindFusion.Drawing.SolidBrush(StringToColor(element.GetAttribute("Color"))) : null;
        }

        internal void WritePen(XmlElement parent, string name, MindFusion.Drawing.Pen pen) {
            if (pen != null) {
                XmlElement element = AddChild(parent, name);
                element.SetAttribute("Color", ColorToString(pen.Color));
                element.SetAttribute("Width", XmlConvert.ToString(pen.Width));
                element.SetAttribute("DashStyle", pen.DashStyle.ToString());
            }
        }

        internal MindFusion.Drawing.Pen ReadPen(XmlElement parent, string name) {
            XmlElement element = parent[name];
            if (element == null) {
                return null;
            }
            MindFusion.Drawing.Pen pen = new MindFusion.Drawing.Pen(StringToColor(element.GetAttribute("Color")), XmlConvert.ToSingle(element.GetAttribute("Width")));
            pen.DashStyle = (DashStyle)Enum.Parse(typeof(DashStyle), element.GetAttribute("DashStyle"));
            return pen;
        }

        internal static string ColorToString(Color color) {
            return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
        }

        internal static Color StringToColor(string text) {
            return Color.FromArgb(unchecked((int)uint.Parse(text.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture)));
        }

        internal static string FloatsToString(params float[] values) {
            return string.Join(" ", Array.ConvertAll(values, v => XmlConvert.ToString(v)));
        }

        internal static float[] ParseFloats(string text) {
            return Array.ConvertAll(text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), s => XmlConvert.ToSingle(s));
        }
    }
}
