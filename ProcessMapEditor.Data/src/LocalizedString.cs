using System.Xml.Serialization;

namespace ProcessMapEditor.Data
{
	/// <summary>
	/// Summary description for LocalizedString.
	/// </summary>
	public class LocalizedString
	{
		/// <summary>
		/// Serialized as the element text, with the language in the languageId attribute.
		/// </summary>
		[XmlText()]
		public string Value;

		[XmlAttribute("languageId")]
		public string LanguageId;

		public LocalizedString()
		{}

		public LocalizedString(string value, string languageId)
		{
			Value = value;
			LanguageId = languageId;
		}

		[XmlIgnore()]
		public string LongString
		{
			get
			{
				// For example LanguageId "en" and Value "Start" give "en - Start".
				return LanguageId+" - "+Value;
			}
		}

		/// <summary>
		/// Used for displaying the Value in combo/listboxes.
		/// </summary>
		public override string ToString()
		{
			return this.Value;
		}
	}
}
