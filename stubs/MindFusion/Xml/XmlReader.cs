// Stand-in for the MindFusion diagram component (old FlowChart API): reads the XML that XmlWriter writes back into a FlowChart.
namespace MindFusion.Diagramming.Xml {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using MindFusion.Diagramming.WinForms;

    /// <summary>Replaces the chart's items with those of the XML. Elements and attributes it does not know are skipped.</summary>
    public class XmlReader {
        private readonly FlowChart _chart;

        /// <summary>Turns each stored tag text back into a tag. Without a handler, the text itself becomes the tag.</summary>
        public event SerializeTagEvent DeserializeTag;

        public XmlReader(FlowChart chart) {
            _chart = chart;
        }

        public void Read(Stream stream) {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(stream);
            XmlElement root = document.DocumentElement;
            if (root.Name != "Diagram") {
                throw new XmlException("The XML holds no diagram: its root element is " + root.Name + ".");
            }
            _chart.ClearAll();
            if (root.HasAttribute("MeasureUnit")) {
                _chart.MeasureUnit = XmlFormat.Parse<GraphicsUnit>(root.GetAttribute("MeasureUnit"));
            }
            if (root.HasAttribute("DocExtents")) {
                float[] v = XmlFormat.ParseNumbers(root.GetAttribute("DocExtents"));
                _chart.DocExtents = new RectangleF(v[0], v[1], v[2], v[3]);
            }
            Dictionary<string, Node> nodes = new Dictionary<string, Node>();
            List<KeyValuePair<int, ChartObject>> zOrder = new List<KeyValuePair<int, ChartObject>>();

            foreach (XmlElement e in Items(root, "Boxes", "Box")) {
                Box box = new Box(_chart);
                ReadProperties(e, box, XmlFormat.NodeProperties);
                ReadProperties(e, box, XmlFormat.BoxProperties);
                box.Text = e["Text"] != null ? e["Text"].InnerText : "";
                if (e["Shape"] != null) {
                    box.Shape = ReadShape(e["Shape"]);
                }
                box.AnchorPattern = ReadAnchors(e["Anchors"]);
                if (e["Image"] != null) {
                    using (MemoryStream png = new MemoryStream(Convert.FromBase64String(e["Image"].InnerText)))
                    using (Image image = Image.FromStream(png)) {
                        box.Image = new Bitmap(image);
                    }
                }
                AddItem(box, e, nodes, zOrder);
            }
            foreach (XmlElement e in Items(root, "Arrows", "Arrow")) {
                Arrow arrow = new Arrow(_chart);
                ReadProperties(e, arrow, XmlFormat.ArrowProperties);
                arrow.Text = e["Text"] != null ? e["Text"].InnerText : "";
                arrow.Connect(FindNode(nodes, e.GetAttribute("Origin")), Int(e, "OrgnAnchor"),
                              FindNode(nodes, e.GetAttribute("Destination")), Int(e, "DestAnchor"));
                float[] points = XmlFormat.ParseNumbers(e.GetAttribute("Points"));
                if (points.Length >= 4) {
                    arrow.ControlPoints.Clear();
                    for (int i = 0; i + 1 < points.Length; i += 2) {
                        arrow.ControlPoints.Add(new PointF(points[i], points[i + 1]));
                    }
                }
                AddItem(arrow, e, null, zOrder);
            }
            foreach (XmlElement e in Items(root, "Groups", "Group")) {
                Node main = e["MainObject"] == null ? null : FindNode(nodes, e["MainObject"].GetAttribute("Id"));
                if (main == null) {
                    continue;
                }
                Group group = _chart.CreateGroup(main);
                group.AutoDeleteItems = e.GetAttribute("AutoDeleteItems") == bool.TrueString;
                group.FollowMasterRotation = e.GetAttribute("FollowMasterRotation") == bool.TrueString;
                foreach (XmlElement a in Items(e, "Attachments", "Attachment")) {
                    Node node = a["Object"] == null ? null : FindNode(nodes, a["Object"].InnerText);
                    if (node != null) {
                        group.Attach(node, a.GetAttribute("Kind") == "Proportional", XmlFormat.ParseNumbers(a.GetAttribute("Values")));
                    }
                }
                ReadTag(e, group, t => group.Tag = t);
            }

            foreach (KeyValuePair<int, ChartObject> item in zOrder.OrderBy(p => p.Key)) {
                item.Value.ZTop();
            }
            _chart.Dirty = false;
            _chart.Invalidate();
        }

        private static IEnumerable<XmlElement> Items(XmlElement root, string listName, string itemName) {
            XmlElement list = root[listName];
            return list == null ? Enumerable.Empty<XmlElement>() : list.ChildNodes.OfType<XmlElement>().Where(e => e.Name == itemName);
        }

        private void AddItem(ChartObject item, XmlElement e, Dictionary<string, Node> nodes, List<KeyValuePair<int, ChartObject>> zOrder) {
            _chart.Add(item);
            if (nodes != null) {
                nodes[e.GetAttribute("Id")] = (Node)item;
            }
            zOrder.Add(new KeyValuePair<int, ChartObject>(Int(e, "ZIndex"), item));
            ReadTag(e, item, t => item.Tag = t);
        }

        private void ReadTag(XmlElement e, object item, Action<object> setTag) {
            XmlElement tag = e["Tag"];
            if (tag == null) {
                return;
            }
            if (DeserializeTag != null) {
                DeserializeTag(this, new SerializeTagArgs(item, null, tag.InnerText));
            } else {
                setTag(tag.InnerText);
            }
        }

        private static Node FindNode(Dictionary<string, Node> nodes, string id) {
            Node node;
            return nodes.TryGetValue(id, out node) ? node : null;
        }

        private static int Int(XmlElement e, string name) {
            return e.HasAttribute(name) ? int.Parse(e.GetAttribute(name)) : -1;
        }

        private static void ReadProperties<T>(XmlElement e, T item, XmlFormat.Property<T>[] properties) {
            foreach (XmlFormat.Property<T> property in properties) {
                if (e.HasAttribute(property.Name)) {
                    property.Set(item, e.GetAttribute(property.Name));
                }
            }
        }

        private static ShapeTemplate ReadShape(XmlElement e) {
            return new ShapeTemplate(ReadElements(e["Outline"]), ReadElements(e["Decorations"]), ReadElements(e["TextArea"]),
                                     XmlFormat.Parse<FillMode>(e.GetAttribute("FillMode")), e.HasAttribute("Id") ? e.GetAttribute("Id") : null);
        }

        private static ElementTemplate[] ReadElements(XmlElement list) {
            if (list == null) {
                return new ElementTemplate[0];
            }
            return list.ChildNodes.OfType<XmlElement>()
                .Select(e => ElementTemplate.Create(e.Name, XmlFormat.ParseNumbers(e.GetAttribute("Values")))).ToArray();
        }

        private static AnchorPattern ReadAnchors(XmlElement list) {
            if (list == null) {
                return null;
            }
            AnchorPattern pattern = new AnchorPattern();
            foreach (XmlElement e in list.ChildNodes.OfType<XmlElement>().Where(c => c.Name == "Anchor")) {
                pattern.Points.Add(new AnchorPoint(short.Parse(e.GetAttribute("X")), short.Parse(e.GetAttribute("Y"))) {
                    MarkStyle = XmlFormat.Parse<MarkStyle>(e.GetAttribute("MarkStyle")),
                    AllowIncoming = e.GetAttribute("AllowIncoming") == bool.TrueString,
                    AllowOutgoing = e.GetAttribute("AllowOutgoing") == bool.TrueString
                });
            }
            return pattern;
        }
    }
}
