/*
 * A cloneable named link whose Data is a pipe-separated parameter string laid out by
 * PageDataParameterPositions. Setting Data splits that string and caches its Target and Url fields
 * for the read-only Target and URL properties.
 */
namespace ProcessMapEditor.Data.V2
{
	using System;
	using System.Windows.Forms;
	using System.Web;
	using ProcessMapEditor.Data;

	/// <summary>
	/// Summary description for ProcessItemLink.
	/// </summary>
	public class ProcessItemLink : ICloneable
	{
		private string _name;
		private string _data;
		private string _target = null;
		private string _url = null;
		private DocumentTypes _type = DocumentTypes.None;
		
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

		public string Data
		{
			get
			{
				return _data;
			}
			set
			{
				_data = value;
				// Needs at least eight fields, since Url is at position 7. For example,
				// "v|_blank|p|c|pv|t|ti|u" gives Target "_blank" and URL "u". Fewer fields throw
				// IndexOutOfRangeException.
				string[] dataSplit = _data.Split('|');
				_target = dataSplit[(int)PageDataParameterPositions.Target];
				_url = dataSplit[(int)PageDataParameterPositions.Url];
			}
		}

		public string Target
		{
			get
			{
				return _target;
			}
		}

		public string URL
		{
			get
			{
				return _url;
			}
		}

		public DocumentTypes Type
		{
			get
			{
				return _type;
			}
		}

		public ProcessItemLink(string name, string data, DocumentTypes type)
		{
			_name = name;
			Data = data;
			_type = type;
		}

		public ProcessItemLink Clone()
		{
			// Rebuilds through the constructor, so Target and URL are derived again from the
			// copied Data.
			return new ProcessItemLink(Name, Data, Type);
		}

		#region ICloneable Members

		object ICloneable.Clone()
		{
			return Clone();
		}

		#endregion
	}
}
