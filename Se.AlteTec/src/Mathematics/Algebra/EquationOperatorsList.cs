/*
 * A typed collection of EquationOperators built on CollectionBase. The On hooks reject a value of
 * any other type before an insert, removal or replacement made through List. The Complete hooks
 * raise CollectionChanged after each such change and after a clear.
 */
using System;

namespace Se.AlteTec.Mathematics.Algebra
{
	public class EquationOperatorsList : System.Collections.CollectionBase
	{
		public EquationOperators this[int i]
		{
			get { return (EquationOperators) List[i]; }
			set { List[i] = value; }
		}

		public EquationOperatorsList()
		{
		}

		public int Add(EquationOperators equationOperators)
		{
			return List.Add(equationOperators);
		}

		public void AddRange(EquationOperatorsList equationOperatorsList)
		{
			// Writing to InnerList skips the type checks and raises no CollectionChanged event for
			// the added items.
			this.InnerList.AddRange(equationOperatorsList);
		}

		public void Remove(EquationOperators equationOperators)
		{
			List.Remove(equationOperators);
		}

		/// <summary>
		/// A linear scan with == that returns the first matching position, or -1 when no element
		/// matches.
		/// </summary>
		public int GetIndex(EquationOperators equationOperators)
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i] == equationOperators)
					return i;
			}
			return -1;
		}

		public void Insert(int index, EquationOperators equationOperators)
		{ 
			List.Insert(index, equationOperators); 
		}

		public bool Contains(EquationOperators equationOperators)
		{ 
			return List.Contains(equationOperators); 
		}

		protected override void OnInsert(int index, object value) 
		{
			if(!(value is EquationOperators)) 
				throw new System.ArgumentException("value must be of type EquationOperators.", "value"); 
		}

		protected override void OnRemove(int index, object value)
		{
			if(!(value is EquationOperators)) 
				throw new System.ArgumentException("value must be of type EquationOperators.", "value"); 
		}
		
		protected override void OnSet(int index, object oldValue, object newValue) 
		{
			if(!(newValue is EquationOperators)) 
				throw new System.ArgumentException("newValue must be of type EquationOperators.", "newValue"); 
		}
		
		protected override void OnValidate(object value)
		{
			if(!(value is EquationOperators)) 
				throw new System.ArgumentException("value must be of type EquationOperators.");
		}

		/// <summary>
		/// Backing delegate for the explicit event accessors; null while no handler is attached.
		/// </summary>
		private EventHandler collectionChangedHandlers;

		public event EventHandler CollectionChanged
		{
			add { collectionChangedHandlers += value; }
			remove { collectionChangedHandlers -= value; }
		}

		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			this.OnCollectionChanged(EventArgs.Empty);
		}

		protected override void OnInsertComplete(int index, object value)
		{
			base.OnInsertComplete(index, value);
			this.OnCollectionChanged(EventArgs.Empty);
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			base.OnRemoveComplete(index, value);
			this.OnCollectionChanged(EventArgs.Empty);
		}
	
		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			base.OnSetComplete(index, oldValue, newValue);
			this.OnCollectionChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Handlers receive this list as sender and an empty EventArgs from every Complete hook.
		/// </summary>
		protected virtual void OnCollectionChanged(EventArgs e)
		{
			if (collectionChangedHandlers != null)
				collectionChangedHandlers(this, e);
		}
	}
}
