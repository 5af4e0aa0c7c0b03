/*
 * Holds a fixed catalogue of line end styles, each pairing a MindFusion ArrowHead with a display
 * name, and static lookups over it. The full catalogue is the static array. The selectable list is
 * rebuilt on every read from the configuration's SelectedLines names, in that order. Positions in
 * the selectable list map to catalogue positions through the entry name. In the catalogue, None is
 * the only entry marked as the default start connector.
 */
namespace ProcessMapEditor.Data.V2
{
	using MindFusion.Diagramming.WinForms;

	/// <summary>
	/// Summary description for ProcessItemConnector.
	/// </summary>
	public class ProcessItemConnector
	{
		public static ProcessItemConnector[] ProcessItemConnectorArr
		{
			get
			{
				return _processItemConnectors;
			}
		}

		public static ProcessItemConnector[] SelectableProcessItemConnectorArr
		{
			get
			{
				// A configured name that is not in the catalogue leaves a null entry, because
				// GetProcessItemConnector returns null for it.
				string[] selectableProcessItemConnectorList = DataFactory.Instance.Configuration.SelectedLines;
				ProcessItemConnector[] processItemConnectorList = new ProcessItemConnector[selectableProcessItemConnectorList.Length];

				for (int i = 0; i < selectableProcessItemConnectorList.Length; i++)
				{
					processItemConnectorList[i] = GetProcessItemConnector(selectableProcessItemConnectorList[i]);
				}

				return processItemConnectorList;
			}
		}


		public static int GetDefaultProcessItemConnectorIndex()
		{
			for (int i = 0; i < _processItemConnectors.Length; i++)
			{
				if (_processItemConnectors[i].IsDefaultStartConnector == true)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Names are compared exactly and case-sensitively with string.Equals, and the first match
		/// is returned.
		/// </summary>
		public static ProcessItemConnector GetProcessItemConnector(string name)
		{
			for (int i = 0; i < _processItemConnectors.Length; i++)
			{
				if (_processItemConnectors[i].Name.Equals(name) == true)
				{
					return _processItemConnectors[i];
				}
			}

			return null;
		}

		public static int GetProcessItemConnectorIndex(string name)
		{
			for (int i = 0; i < _processItemConnectors.Length; i++)
			{
				if (_processItemConnectors[i].Name.Equals(name) == true)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		/// Maps a position in the selectable list to a position in the full catalogue. For example,
		/// with SelectedLines of Triangle and Arrow, index 0 gives Triangle's catalogue index 16.
		/// Any negative index gives -1.
		/// </summary>
		public static int GetIndexFromSelectableIndex(int index)
		{
			if (index > -1)
			{
				return  GetProcessItemConnectorIndex(SelectableProcessItemConnectorArr[index].Name);
			}
			
			return -1;
		}

		public static bool IsSelectableProcessItemConnector(string name)
		{
			foreach (ProcessItemConnector connectorTmp in SelectableProcessItemConnectorArr)
			{
				if (connectorTmp.Name.Equals(name))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Array order defines every index the static methods return, so reordering entries changes
		/// them. With None as the only default entry, GetDefaultProcessItemConnectorIndex returns
		/// 5.
		/// </summary>
		private static ProcessItemConnector[] _processItemConnectors = 
			{
				new ProcessItemConnector(ArrowHead.Arrow, "Arrow"),
				new ProcessItemConnector(ArrowHead.BackSlash, "Back slash"),
				new ProcessItemConnector(ArrowHead.BowArrow, "Bow arrow"),
				new ProcessItemConnector(ArrowHead.Circle, "Circle"), 
				new ProcessItemConnector(ArrowHead.DoubleArrow, "Double arrow"), 
				new ProcessItemConnector(ArrowHead.None, "None", true), 
				new ProcessItemConnector(ArrowHead.Pentagon, "Pentagon"), 
				new ProcessItemConnector(ArrowHead.Pointer, "Pointer"), 
				new ProcessItemConnector(ArrowHead.Quill, "Quill"), 
				new ProcessItemConnector(ArrowHead.Reversed, "Reversed"), 
				new ProcessItemConnector(ArrowHead.ReversedTriangle, "Reversed triangle"), 
				new ProcessItemConnector(ArrowHead.ReversedWithCircle, "Reversed with Circle"), 
				new ProcessItemConnector(ArrowHead.ReversedWithLine, "Reversed with Line"), 
				new ProcessItemConnector(ArrowHead.Rhombus, "Rhombus"), 
				new ProcessItemConnector(ArrowHead.Slash, "Slash"), 
				new ProcessItemConnector(ArrowHead.Tetragon, "Tetragon"), 
				new ProcessItemConnector(ArrowHead.Triangle, "Triangle")
			};

		private ArrowHead _head;
		private string _name;
		private bool _isDefaultStartConnector;

		public ProcessItemConnector(object head, string name)
		{
			// The head is passed as object and unboxed to ArrowHead; a value that cannot be
			// unboxed to that type throws InvalidCastException.
			_head = (ArrowHead)head;
			_name = name;
		}

		public ProcessItemConnector(object head, string name, bool isDefaultStartConnector)
		{
			_head = (ArrowHead)head;
			_name = name;
			_isDefaultStartConnector = isDefaultStartConnector;
		}

		/// <summary>
		/// Returns the stored ArrowHead boxed as object.
		/// </summary>
		public object Head
		{
			get
			{
				return _head;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public bool IsDefaultStartConnector
		{
			get
			{
				return _isDefaultStartConnector;
			}
		}
	}
}
