/*
 * An XML-serializable symbol group used in V2 conversion. Name and DefaultTemplateId are written
 * as XML attributes, while the OldSymbols and NewSymbols id arrays are serialized as elements.
 */
namespace ProcessMapEditor.Data.V2.Conversion
{
	using System.Xml;
	using System.Xml.Serialization;
	using ProcessMapEditor.Data;

	/// <summary>
	/// Summary description for SymbolGroup.
	/// </summary>
	public class SymbolGroup
	{
		private string _name;
		/// <summary>
		/// Stays -1 when the XML has no defaultTemplateId attribute.
		/// </summary>
		private int _defaultTemplateId = -1;
		private int[] _oldSymbols;
		private int[] _newSymbols;

		[XmlAttribute("name")]
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		[XmlAttribute("defaultTemplateId")]
		public int DefaultTemplateId
		{
			get
			{
				return _defaultTemplateId;
			}
			set
			{
				_defaultTemplateId = value;
			}
		}

		public int[] OldSymbols
		{
			get
			{
				return _oldSymbols;
			}
			set
			{
				_oldSymbols = value;
			}
		}

		public int[] NewSymbols
		{
			get
			{
				return _newSymbols;
			}
			set
			{
				_newSymbols = value;
			}
		}

		/// <summary>
		/// Parameterless constructor required by XmlSerializer.
		/// </summary>
		public SymbolGroup()
		{}
	}
}
