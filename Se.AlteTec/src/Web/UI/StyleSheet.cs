using System;

namespace Se.AlteTec.Web.UI
{
	/// <summary>
	/// A style sheet link of a page.
	/// </summary>
	public class StyleSheet
	{
		private string _href;

		public StyleSheet(string href)
		{
			_href = href;
		}

		public string Href
		{
			get { return _href; }
		}

		public override string ToString()
		{
			return "<link rel=\"stylesheet\" type=\"text/css\" href=\"" + _href + "\" />";
		}
	}
}
