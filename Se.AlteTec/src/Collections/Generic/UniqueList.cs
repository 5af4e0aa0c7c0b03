using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Se.AlteTec.Collections.Generic
{
    /// <summary>
    /// A list that holds each item once: adding an item that the comparer finds equal to one
    /// already held does nothing. XmlSerializer fills it through Add, so duplicates in XML
    /// collapse too.
    /// </summary>
    public class UniqueList<T> : Collection<T>
    {
        private readonly IEqualityComparer<T> _comparer;

        public UniqueList() : this(EqualityComparer<T>.Default)
        {
        }

        public UniqueList(IEqualityComparer<T> comparer)
        {
            _comparer = comparer ?? EqualityComparer<T>.Default;
        }

        public new bool Contains(T item)
        {
            foreach (T held in this)
            {
                if (_comparer.Equals(held, item)) return true;
            }
            return false;
        }

        protected override void InsertItem(int index, T item)
        {
            if (!Contains(item))
            {
                base.InsertItem(index, item);
            }
        }
    }
}
