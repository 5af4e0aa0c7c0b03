// Stand-in for the MindFusion diagram component (old FlowChart API): writes a FlowChart as XML (/Diagram/Boxes/Box[@Id], /Diagram/Arrows/Arrow, /Diagram/Groups/Group/MainObject[@Id], ...).
namespace MindFusion.Diagramming.Xml {
    using System;
    using System.Collections.Generic;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Linq;
    using MindFusion.Diagramming.WinForms;

    /// <summary>
    /// Boxes are numbered by their order in FlowChart.Boxes (Box/@Id); arrows and groups
    /// refer to nodes by those numbers.
    /// </summary>
    public class XmlWriter {
        private readonly FlowChart _chart;
        private readonly XmlWriterOptions _options = new XmlWriterOptions();

        /// <summary>Gives the text stored for each item's tag. Without a handler, a tag is written as Tag.ToString().</summary>
        public event SerializeTagEvent SerializeTag;

        public XmlWriter(FlowChart chart) {
            _chart = chart;
        }

        public XmlWriterOptions Options {
            get { return _options; }
        }

        /// <summary>Writes the diagram and flushes the writer.</summary>
        public void Write(System.Xml.XmlWriter writer) {
            Dictionary<Node, int> ids = new Dictionary<Node, int>();
            foreach (Node node in _chart.Boxes) {
                ids[node] = ids.Count;
            }
            if (_options.WriteXMLDecl) {
                writer.WriteStartDocument();
            }
            writer.WriteStartElement("Diagram");
            writer.WriteAttributeString("Version", "1");
            writer.WriteAttributeString("MeasureUnit", _chart.MeasureUnit.ToString());
            writer.WriteAttributeString("DocExtents", XmlFormat.Numbers(_chart.DocExtents.X, _chart.DocExtents.Y, _chart.DocExtents.Width, _chart.DocExtents.Height));

            writer.WriteStartElement("Boxes");
            foreach (Box box in _chart.Boxes) {
                StartItem(writer, "Box", box, ids[box]);
                WriteProperties(writer, box, XmlFormat.NodeProperties);
                WriteProperties(writer, box, XmlFormat.BoxProperties);
                if (box.Text.Length > 0) {
                    writer.WriteElementString("Text", box.Text);
                }
                if (box.Shape != null) {
                    WriteShape(writer, box.Shape);
                }
                WriteAnchors(writer, box.AnchorPattern);
                if (box.Image != null && _options.WriteImages) {
                    using (MemoryStream png = new MemoryStream()) {
                        box.Image.Save(png, ImageFormat.Png);
                        writer.WriteElementString("Image", Convert.ToBase64String(png.ToArray()));
                    }
                }
                EndItem(writer, box, box.Tag);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Arrows");
            for (int i = 0; i < _chart.Arrows.Count; i++) {
                Arrow arrow = _chart.Arrows[i];
                StartItem(writer, "Arrow", arrow, i);
                WriteProperties(writer, arrow, XmlFormat.ArrowProperties);
                if (arrow.Origin != null && ids.ContainsKey(arrow.Origin)) {
                    writer.WriteAttributeString("Origin", ids[arrow.Origin].ToString());
                }
                if (arrow.Destination != null && ids.ContainsKey(arrow.Destination)) {
                    writer.WriteAttributeString("Destination", ids[arrow.Destination].ToString());
                }
                writer.WriteAttributeString("OrgnAnchor", arrow.OrgnAnchor.ToString());
                writer.WriteAttributeString("DestAnchor", arrow.DestAnchor.ToString());
                writer.WriteAttributeString("Points", XmlFormat.Numbers(arrow.ControlPoints.SelectMany(p => new[] { p.X, p.Y }).ToArray()));
                if (arrow.Text.Length > 0) {
                    writer.WriteElementString("Text", arrow.Text);
                }
                EndItem(writer, arrow, arrow.Tag);
            }
            writer.WriteEndElement();

            writer.WriteStartElement("Groups");
            foreach (Group group in _chart.Groups.Where(g => ids.ContainsKey(g.MainObject))) {
                writer.WriteStartElement("Group");
                writer.WriteAttributeString("AutoDeleteItems", group.AutoDeleteItems.ToString());
                writer.WriteAttributeString("FollowMasterRotation", group.FollowMasterRotation.ToString());
                writer.WriteStartElement("MainObject");
                writer.WriteAttributeString("Id", ids[group.MainObject].ToString());
                writer.WriteEndElement();
                writer.WriteStartElement("Attachments");
                foreach (Group.Attachment a in group.Attachments.Where(a => ids.ContainsKey(a.Node))) {
                    writer.WriteStartElement("Attachment");
                    writer.WriteAttributeString("Kind", a.Proportional ? "Proportional" : "SideMiddle");
                    writer.WriteAttributeString("Values", XmlFormat.Numbers(a.Values));
                    writer.WriteElementString("Object", ids[a.Node].ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                EndItem(writer, group, group.Tag);
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
            if (_options.WriteXMLDecl) {
                writer.WriteEndDocument();
            }
            writer.Flush();
        }

        private static void StartItem(System.Xml.XmlWriter writer, string name, ChartObject item, int id) {
            writer.WriteStartElement(name);
            writer.WriteAttributeString("Id", id.ToString());
            writer.WriteAttributeString("ZIndex", item.ZIndex.ToString());
        }

        /// <summary>Writes the Tag element, when there is a handler or a tag, and closes the item.</summary>
        private void EndItem(System.Xml.XmlWriter writer, object item, object tag) {
            if (SerializeTag != null || tag != null) {
                SerializeTagArgs args = new SerializeTagArgs(item, tag, tag == null ? null : tag.ToString());
                if (SerializeTag != null) {
                    SerializeTag(this, args);
                }
                if (args.Representation != null) {
                    writer.WriteElementString("Tag", args.Representation);
                }
            }
            writer.WriteEndElement();
        }

        private static void WriteProperties<T>(System.Xml.XmlWriter writer, T item, XmlFormat.Property<T>[] properties) {
            foreach (XmlFormat.Property<T> property in properties) {
                string value = property.Get(item);
                if (value != null) {
                    writer.WriteAttributeString(property.Name, value);
                }
            }
        }

        private static void WriteShape(System.Xml.XmlWriter writer, ShapeTemplate shape) {
            writer.WriteStartElement("Shape");
            if (shape.Id != null) {
                writer.WriteAttributeString("Id", shape.Id);
            }
            writer.WriteAttributeString("FillMode", shape.FillMode.ToString());
            WriteElements(writer, "Outline", shape.Outline);
            WriteElements(writer, "Decorations", shape.Decorations);
            WriteElements(writer, "TextArea", shape.TextArea);
            writer.WriteEndElement();
        }

        private static void WriteElements(System.Xml.XmlWriter writer, string name, ElementTemplate[] elements) {
            writer.WriteStartElement(name);
            foreach (ElementTemplate element in elements) {
                writer.WriteStartElement(element.Kind);
                writer.WriteAttributeString("Values", XmlFormat.Numbers(element.Values));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void WriteAnchors(System.Xml.XmlWriter writer, AnchorPattern pattern) {
            if (pattern == null) {
                return;
            }
            writer.WriteStartElement("Anchors");
            foreach (AnchorPoint point in pattern.Points) {
                writer.WriteStartElement("Anchor");
                writer.WriteAttributeString("X", point.X.ToString());
                writer.WriteAttributeString("Y", point.Y.ToString());
                writer.WriteAttributeString("MarkStyle", point.MarkStyle.ToString());
                writer.WriteAttributeString("AllowIncoming", point.AllowIncoming.ToString());
                writer.WriteAttributeString("AllowOutgoing", point.AllowOutgoing.ToString());
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
