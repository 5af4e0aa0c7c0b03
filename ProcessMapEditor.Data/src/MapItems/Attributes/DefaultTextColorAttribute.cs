/*
 * Marker attribute for properties, adding nothing beyond its type to PropertyAttribute.
 */
using System;

namespace ProcessMapEditor.Data.MapItems.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultTextColorAttribute : PropertyAttribute
	{
		public DefaultTextColorAttribute()
		{
		}
	}
}
