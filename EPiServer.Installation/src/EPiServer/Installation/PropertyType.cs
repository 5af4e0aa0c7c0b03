/*
 * Holds one property-type row as an immutable record: the constructor takes all five values and
 * each read-only property returns its value unchanged.
 */
using System;

namespace EPiServer.Installation
{
	/// <summary>
	/// A row of the EPiServer property-type table (netPageDefinitionTypeList/Save).
	/// </summary>
	public class PropertyType
	{
		private int _id;
		private string _name;
		private int _property;
		private string _typeName;
		private string _assemblyName;

		/// <summary>
		/// No argument is checked, so null names or type names are stored as given.
		/// </summary>
		public PropertyType(int id, string name, int property, string typeName, string assemblyName)
		{
			_id = id;
			_name = name;
			_property = property;
			_typeName = typeName;
			_assemblyName = assemblyName;
		}

		public int ID
		{
			get { return _id; }
		}
		public string Name
		{
			get { return _name; }
		}
		public int Property
		{
			get { return _property; }
		}
		public string TypeName
		{
			get { return _typeName; }
		}
		public string AssemblyName
		{
			get { return _assemblyName; }
		}
	}
}
