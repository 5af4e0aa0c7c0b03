/*
 * Tests how ProcessMapItemTemplate.Load turns template XML into objects. The xsi:type attribute
 * picks the subclass, an unknown type falls back to the base class with its defaults, and a root
 * element of another name gives null. It also round-trips templates through XmlSerializer inside a
 * larger document, checking that the data survive and that the reader stops at the template's end
 * tag.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Templates;
using Xunit;

namespace Se.Tests.ProcessMapEditorData
{
    public class TemplateTests
    {
        /// <summary>
        /// Load takes a file path, so the XML is written to a temporary file with a declaration in
        /// front; finally deletes the file after Load has returned.
        /// </summary>
        private static ProcessMapItemTemplate Load(string xml)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<?xml version=\"1.0\"?>" + xml);
            try
            {
                return ProcessMapItemTemplate.Load(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Minimal template of the given xsi:type with id 5 and no child elements, used to check
        /// which class each type name yields.
        /// </summary>
        private static string Kind(string type) =>
            "<ProcessMapItemTemplate xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:type=\"" + type + "\" templateId=\"5\" name=\"N\"/>";

        [Fact]
        public void EachKindOfTemplateFileLoads()
        {
            // Uses the same template XML the MapServer sends, here with links disabled.
            SvgSymbolTemplate symbol = Assert.IsType<SvgSymbolTemplate>(Load(MapServer.Template(7, "s.svg", linksDisabled: true)));
            Assert.Equal((7, "T7", 100, 50, true, true), (symbol.Id, symbol.Name, symbol.Width, symbol.Height, symbol.Resizable, symbol.LinksDisabled));
            Assert.Equal(("s.svg", "s.svg"), (symbol.SvgIconImage.ImageName, symbol.SvgImage.ImageName));
            Assert.Equal(new[] { ProcessMapItemConnectorTypes.Up, ProcessMapItemConnectorTypes.Down },
                symbol.Connectors.Cast<ProcessMapItemConnector>().Select(c => c.ConnectorType).ToArray());
            Assert.Equal(("comment", "title"), (symbol.TextInfo.TextSvgBoundsId, symbol.TitleInfo.TextSvgBoundsId));
            Assert.Equal(("Rubrik", "Comment"), (symbol.TitleInfo.Title.GetValueByLanguage("sv", null), symbol.TextInfo.Title.GetValueByLanguage("en", null)));
            // The font text Arial,8 is read as an 8-point font.
            Assert.Equal(8, symbol.TitleInfo.Font.Size);

            Assert.IsType<ConnectableTemplate>(Load(Kind("ConnectableTemplate")));
            Assert.IsType<SvgBackgroundSymbolTemplate>(Load(Kind("SvgBackgroundSymbolTemplate")));
            Assert.IsType<SwimlaneTemplate>(Load(Kind("SwimlaneTemplate")));
            // An xsi:type that names no template class still loads, as the base class.
            ProcessMapItemTemplate plain = Load(Kind("Other"));
            Assert.Equal(typeof(ProcessMapItemTemplate), plain.GetType());
            // Values absent from the XML come out as -1 links, routing affected and an unbounded
            // maximum width.
            Assert.Equal((5, -1, true, int.MaxValue), (plain.Id, plain.MaxNoOfLinks, plain.AffectRouting, plain.MaximumWidth));
            // A root element not named ProcessMapItemTemplate gives null rather than an exception.
            Assert.Null(Load("<Other/>"));
        }

        [Fact]
        public void TemplateRoundTripsThroughXmlSerializer()
        {
            // This overload reads from an XmlReader rather than from a file.
            ProcessMapItemTemplate symbol = ProcessMapItemTemplate.Load(new XmlTextReader(new StringReader(MapServer.Template(7, "s.svg"))));
            SvgSymbolTemplate back = RoundTrip((SvgSymbolTemplate)symbol);
            Assert.Equal(("T7", 2, "s.svg", "Rubrik", "title"),
                (back.Name, back.Connectors.Count, back.SvgImage.ImageName, back.TitleInfo.Title.GetValueByLanguage("sv", null), back.TitleInfo.TextSvgBoundsId));
            // Connector 2 was placed at y=50 in the source XML.
            Assert.Equal(50, back.Connectors[1].Y);

            // A template without images, as sent and read back through the base type.
            ProcessMapItemTemplate plain = new ProcessMapItemTemplate { Id = 3, Name = "Plain", MaximumWidth = 400, MinimumWidth = 20 };
            ProcessMapItemTemplate plainBack = RoundTrip(plain);
            Assert.Equal(typeof(ProcessMapItemTemplate), plainBack.GetType());
            // A null SvgIconImage stays null after the round trip.
            Assert.Equal((3, "Plain", 400, 20, null), (plainBack.Id, plainBack.Name, plainBack.MaximumWidth, plainBack.MinimumWidth, plainBack.SvgIconImage));
        }

        private static T RoundTrip<T>(T template)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            StringWriter writer = new StringWriter();
            // Serializing to a StringWriter writes an XML declaration, which is cut off below
            // because it cannot appear inside the list element.
            serializer.Serialize(writer, template);
            // Followed by a sibling, so the reader must stop at the template's own end tag.
            string xml = "<list>" + writer.ToString().Substring(writer.ToString().IndexOf("?>") + 2) + "<next/></list>";
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            // Moves the reader onto the template element so Deserialize starts there.
            reader.ReadStartElement("list");
            T back = (T)serializer.Deserialize(reader);
            // After Deserialize the reader must sit on the sibling, neither inside the template
            // nor past the sibling.
            Assert.Equal("next", reader.LocalName);
            return back;
        }
    }
}
