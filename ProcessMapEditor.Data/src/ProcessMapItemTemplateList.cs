/*
 * Keeps ProcessMapItemTemplate entries and offers lookups by Id and by reference, plus an in-place
 * sort by Name. Add, Insert, Remove and the indexer go through the checked List, whose hooks
 * reject anything that is not a template. AddRange and SortByName work on InnerList directly and
 * skip those hooks.
 */
using System;
using System.Collections;

namespace ProcessMapEditor.Data
{
	public class ProcessMapItemTemplateList: System.Collections.CollectionBase
	{
		// Typesafe indexer.
		public ProcessMapItemTemplate this[int i]
		{
			get
			{
				return (ProcessMapItemTemplate)List[i];
			}
			set
			{
				List[i] = value;
			}
		}

		public ProcessMapItemTemplateList()
		{
		}

		// Wrapper to the List.Add.
		public int Add(ProcessMapItemTemplate processMapItemTemplate)
		{
			return List.Add(processMapItemTemplate);
		}
		// Wrapper to the InnerList.AddRange.
		public void AddRange(ProcessMapItemTemplateList list)
		{
			// Appends every element of list in one step on InnerList, so OnInsert and OnValidate
			// are not called for the added items.
			InnerList.AddRange(list);
		}

		// Wrapper to the List.Remove()
		public void Remove(ProcessMapItemTemplate processMapItemTemplate)
		{
			List.Remove(processMapItemTemplate);
		}

		public int GetIndex(ProcessMapItemTemplate processMapItemTemplate)
		{
			// Compares by reference and returns the first match, or -1.
			for (int i=0; i < Count; i++)
			{
				if (this[i] == processMapItemTemplate)
				{
					return i;
				}
			}
			return -1;
		}

		// Typesafe custom method
		public bool ContainsID(int id)
		{
			// Same linear scan as GetIndexById, reporting only whether some template has the id.
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Id == id)
				{
					return true;
				}
			}
			return false;
		}

		// Wrapper to the List.Insert()
		public void Insert(int index, ProcessMapItemTemplate processMapItemTemplate)
		{
			List.Insert(index, processMapItemTemplate);
		}

		/// <summary>
		/// Returns the index of the first template with the id, or -1; duplicate ids are not
		/// detected.
		/// </summary>
		public int GetIndexById(int id)
		{
			for (int i = 0; i < Count; i++)
			{
				if (this[i].Id == id)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Returns null rather than throwing when no template has the id.
		/// </summary>
		public ProcessMapItemTemplate GetItemById(int id)
		{
			int index = GetIndexById(id);
			if (index >= 0)
			{
				return this[index];
			}
			return null;
		}

		public void SortByName()
		{
			// ArrayList sorting is not stable, so templates with equal names may change their
			// relative order.
			InnerList.Sort(new ProcessMapItemNameComparer());
		}

		protected override void OnInsert(int index, object value)
		{
			if (!(value is ProcessMapItemTemplate))
			{
				throw new ArgumentException("value must be of type ProcessMapItemTemplate.", "value");
			}
		}

		protected override void OnRemove(int index, object value)
		{
			if (!(value is ProcessMapItemTemplate))
			{
				throw new ArgumentException("value must be of type ProcessMapItemTemplate.", "value");
			}
		}

		protected override void OnSet(int index, object oldValue, object newValue)
		{
			if (!(newValue is ProcessMapItemTemplate))
			{
				throw new ArgumentException("newValue must be of type ProcessMapItemTemplate.", "newValue");
			}
		}

		protected override void OnValidate(object value)
		{
			if (!(value is ProcessMapItemTemplate))
			{
				throw new ArgumentException("value must be of type ProcessMapItemTemplate.");
			}
		}
	}
}
