/*
 * Builds the editor client application URL for a page's process map item. It passes the item
 * identifier, the line settings and the page and parent page ids as URL parameters in the given
 * language.
 */
using System.Collections.Generic;
using ProcessMap.Server;

namespace ProcessMap.EpiserverX.Common.Property
{
	public static class PropertyProcessMapControlUtil
	{
		public static string CreateProcessMapEditorUrl(int epiPageId, int epiParentPageId, string newIdentifier,
		                                               int verticalLine, int horizontalLine, string lang)
		{
			// Dictionary.Add throws on duplicate keys, so each key here must stay unique.
			Dictionary<string, string> urlParams = new Dictionary<string, string>();
			urlParams.Add("itemName", newIdentifier);
			urlParams.Add("verticalline", verticalLine.ToString());
			urlParams.Add("horizontalline", horizontalLine.ToString());
			urlParams.Add("epiPageId", epiPageId.ToString());
			urlParams.Add("epiParentPageId", epiParentPageId.ToString());

			return ClientUtil.GetClientApplicationUrl(null, ClientApplication.Editor, lang, urlParams);
		}
	}
}
