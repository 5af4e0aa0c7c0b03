using System.Text.RegularExpressions;

namespace Se.AlteTec.Web
{
	/// <summary>
	/// Utility methods for HTML.
	/// </summary>
	public class HtmlUtil
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		private HtmlUtil()
		{}

		#region Special methods.
		/// <summary>
		/// Extracts parameters from a tag.
		/// </summary>
		/// <param name="tagData">Tag to parse.</param>
		/// <returns>HashtableString with the values.</returns>
		public static HashtableString GetParameters(string tagData)
		{
			HashtableString ht = new HashtableString();
			// The patterns run in order: double-quoted, single-quoted, then unquoted values. A
			// later match of the same key overwrites an earlier one, so the last pattern to match
			// a key decides its value.
			foreach (string expr in new string[] 
				{"(\\S+)\\s*=\\s*\\\"([^\\\"]*)\\\"","(\\S+)\\s*=\\s*\\'([^\\']*)\\'","(\\S+)\\s*=\\s*([^\\s\\\"\\']+)"})
			{
				for (Match m = Regex.Match(tagData, expr, RegexOptions.Multiline); m.Success; m=m.NextMatch())
				{
					string key = m.Groups[1].Value;
					string val = m.Groups[2].Value;
					ht[key] = val;
				}
			}
			return ht;
		}
		#endregion

	}
}
