/*
 * Base for map items that carry connectors and are built from a ConnectableTemplate. The connector
 * list is created empty on first read when nothing assigned one, and ConnectableTemplate casts
 * Template, throwing InvalidCastException for any other template type.
 */
using System;
using System.Drawing;

using ProcessMapEditor.Data.Templates;

namespace ProcessMapEditor.Data.MapItems
{
	/// <summary>
	/// Summary description for ConnectableMapItem.
	/// </summary>
	public abstract class ConnectableMapItem : ProcessMapItem
	{
		private ProcessMapItemConnectorList _connectors;
		public ProcessMapItemConnectorList Connectors
		{
			get
			{
				if(_connectors == null)
				{
					_connectors = new ProcessMapItemConnectorList();
				}
				return _connectors;
			}
			set
			{
				_connectors = value;
			}
		}

		public ConnectableTemplate ConnectableTemplate
		{
			get
			{
				return (ConnectableTemplate)Template;
			}
		}

		[Obsolete("This constructor is only used by serialization", false)]
		public ConnectableMapItem()
		{
			// Only used by serialization
		}

		public ConnectableMapItem(ProcessMap map, ConnectableTemplate template) : base(map, template)
		{
			foreach(ProcessMapItemConnector connector in template.Connectors)
			{
				// One connector per template connector, passing on its type, location and size,
				// with this item given as its parent.
				ProcessMapItemConnector newConnector = new ProcessMapItemConnector(
					this,
					connector.ConnectorType,
					connector.Location,
					connector.Size);
			}
		}
	}
}
