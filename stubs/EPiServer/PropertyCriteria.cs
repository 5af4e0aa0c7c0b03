// Stand-in for EPiServer CMS 5: search criteria for DataFactory.FindPagesWithCriteria (equality on a property's value).
using System;
using System.Collections;
using System.Collections.Generic;
using EPiServer.Core;
using EPiServer.Filters;

namespace EPiServer
{
    public class PropertyCriteria
    {
        public CompareCondition Condition { get; set; }

        public PropertyDataType Type { get; set; }

        public string Name { get; set; }

        public string Value { get; set; }

        public bool Required { get; set; }

        /// <summary>
        /// Equal is the only condition: the page's property of that name holds the value.
        /// </summary>
        internal bool IsMatch(PageData page)
        {
            PropertyData property = page.Property[Name];
            return property != null && string.Equals(property.ToString(), Value, StringComparison.OrdinalIgnoreCase);
        }
    }

    public class PropertyCriteriaCollection : IEnumerable<PropertyCriteria>
    {
        private readonly List<PropertyCriteria> _list = new List<PropertyCriteria>();

        public void Add(PropertyCriteria criteria)
        {
            _list.Add(criteria);
        }

        public IEnumerator<PropertyCriteria> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }
}

namespace EPiServer.Filters
{
    public enum CompareCondition
    {
        Equal
    }
}
