/*
 * Orders ProcessMapItemTemplate objects by Name using culture-sensitive string comparison; any
 * pair that involves another type compares as equal.
 */
using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	public class ProcessMapItemNameComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			if (x is ProcessMapItemTemplate && y is ProcessMapItemTemplate)
			{
				return Compare((ProcessMapItemTemplate)x, (ProcessMapItemTemplate)y);
			}
			return 0;
		}

		public int Compare(ProcessMapItemTemplate x, ProcessMapItemTemplate y)
		{
			return x.Name.CompareTo(y.Name);
		}
	}
}
