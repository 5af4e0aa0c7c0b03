using System.Collections;

namespace Se.AlteTec
{
    /// <summary>
    /// Compares objects by value, and lists element by element.
    /// </summary>
    public class ObjectComparer
    {
        private ObjectComparer()
        {
        }

        /// <summary>
        /// True when both are null, equal, or both enumerable (strings aside) with pairwise equal
        /// elements in the same order.
        /// </summary>
        public static new bool Equals(object objA, object objB)
        {
            if (object.ReferenceEquals(objA, objB)) return true;
            if (objA == null || objB == null) return false;

            IEnumerable listA = objA as IEnumerable;
            IEnumerable listB = objB as IEnumerable;
            if (listA == null || listB == null || objA is string || objB is string)
            {
                return objA.Equals(objB);
            }

            IEnumerator a = listA.GetEnumerator();
            IEnumerator b = listB.GetEnumerator();
            while (true)
            {
                bool hasA = a.MoveNext();
                if (hasA != b.MoveNext()) return false;
                if (!hasA) return true;
                if (!Equals(a.Current, b.Current)) return false;
            }
        }
    }
}
