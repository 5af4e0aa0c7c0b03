/*
 * A ToolBarButton-only list that raises CollectionChanged through CollectionBase's completion
 * hooks, once after each clear, insert, remove or set.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Se.AlteTec.Windows.Forms
{
	/// <summary>
	/// The buttons of a ToolBar; raises CollectionChanged after each clear, insert, remove or set.
	/// </summary>
	public class ToolBarButtonList : CollectionBase
	{
		public event EventHandler CollectionChanged;

		public ToolBarButton this[int i]
		{
			get{ return (ToolBarButton)List[i]; }
			set{ List[i] = value; }
		}

		public int Add(ToolBarButton button)
		{
			return List.Add(button);
		}

		public void AddRange(ToolBarButton[] buttons)
		{
			foreach (ToolBarButton button in buttons)
				Add(button);
		}

		public void Remove(ToolBarButton button)
		{
			// CollectionBase throws ArgumentException for a button not in the list.
			List.Remove(button);
		}

		protected override void OnValidate(Object value)
		{
			// Null also fails this test, so null entries are rejected.
			if (!(value is ToolBarButton))
				throw new ArgumentException("value must be of type ToolBarButton.");
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			// Clear raises the event even when the list was already empty.
			OnCollectionChanged(EventArgs.Empty);
		}

		protected override void OnInsertComplete(int index, Object value)
		{
			base.OnInsertComplete(index, value);
			OnCollectionChanged(EventArgs.Empty);
		}

		protected override void OnRemoveComplete(int index, Object value)
		{
			base.OnRemoveComplete(index, value);
			OnCollectionChanged(EventArgs.Empty);
		}

		protected override void OnSetComplete(int index, Object oldValue, Object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			OnCollectionChanged(EventArgs.Empty);
		}

		protected virtual void OnCollectionChanged(EventArgs e)
		{
			// Without subscribers nothing happens.
			if (CollectionChanged != null) CollectionChanged(this, e);
		}
	}
}
