using System;
using System.Xml.Serialization;
using MindFusion.Diagramming;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// What a <see cref="PropertyRule"/> does to a shape whose item meets the rule's condition.
    /// Rules store their effects as a List&lt;PropertyEffect&gt;, so every effect type is listed
    /// here for the serializer.
    /// </summary>
    [XmlInclude(typeof(HideLinkEffect))]
    [XmlInclude(typeof(ShadowPropertyEffect))]
    public abstract class PropertyEffect
    {
        [CLSCompliant(false)]
        public abstract void Apply(ShapeNode box);

        /// <summary>
        /// Applies the effect with the argument of the rule's method condition (e.g. the property
        /// name of IsPropertySet).
        /// </summary>
        [CLSCompliant(false)]
        public abstract void Apply(ShapeNode box, Object obj);
    }
}
