using System;
using Drawing = System.Drawing;
using MindFusion.Diagramming;
using MindFusion.Drawing;


namespace ProcessMapEditor.Data.Property
{
    public class ShadowPropertyEffect : PropertyEffect, IEquatable<ShadowPropertyEffect>
    {
        /// <summary>
        /// Indicates whether the shadow should be enabled or not.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("enabled")]
        public bool Enabled { get; set; }



        /// <summary>
        /// Constructor parsing the supplied <see paramref="value"/> as a boolean.
        /// </summary>
        /// <param name="value"></param>
        public ShadowPropertyEffect(string value)
        {
            bool shadowValue;

            // Boolean.TryParse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace allowed; anything else, including null, throws here.
            if (!Boolean.TryParse(value, out shadowValue))
            {
                throw new ArgumentException(
                    "Cannot parse the supplied value '" + value + "' as a boolean.",
                    "value");
            }

            this.Enabled = shadowValue;
        }//eof constructor



        /// <summary>
        /// Constructor used for serialization.
        /// </summary>
        public ShadowPropertyEffect()
        {
        }//eof constructor



        public ShadowPropertyEffect(bool enabled)
        {
            this.Enabled = enabled;
        }//eof constructor



        /// <summary>
        /// Checks for equality among <see cref="ShadowPropertyEffect"/> objects.
        /// </summary>
        /// <param name="shadowPropertyEffect"></param>
        /// <returns></returns>
        public bool Equals(ShadowPropertyEffect shadowPropertyEffect)
        {
            if (shadowPropertyEffect == null)
            {
                return false;
            }

            // The static object.Equals boxes both booleans and compares them by value.
            return Equals(this.Enabled, shadowPropertyEffect.Enabled);
        }//eof method



        /// <summary>
        /// Check for equality among <see cref="ShadowPropertyEffect"/> type.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Determine if two references point to the same object.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The as cast turns any other type, or null, into null, and the typed Equals then
            // returns false.
            return this.Equals(obj as ShadowPropertyEffect);
        }//eof method



        public override int GetHashCode()
        {
            // Consistent with Equals, since equality depends only on Enabled.
            return this.Enabled.GetHashCode();
        }//eof method



        #region overridden methods from base

        [CLSCompliant(false)]
        public override void Apply(ShapeNode box)
        {
            // When disabled, the shadow settings already on the box are left untouched rather than
            // cleared.
            if (this.Enabled)
            {
                // A one-unit offset down and to the right, drawn with an opaque greyish-blue
                // brush.
                box.ShadowOffsetX = 1;
                box.ShadowOffsetY = 1;
                box.ShadowBrush = new global::MindFusion.Drawing.SolidBrush(
                    Drawing.Color.FromArgb(255, 110, 110, 140));

            }
        }//eof method



        [CLSCompliant(false)]
        public override void Apply(global::MindFusion.Diagramming.ShapeNode box, object obj)
        {
            // The extra argument is ignored; both overloads produce the same shadow.
            this.Apply(box);
        }//eof method

        #endregion
    }//eof class
}//eof namespace
