/*
 * Translates the template ids of old symbols into current template ids through groups that list
 * old ids, candidate new ids and a group default. The global DefaultTemplateId is -1 until the XML
 * attribute sets another; the lookup table is built from the groups on first use.
 */
using System.Xml.Serialization;
using System.Collections;

namespace ProcessMapEditor.Data.V2.Conversion
{
	/// <summary>
	/// Summary description for SymbolTranslation.
	/// </summary>
	public class SymbolTranslation
	{
		private int _defaultTemplateId = -1;
		private Hashtable _conversionMap;
		private SymbolGroup[] _SymbolGroup;
		private string _defaultArrowStartShape;
		private string _defaultArrowEndShape;

		public SymbolTranslation()
		{
		}

		public SymbolGroup[] SymbolGroups
		{
			get
			{
				return this._SymbolGroup;
			}
			set
			{
				this._SymbolGroup = value;
			}
		}
		
		[XmlAttribute("defaultTemplateId")]
		public int DefaultTemplateId
		{
			get
			{
				return this._defaultTemplateId;
			}
			set
			{
				_defaultTemplateId = value;
			}
		}

		[XmlAttribute("defaultArrowStartShape")]
		public string DefaultArrowStartShape
		{
			get
			{
				return this._defaultArrowStartShape;
			}
			set
			{
				this._defaultArrowStartShape = value;
			}
		}

		[XmlAttribute("defaultArrowEndShape")]
		public string DefaultArrowEndShape
		{
			get
			{
				return this._defaultArrowEndShape;
			}
			set
			{
				this._defaultArrowEndShape = value;
			}
		}

		public int getNewTemplateId(int oldId)
		{
			if(null == _conversionMap)
			{
				// Built once, on the first call; groups assigned later are not seen, and an old id
				// listed in two groups makes Hashtable.Add throw.
				_conversionMap = new Hashtable();
				foreach(SymbolGroup group in this.SymbolGroups)
				{
					foreach(int orgId in group.OldSymbols)
					{
						_conversionMap.Add(orgId, group);
					}
				}
			}

			if(this._conversionMap.ContainsKey(oldId))
			{
				SymbolGroup group = this._conversionMap[oldId] as SymbolGroup;
				// The first candidate present in the loaded templates wins: for new ids {12, 15}
				// with only 15 loaded the result is 15, and with neither it is the group default.
				foreach(int newId in group.NewSymbols)
				{
					if(DataFactory.Instance.MapItemTemplates.ContainsID(newId))
					{
						return newId;
					}
				}
				return group.DefaultTemplateId;
			}
			return this.DefaultTemplateId;
		}
	}
}
