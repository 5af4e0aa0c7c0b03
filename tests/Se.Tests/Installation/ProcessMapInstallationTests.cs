/*
 * Runs the ProcessMap installation's UpdateConfiguration and CleanWebConfig steps in order,
 * in-process through TestSite.Run. The first step reads the processMapExtension keys from
 * web.config and writes Configuration.xml into the XMLDataPath folder. The second then removes
 * every key but the two paths.
 */
using System.IO;
using System.Linq;
using System.Xml;
using ProcessMapEditor.Data.Configuration;
using Se.AlteTec.DirectoryServices.IIs;
using Se.AlteTec.Installation;
using Xunit;

namespace Se.Tests.Installation
{
    [Collection("Installation")]
    public class ProcessMapInstallationTests
    {
        [Fact]
        public void ConfigurationXmlIsWrittenFromTheWebConfigKeysWhichAreThenRemoved()
        {
            // No dll is needed, and the empty web.config is overwritten just below.
            using (TestSite site = new TestSite(null, ""))
            {
                // XMLDataPath and SvgImagePath both point at the site folder, so Configuration.xml
                // is written there.
                File.WriteAllText(site.WebConfig, "<configuration><configSections><sectionGroup name='se.meridium.epiServer.extensions'>" +
                    "<section name='processMapExtension' type='System.Configuration.NameValueSectionHandler'/></sectionGroup></configSections>" +
                    "<se.meridium.epiServer.extensions><processMapExtension>" +
                    "<add key='XMLDataPath' value='" + site.Path + "'/><add key='SvgImagePath' value='" + site.Path + "'/>" +
                    "<add key='EditorBackgroundColors' value='Red, RGB(10,20,30)'/><add key='EditorWidth' value='800'/>" +
                    "<add key='EditorHeight' value='600'/><add key='GridMode' value='Dots'/><add key='GridSize' value='12'/>" +
                    "<add key='ProcessMapImageFormat' value='.png'/><add key='VerticalLineXPos' value='-1'/>" +
                    "<add key='EPiWebServicesBasePath' value='/ws/'/></processMapExtension></se.meridium.epiServer.extensions></configuration>");
                // The steps find web.config through this static folder, which Dispose resets.
                InstallationHelper.SelectedWebFolder = new IIsWebFolder("/", site.Path, new IIsWebFolder[0]);
                ProcessMap.Installation.Installation step = new ProcessMap.Installation.Installation();

                // Each step must report that it started and then finished with True, in the order
                // given.
                Assert.Equal(new[] { "Started Update configuration", "Done Update configuration True",
                    "Started Clean up web.config", "Done Clean up web.config True" },
                    TestSite.Run(step, InstallationProcedureSteps.UpdateConfiguration, InstallationProcedureSteps.CleanWebConfig));
                ProcessMapConfiguration cfg = ProcessMapConfiguration.GetFromXmlFile(Path.Combine(site.Path, "Configuration.xml"));
                // The colors are split at the top-level comma, and the RGB value comes back with a
                // space after each comma.
                Assert.Equal(new[] { "Red", "RGB(10, 20, 30)" }, cfg.EditorBackgroundColors);
                // EditorWidth and EditorHeight combine into one Size of 800 by 600.
                Assert.Equal(new System.Drawing.Size(800, 600), cfg.EditorSize);
                Assert.Equal(GridMode.Dots, cfg.GridMode);
                Assert.Equal(12, cfg.GridSize);
                Assert.Equal(".png", cfg.ProcessMapImageFormatExtension);
                // The value -1 is kept as given rather than rejected.
                Assert.Equal(-1, cfg.VerticalLineXPos);
                XmlDocument doc = new XmlDocument();
                doc.Load(site.WebConfig);
                // Only the two path keys remain after clean-up, in document order.
                Assert.Equal(new[] { "XMLDataPath", "SvgImagePath" },
                    doc.SelectNodes("//processMapExtension/add/@key").Cast<XmlAttribute>().Select(a => a.Value));
            }
        }
    }
}
