// Stand-in for EPiServer CMS 5: a typed page property; the page store makes one from its stored text.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public abstract class PropertyData
    {
        private string _name;
        private object _value;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Null while the property has no value.
        /// </summary>
        public virtual object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Sets the value from the text the page store holds; an empty text gives no value.
        /// </summary>
        public virtual void ParseText(string text)
        {
            Value = string.IsNullOrEmpty(text) ? null : text;
        }

        /// <summary>
        /// Called by the page store with all properties of the page before the property is used.
        /// </summary>
        public virtual void InitializeData(PropertyDataCollection properties)
        {
        }

        /// <summary>
        /// The control that shows or edits the value; null lets the host write the value as text.
        /// </summary>
        public virtual IPropertyControl CreatePropertyControl()
        {
            return null;
        }

        public override string ToString()
        {
            return _value == null ? "" : _value.ToString();
        }
    }

    [Serializable]
    public class PropertyLongString : PropertyData
    {
    }

    [Serializable]
    public class PropertyNumber : PropertyData
    {
        public int Number
        {
            get { return Value == null ? 0 : (int)Value; }
        }

        public override void ParseText(string text)
        {
            Value = string.IsNullOrEmpty(text) ? null : (object)int.Parse(text);
        }
    }

    [Serializable]
    public class PropertyPageReference : PropertyData
    {
        public override void ParseText(string text)
        {
            PageReference pageLink = PageReference.Parse(text);
            Value = PageReference.IsNullOrEmpty(pageLink) ? null : pageLink;
        }
    }
}
