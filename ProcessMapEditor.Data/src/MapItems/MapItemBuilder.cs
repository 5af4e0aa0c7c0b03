using System;

using ProcessMapEditor.Data.Templates;

namespace ProcessMapEditor.Data.MapItems
{
	/// <summary>
	/// A builder class for ProcessMapItems.
	/// Client uses this to intantiate the appropriate IProcessMapItem from a IProcessMapItemTemplate
	/// </summary>
	public class MapItemBuilder 
	{
		/// <summary>
		/// Private constructor; the builder only has static members.
		/// </summary>
		private MapItemBuilder() {}

		/// <summary>
		/// This returns a newly created ProcessMapItem based on the template specified.
		/// </summary>
		/// <param name="map"></param>
		/// <param name="template"></param>
		/// <returns></returns>
		public static ProcessMapItem CreateMapItem(ProcessMap map, ProcessMapItemTemplate template)
		{
			// The background symbol is tested before SvgSymbolTemplate, which suggests it may be a
			// subtype that would otherwise match the broader branch. Keep the more specific checks
			// first.
			if (template is SvgBackgroundSymbolTemplate)
			{
				return new SvgBackgroundSymbolMapItem(map, (SvgBackgroundSymbolTemplate)template);
			}
			if (template is SvgSymbolTemplate)
			{
				return new SvgSymbolMapItem(map, (SvgSymbolTemplate)template);
			}
			if (template is SwimlaneTemplate)
			{
				return new SwimlaneMapItem(map, (SwimlaneTemplate)template);
			}
			// Any other template type is rejected rather than given a default item.
			throw new NotSupportedException("The builder doesn't support ProcessMapItemTemplate of type " + template.GetType ().FullName);
		}
	}
}
