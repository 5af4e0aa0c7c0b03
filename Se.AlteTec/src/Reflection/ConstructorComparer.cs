/*
 * Orders ConstructorInfo values by parameter count, so a sort puts constructors with fewer
 * parameters first; the object overload treats any pair that is not two constructors as equal.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Se.AlteTec.Reflection
{
	internal class ConstructorComparer : IComparer
	{
		public static ConstructorComparer Instance = new ConstructorComparer ();
		public int Compare (object x, object y)
		{
			if (x is ConstructorInfo && y is ConstructorInfo)
			{
				return Compare (x as ConstructorInfo, y as ConstructorInfo);
			}
			return 0;
		}

		public int Compare (ConstructorInfo x, ConstructorInfo y)
		{
			return x.GetParameters().Length.CompareTo (y.GetParameters().Length);
		}
	}
}
