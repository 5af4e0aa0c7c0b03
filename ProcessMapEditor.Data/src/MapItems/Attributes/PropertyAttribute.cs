using System;

namespace ProcessMapEditor.Data.MapItems.Attributes
{
	/// <summary>
	/// Indicates that this property reflects an item attribute
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class PropertyAttribute : Attribute
	{
		public PropertyAttribute()
		{
		}
	}
}
