using System;
using System.Xml.Serialization;
using MindFusion.Diagramming;
using ProcessMapEditor.Data.V3;

namespace ProcessMapEditor.Data.Property
{
    /// <summary>
    /// HideLinkEffect class.
    /// </summary>
    public class HideLinkEffect : PropertyEffect, IEquatable<HideLinkEffect>
    {
        #region Public Properties

        [XmlAttribute("enabled")]
        public Boolean Enabled { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Accepts only strings that Boolean.TryParse reads, such as "true" or "False"; anything
        /// else, null included, throws.
        /// </summary>
        public HideLinkEffect(string value)
        {
            Boolean enabled = false;
            if (!Boolean.TryParse(value, out enabled))
            {
                throw new ArgumentException("Cannot parse the supplied value '" + value + "' as a boolean.", "value");
            }

            Enabled = enabled;
        }

        public HideLinkEffect()
        { }

        public HideLinkEffect(bool enabled)
        {
            Enabled = enabled;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines whether the specified <see cref="HideLinkEffect"/> is equal to this instance.
        /// </summary>
        /// <param name="hideLinkEffect">The <see cref="HideLinkEffect"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="HideLinkEffect"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public Boolean Equals(HideLinkEffect hideLinkEffect)
        {
            if (hideLinkEffect == null)
            {
                return false;
            }

            return Object.Equals(Enabled, hideLinkEffect.Enabled);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        /// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            return Equals(obj as HideLinkEffect);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return Enabled.GetHashCode();
        }

        /// <summary>
        /// Clears every link, but only when the node's Tag is exactly a ProcessItem; subclasses are
        /// ignored by the exact type test.
        /// </summary>
        [CLSCompliant(false)]
        public override void Apply(ShapeNode box)
        {
            if(Enabled)
            {
                if(box.Tag == null ||
                    box.Tag.GetType() != typeof(ProcessItem))
                {
                    return;
                }

                ProcessItem item = (ProcessItem)box.Tag;

                item.Links.Clear();
            }
        }

        [CLSCompliant(false)]
        public override void Apply(ShapeNode box, Object obj)
        {
            if (Enabled)
            {
                // The argument must be a string; it is unquoted before being compared with each
                // link's properties.
                String property = PropertyConditionMethod.UnQuoteIfNeeded((String)obj);

                if(box.Tag == null ||
                    box.Tag.GetType() != typeof(ProcessItem))
                {
                    return;
                }

                ProcessItem item = (ProcessItem)box.Tag;

                // Only links whose Properties contain the named property are removed; the others
                // stay.
                for (int i = 0; i < item.Links.Count; i++)
                {
                    if (item.Links[i].Properties.Contains(property))
                    {
                        item.Links.RemoveAt(i);
                        i--; // Back up the index so that the next item is not skipped.
                    }
                }
            }
        }
        #endregion
    }
}
