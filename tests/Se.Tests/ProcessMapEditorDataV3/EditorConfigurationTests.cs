/*
 * Tests EditorConfiguration, the V3 editor settings. Settings are loaded from an XmlReader, and
 * the tests check the filtered views it offers: allowed arrow heads and distinct link properties.
 * They also cover parsing of property rule conditions and effects, saving to a file and reading
 * back, and equality of property rules.
 */
using System.IO;
using System.Linq;
using System.Xml;
using MindFusion.Diagramming;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.Property;
using ProcessMapEditor.Data.Util;
using Xunit;

namespace Se.Tests.ProcessMapEditorDataV3
{
    public class EditorConfigurationTests
    {
        // A settings file as the server keeps it: arrow heads (one unknown), link properties (one
        // twice in other case) and two property rules.
        internal const string Settings =
            "<EditorConfiguration xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\">" +
            "<ArrowHeads><Head>Arrow</Head><Head>NoSuchHead</Head><Head>RevTriangle</Head></ArrowHeads>" +
            "<LinkCrossing>Arcs</LinkCrossing>" +
            "<LinkProperties><PropertyName>Secret</PropertyName><PropertyName>secret</PropertyName><PropertyName>Approved</PropertyName></LinkProperties>" +
            "<PropertyRules>" +
            "<PropertyRule name=\"Busy\"><Condition>Symbol.Links.Count &gt;= 2</Condition>" +
            "<Effects><PropertyEffect xsi:type=\"ShadowPropertyEffect\" enabled=\"true\" /></Effects></PropertyRule>" +
            "<PropertyRule name=\"Hide secret\"><Condition>Symbol.Links.IsPropertySet(\"Secret\")</Condition>" +
            "<Effects><PropertyEffect xsi:type=\"HideLinkEffect\" enabled=\"true\" /></Effects></PropertyRule>" +
            "</PropertyRules></EditorConfiguration>";

        /// <summary>
        /// EditorConfiguration.Load takes an XmlReader, so the string is wrapped in one that is
        /// disposed after loading.
        /// </summary>
        internal static EditorConfiguration Load(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return EditorConfiguration.Load(reader);
            }
        }

        [Fact]
        public void ReadsAndWritesTheSettingsFileWithRulesAndArrowHeads()
        {
            EditorConfiguration configuration = Load(Settings);

            // GetAllowedArrowHeads drops NoSuchHead, which names no known head, and keeps the
            // order of the file.
            Assert.Equal(new[] { "Arrow", "RevTriangle" }, configuration.GetAllowedArrowHeads().Select(s => s.Id));
            Assert.Equal(LinkCrossings.Arcs, configuration.LinkCrossing);
            // Secret and secret count as one property, and the first spelling is kept.
            Assert.Equal(new[] { "Secret", "Approved" }, configuration.LinkProperties);
            Assert.Equal(2, configuration.PropertyRules.Count);
            // The condition is parsed from the escaped text and prints back with a plain >=.
            Assert.Equal("Symbol.Links.Count >= 2", configuration.PropertyRules[0].Condition.ToString());
            Assert.True(Assert.IsType<ShadowPropertyEffect>(configuration.PropertyRules[0].Effects.Single()).Enabled);
            // A condition that calls a method on the links parses to PropertyConditionMethod.
            Assert.IsType<PropertyConditionMethod>(configuration.PropertyRules[1].Condition);

            configuration.AltTextDictionary["en"] = "Order flow";
            string path = Path.GetTempFileName();
            try
            {
                configuration.SaveToXmlFile(path);
                EditorConfiguration reread = EditorConfiguration.GetFromXmlFile(path);

                // Rules compare by value, so a freshly read list can equal the original one.
                Assert.Equal(configuration.PropertyRules, reread.PropertyRules);
                // The raw ArrowHeads list keeps the unknown name; only GetAllowedArrowHeads
                // filters it out.
                Assert.Equal(new[] { "Arrow", "NoSuchHead", "RevTriangle" }, reread.ArrowHeads);
                Assert.Equal(new[] { "Secret", "Approved" }, reread.LinkProperties);
                Assert.Equal("Order flow", reread.AltTextDictionary["en"]);
                Assert.Equal(LinkCrossings.Arcs, reread.LinkCrossing);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void WithoutArrowHeadsEveryNamedHeadIsAllowed()
        {
            EditorConfiguration configuration = new EditorConfiguration();

            // With no ArrowHeads list, every name in MindFusionHelper.ArrowHeadNames is allowed,
            // in that order.
            Assert.Equal(MindFusionHelper.ArrowHeadNames, configuration.GetAllowedArrowHeads().Select(s => s.Id));
        }

        [Fact]
        public void ARuleThatDiffersOnlyInItsEffectsIsNotEqual()
        {
            EditorConfiguration configuration = Load(Settings);
            // The replaced text ends where another rule begins, so only the first rule's effect is
            // switched to disabled; the second rule's effect is followed by the closing
            // PropertyRules tag instead.
            EditorConfiguration other = Load(Settings.Replace("enabled=\"true\" /></Effects></PropertyRule><PropertyRule", "enabled=\"false\" /></Effects></PropertyRule><PropertyRule"));

            // Rule equality takes the effects into account, not just name and condition.
            Assert.NotEqual(configuration.PropertyRules[0], other.PropertyRules[0]);
            Assert.Equal(configuration.PropertyRules[1], other.PropertyRules[1]);
        }
    }
}
