/*
 * Marker attribute for properties only; it adds no members or behaviour to PropertyAttribute.
 */
using System;

namespace ProcessMapEditor.Data.MapItems.Attributes
{
	/// <summary>
	/// Summary description for DefaultBackgroundColorAttribute.
	/// </summary>
	[AttributeUsage( AttributeTargets.Property)]
	public class DefaultBackgroundColorAttribute : PropertyAttribute
	{
		public DefaultBackgroundColorAttribute()
			: base()
		{}
	}
}
