// Stand-in for EPiServer CMS 5: the properties of a page, looked up by name without regard to case.
using System;
using System.Collections;
using System.Collections.Generic;

namespace EPiServer.Core
{
    [Serializable]
    public class PropertyDataCollection : IEnumerable
    {
        private readonly List<PropertyData> _list = new List<PropertyData>();

        public int Count
        {
            get { return _list.Count; }
        }

        public PropertyData this[int index]
        {
            get { return _list[index]; }
        }

        /// <summary>
        /// Null when the page has no property of that name.
        /// </summary>
        public PropertyData this[string name]
        {
            get { return _list.Find(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)); }
        }

        public void Add(PropertyData property)
        {
            _list.Add(property);
        }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}
