/*
 * Checks that item templates keep their settings through XML in three ways. A default template is
 * written to a template file and read back. Templates and settings travel inside an InitObject
 * serialized the way a service would send it. A shape is read in the service's XML namespace. Each
 * test compares chosen fields of the read copy with what was set, or with the default template's
 * values.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using MindFusion.Diagramming;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.V3;
using Xunit;

namespace Se.Tests.ProcessMapEditorDataV3
{
    public class TemplateTests
    {
        [Fact]
        public void TheDefaultTemplateSurvivesTheTemplateFile()
        {
            // Brush and Shadow are changed from their defaults, so the read copy shows that they
            // were written and not just defaulted.
            ProcessMapItemTemplate template = Templates.DefaultTemplate;
            template.Brush = new MindFusion.Drawing.SolidBrush(Color.FromArgb(128, 10, 20, 30));
            template.Shadow = true;

            // GetTempFileName creates an empty file at a fresh path, and finally removes it
            // whether or not an assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                TemplateSerializer.SerializeTemplate(path, template);
                ProcessMapItemTemplate read = TemplateSerializer.DeSerializeTemplate(path);

                Assert.Equal(9999, read.ZLayer);
                Assert.True(read.Shadow);
                Assert.Equal("Standardmall", read.NameDictionary["sv"]);
                Assert.Equal("Default template", read.NameDictionary["en"]);
                // An alpha of 128 checks that transparency survives, not only the RGB parts.
                Assert.Equal(Color.FromArgb(128, 10, 20, 30), ((MindFusion.Drawing.SolidBrush)read.Brush).Color);
                ElementTemplate[] outline = read.ShapePlaceholder.Shape.Outline;
                Assert.Equal(4, outline.Length);
                Assert.Equal(System.Drawing.Drawing2D.DashStyle.Dash, outline[0].DashStyle);
                // Colors are compared by ToArgb because Color equality also weighs whether a color
                // is named; Color.Gray is named, while a color read back from XML may not be.
                Assert.Equal(Color.Gray.ToArgb(), outline[0].Color.ToArgb());
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void AnInitObjectCarriesSettingsTemplatesAndMap()
        {
            // Each read of Templates.DefaultTemplate yields a separate object: after Id is set to
            // 5 here, the other read placed in SelectedTemplates still has Id -1, as the assertion
            // on ids shows.
            ProcessMapItemTemplate second = Templates.DefaultTemplate;
            second.Id = 5;
            second.NameDictionary["en"] = "Second";
            InitObject init = new InitObject
            {
                Configuration = new EditorConfiguration { ArrowHeads = new[] { "Triangle" } },
                SelectedTemplates = new[] { Templates.DefaultTemplate, second },
                MapXml = MapTests.Map
            };

            // Unindented, as a service sends it: no white space between the elements.
            XmlSerializer serializer = new XmlSerializer(typeof(InitObject));
            StringWriter text = new StringWriter();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                serializer.Serialize(writer, init);
            }
            InitObject read = (InitObject)serializer.Deserialize(new StringReader(text.ToString()));

            Assert.Equal(new[] { "Triangle" }, read.Configuration.ArrowHeads);
            Assert.Equal(new[] { -1, 5 }, read.SelectedTemplates.Select(t => t.Id));
            // The default template's brush is transparent, and it is compared by ARGB value.
            Assert.Equal(Color.Transparent.ToArgb(), ((MindFusion.Drawing.SolidBrush)read.SelectedTemplates[0].Brush).Color.ToArgb());
            Assert.Equal("Second", read.SelectedTemplates[1].NameDictionary["en"]);
            // The outline of four elements travels with the template inside the InitObject too.
            Assert.Equal(4, read.SelectedTemplates[1].ShapePlaceholder.Shape.Outline.Length);
            Assert.Equal(MapTests.Map, read.MapXml);
        }

        [Fact]
        public void AShapeSentByTheServiceReadsInItsNamespace()
        {
            const string Xml =
                "<ShapePlaceholder xmlns=\"http://vendor.example/ProcessMap/v3/ProcessMapService/\">" +
                "<Shape FillMode=\"Alternate\"><Line Values=\"0 0 100 50\" /><Line Values=\"100 50 0 100\" /></Shape></ShapePlaceholder>";

            // The second argument makes the serializer expect its elements in the namespace that
            // the XML declares.
            ShapePlaceholder placeholder = (ShapePlaceholder)new XmlSerializer(typeof(ShapePlaceholder), "http://vendor.example/ProcessMap/v3/ProcessMapService/")
                .Deserialize(new StringReader(Xml));

            // Each Line element becomes one outline element, two in all here, and the FillMode
            // attribute maps to the enum.
            Assert.Equal(2, placeholder.Shape.Outline.Length);
            Assert.Equal(System.Drawing.Drawing2D.FillMode.Alternate, placeholder.Shape.FillMode);
        }
    }
}
