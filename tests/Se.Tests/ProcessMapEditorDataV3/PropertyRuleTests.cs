/*
 * Checks the condition language of property rules. Text is parsed into a PropertyCondition,
 * printed back in a canonical form that parses to an equal condition, and evaluated against
 * whichever ProcessItem a Context<ProcessItem> scope has made current. Item builds small test
 * items and Evaluate wraps one call in such a scope. The first test also runs the configured rules
 * over a loaded map the way the server applies them. Conditions that read Symbol values fail
 * outside any scope, and a nested scope hands back the outer item when it ends.
 */
using System;
using System.Linq;
using MindFusion.Diagramming;
using ProcessMapEditor.Data;
using ProcessMapEditor.Data.Configuration;
using ProcessMapEditor.Data.Property;
using ProcessMapEditor.Data.V3;
using Se.AlteTec;
using Xunit;

namespace Se.Tests.ProcessMapEditorDataV3
{
    public class PropertyRuleTests
    {
        private static ProcessItem Item(int templateId, params string[][] linkProperties)
        {
            ProcessItem item = new ProcessItem { ProcessMapTemplate = new ProcessMapItemTemplate { Id = templateId } };
            foreach (string[] properties in linkProperties)
            {
                // Text is taken before Add, so the links are named link0, link1 and so on; each
                // string array becomes that link's property list, and an empty array gives a link
                // with none.
                item.Links.Add(new ProcessItemLink { Text = "link" + item.Links.Count, Properties = properties.ToList() });
            }
            return item;
        }

        private static bool Evaluate(PropertyCondition condition, ProcessItem item)
        {
            // Disposing the context ends the item's turn as current, so it does not leak into
            // later evaluations.
            using (new Context<ProcessItem>(item))
            {
                return condition.Evaluate();
            }
        }

        [Fact]
        public void ParsesPrintsEvaluatesAndAppliesRules()
        {
            PropertyCondition condition = PropertyCondition.Parse(
                "Symbol.Links.Count >= 2 AND (Symbol.Links.IsPropertySet('Approved') || Symbol.ID <> 7)");

            string text = condition.ToString();
            // The parser accepts || and <> and prints them as OR and !=; the printed form must
            // then parse to an equal condition.
            Assert.Equal("Symbol.Links.Count >= 2 AND (Symbol.Links.IsPropertySet('Approved') OR Symbol.ID != 7)", text);
            Assert.Equal(condition, PropertyCondition.Parse(text));

            // Template id 7 with links [Approved] and []: there are two links, and one of them
            // carrying the property is enough, so the result is true.
            Assert.True(Evaluate(condition, Item(7, new[] { "Approved" }, new string[0])));
            // Two links and none approved, but the id 8 differs from 7, so the OR holds.
            Assert.True(Evaluate(condition, Item(8, new string[0], new string[0])));
            // Two links, none approved and id 7: both sides of the OR fail.
            Assert.False(Evaluate(condition, Item(7, new string[0], new string[0])));
            // Only one link, so Count >= 2 fails whatever the OR gives.
            Assert.False(Evaluate(condition, Item(8, new[] { "Approved" })));

            // The rules of the settings file, applied to a loaded map as the server does.
            EditorConfiguration configuration = EditorConfigurationTests.Load(EditorConfigurationTests.Settings);
            using (Diagram diagram = new Diagram())
            {
                new ProcessMapEditor.Data.V3.ProcessMap(diagram).LoadMap(MapTests.Map);
                foreach (DiagramItem di in diagram.Items.Where(i => i.Tag is ProcessItem))
                {
                    using (new Context<ProcessItem>((ProcessItem)di.Tag))
                    {
                        foreach (PropertyRule rule in configuration.PropertyRules)
                        {
                            // Rules are tried in configuration order against the item made current
                            // just above, and only those whose condition holds change the node.
                            if (rule.Condition.Evaluate())
                            {
                                rule.ApplyEffects((ShapeNode)di);
                            }
                        }
                    }
                }

                ShapeNode order = (ShapeNode)diagram.Items[0], ship = (ShapeNode)diagram.Items[1];
                Assert.Equal(new[] { "Start" }, ((ProcessItem)order.Tag).Links.Select(l => l.Text));
                Assert.Equal(1f, order.ShadowOffsetX);
                Assert.Equal(System.Drawing.Color.FromArgb(255, 110, 110, 140), ((MindFusion.Drawing.SolidBrush)order.ShadowBrush).Color);
                Assert.Null(ship.ShadowBrush);
            }
        }

        [Fact]
        public void ConditionsJoinLeftToRightAndPrintSoThatTheyParseBack()
        {
            PropertyCondition condition = PropertyCondition.Parse("1 = 1 OR 1 = 2 and 2 < 1");

            // Operators join left to right, with no AND-before-OR precedence: (1 = 1 OR 1 = 2)
            // gives true, and AND 2 < 1 then gives false.
            Assert.False(condition.Evaluate());
            Assert.Equal("1 == 1 OR 1 == 2 AND 2 < 1", condition.ToString());
            // The printed text has no parentheses, yet it reads back as the same left-to-right
            // chain.
            Assert.Equal(condition, PropertyCondition.Parse(condition.ToString()));

            PropertyCondition grouped = PropertyCondition.Parse("1 == 1 OR (1 == 2 AND 2 < 1)");
            // With the parentheses the AND is done first and is false, so true OR false is true;
            // printing must keep these parentheses for the round trip to hold.
            Assert.True(grouped.Evaluate());
            Assert.NotEqual(condition, grouped);
            Assert.Equal(grouped, PropertyCondition.Parse(grouped.ToString()));
        }

        [Fact]
        public void UnknownSyntaxIsNotSupported()
        {
            Assert.Throws<NotSupportedException>(() => PropertyCondition.Parse("Symbol.Links.Count >= 2 XOR 1 = 1"));
            // An unclosed parenthesis is rejected in the same way as an unknown operator.
            Assert.Throws<NotSupportedException>(() => PropertyCondition.Parse("(Symbol.Links.Count >= 2"));
        }

        [Fact]
        public void ItemValuesNeedTheItemContext()
        {
            // No Context<ProcessItem> is open, so a Symbol value has no item to read from; string
            // arguments in double quotes parse too.
            Assert.Throws<ApplicationException>(() => PropertyCondition.Parse("Symbol.Links.Count > 0").Evaluate());
            Assert.Throws<ApplicationException>(() => PropertyCondition.Parse("Symbol.Links.IsPropertySet(\"A\")").Evaluate());

            // The inner item is current only inside its block.
            PropertyCondition condition = PropertyCondition.Parse("Symbol.Links.Count = 1");
            using (new Context<ProcessItem>(Item(1, new string[0])))
            {
                // The inner item has no links, so Count = 1 fails.
                Assert.False(Evaluate(condition, Item(1)));
                // Back in the outer scope, whose item has one link, the count is 1.
                Assert.True(condition.Evaluate());
            }
        }
    }
}
