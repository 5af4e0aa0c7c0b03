/*
 * Describes a named rule that pairs a parsed condition with a list of effects applied to a diagram
 * shape node. It reads and writes itself as XML: the name as an attribute, the condition as text
 * and the effects through XmlSerializerUtil; on reading, non-empty condition text is parsed back
 * with PropertyCondition.Parse. Equality compares name, condition and effects. ApplyEffects runs
 * every effect on a node, passing the first method parameter when the condition is a method call.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using Se.AlteTec.Xml.Serialization;
using MindFusion.Diagramming;
using Se.AlteTec;

namespace ProcessMapEditor.Data.Property
{
    [Serializable]
    public class PropertyRule : IXmlSerializable, IEquatable<PropertyRule>
    {

        #region Properties

        public string Name { get; set; }
        public PropertyCondition Condition { get; set; }
        public List<PropertyEffect> Effects { get; set; }
        
        #endregion

        #region IXmlSerializable Members

        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.ReadXml(XmlReader reader)
        {
            // Disposing the subtree reader leaves the outer reader on this element's end tag,
            // which ReadEndElement then consumes.
            using (XmlReader subTreeReader = reader.ReadSubtree())
            {
                subTreeReader.Read();

                this.Name = subTreeReader.GetAttribute("name");

                // Move the reader to the element children
                XmlSerializerUtil.ReadToNextElement(subTreeReader);

                string condition = XmlSerializerUtil.RetrieveItem(subTreeReader, typeof(string), "Condition") as string;

                // An empty or missing condition leaves Condition null, matching WriteXml, which
                // writes an empty string for a null condition.
                if (!string.IsNullOrEmpty(condition)) this.Condition = PropertyCondition.Parse(condition);

                this.Effects = XmlSerializerUtil.RetrieveItem(subTreeReader, typeof(List<PropertyEffect>), "Effects") as List<PropertyEffect>;
            }

            reader.ReadEndElement();
        }

        void IXmlSerializable.WriteXml(XmlWriter writer)
        {
            // Write Name as Attributes
            writer.WriteAttributeString("name", this.Name);

            XmlSerializerUtil.WriteItem(writer, this.Condition != null ? this.Condition.ToString() : string.Empty, "Condition");

            XmlSerializerUtil.WriteItem(writer, this.Effects, "Effects");
        }

        #endregion


        #region IEquatable Members

        public bool Equals(PropertyRule propertyRule)
        {
            if (propertyRule == null) return false;

            if (!object.Equals(this.Name, propertyRule.Name)) return false;
            if (!object.Equals(this.Condition, propertyRule.Condition)) return false;
            if (!ObjectComparer.Equals(this.Effects, propertyRule.Effects)) return false;
            
            return true;
        }

        #endregion

        #region Public methods

        public override bool Equals(object obj)
        {
            if (object.ReferenceEquals(this, obj)) return true;

            return Equals(obj as PropertyRule);
        }

        public override int GetHashCode()
        {
            int hash = this.Name != null ? this.Name.GetHashCode() : 0;
            // Combines the three member hashes with multiplier 29, a null member contributing 0.
            hash = 29 * hash + (this.Condition != null ? this.Condition.GetHashCode() : 0);
            hash = 29 * hash + (this.Effects != null ? this.Effects.GetHashCode() : 0);

            return hash;
        }

        [CLSCompliant(false)]
        public void ApplyEffects(ShapeNode box)
        {
            if (box == null) throw new ArgumentNullException("box");
            // A null node throws before anything else; a null or empty effect list then makes the
            // call a no-op.
            if (this.Effects == null || this.Effects.Count == 0) return;

            foreach (PropertyEffect effect in this.Effects)
            {
                // For a method condition with at least one parameter, its first parameter,
                // unquoted if needed, goes to every effect; otherwise each effect gets only the
                // node.
                if (this.Condition is PropertyConditionMethod && ((PropertyConditionMethod)this.Condition).Parameters.Length > 0)
                {
                    effect.Apply(box, PropertyConditionMethod.UnQuoteIfNeeded(((PropertyConditionMethod)this.Condition).Parameters[0]));

                }
                else
                {
                    effect.Apply(box);
                }
            }
        }
        #endregion
    }
}
