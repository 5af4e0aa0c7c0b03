/*
 * Holds an ordered collection of StyleSheet items on CollectionBase. The On* overrides reject any
 * value that is not a StyleSheet, null included, whenever the inner List inserts, sets or removes
 * an element.
 */
using System;
using System.Collections;

namespace Se.AlteTec.Web.UI
{
	/// <summary>
	///		A list of <see cref="StyleSheet"/> objects
	/// </summary>
	public class StyleSheetList : CollectionBase
	{
		public StyleSheet this[int i]
		{
			get
			{
				return (StyleSheet)List[i];
			}
			set
			{
				List[i] = value;
			}
		}


		public StyleSheetList()
		{
		}


		public int Add(StyleSheet styleSheet)
		{
			return List.Add(styleSheet);
		}


		/// <summary>
		/// Wraps the href in a new StyleSheet and returns the index that the typed Add gives it.
		/// </summary>
		public int Add(string href)
		{
			return Add(new StyleSheet(href));
		}


		public void Remove(StyleSheet styleSheet)
		{
			List.Remove(styleSheet);
		}


		/// <summary>
		/// Scans linearly and compares with ==, returning the first matching index, or -1 when
		/// nothing matches or the list is empty.
		/// </summary>
		public int GetIndex(StyleSheet styleSheet)
		{
			for (int i = 0; i < Count; i++)
				if (this[i] == styleSheet) return i;
			return -1;
		}


		public void Insert(int index, StyleSheet styleSheet)
		{
			List.Insert(index, styleSheet);
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is StyleSheet))
				throw new ArgumentException("value must be of type StyleSheet.", "value");
		}


		protected override void OnRemove(int index, object value)
		{
			if (!(value is StyleSheet))
				throw new ArgumentException("value must be of type StyleSheet.", "value");
		}


		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (!(newValue is StyleSheet))
				throw new ArgumentException("newValue must be of type StyleSheet.", "newValue");
		}


		protected override void OnValidate(object value)
		{
			if (!(value is StyleSheet))
				throw new ArgumentException("value must be of type StyleSheet.");
		}
	}
}
