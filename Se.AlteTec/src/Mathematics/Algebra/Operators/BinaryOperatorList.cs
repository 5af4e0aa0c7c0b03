/*
 * A typed CollectionBase list of BinaryOperator that also serves as a stack through LastItem and
 * Pop. The OnValidate, OnInsert, OnRemove and OnSet overrides reject any other type. Each
 * completed clear, insert, remove or set raises CollectionChanged.
 */
using System;
using System.Collections;

using Se.AlteTec.Mathematics.Algebra.Operators;

namespace Se.AlteTec.Mathematics.Algebra.Operators
{
	public class BinaryOperatorList : CollectionBase
	{
		public BinaryOperator this[int i]
		{
			get {return (BinaryOperator)List[i];} 
			set {List[i] = value;}
		}

		/// <summary>
		/// Top of the stack; null when the list is empty.
		/// </summary>
		public BinaryOperator LastItem
		{
			get
			{
				if (Count > 0)
					return this[Count - 1];
				else
					return null;
			}
		}

		public BinaryOperatorList() {}

		public int Add(BinaryOperator binaryOperator)
		{
			return List.Add(binaryOperator);
		}

		/// <summary>
		/// Items are added straight to InnerList, so they skip the type checks and no
		/// CollectionChanged event is raised for them.
		/// </summary>
		public void AddRange(BinaryOperatorList binaryOperatorList)
		{
			InnerList.AddRange(binaryOperatorList);
		}
		public void Remove(BinaryOperator binaryOperator)
		{
			List.Remove(binaryOperator);
		}

		public int GetIndex(BinaryOperator binaryOperator)
		{
			for(int x = 0; x < this.Count; x++)
			{
				if(this[x] == binaryOperator)
					return x;
			}
			return -1;
		}

		public void Insert(int index, BinaryOperator binaryOperator)
		{
			List.Insert(index, binaryOperator);
		}

		public bool Contains(BinaryOperator binaryOperator)
		{
			return List.Contains(binaryOperator);
		}

		/// <summary>
		/// Returns null on an empty list instead of throwing. Otherwise it removes the last item
		/// through RemoveAt, which runs the remove hooks and raises CollectionChanged.
		/// </summary>
		public BinaryOperator Pop()
		{
			if (Count == 0)
				return null;

			BinaryOperator op = LastItem;
			RemoveAt(Count - 1);
			return op;
		}

		protected override void OnInsert(int index, Object value) 
		{
			if(!(value is BinaryOperator)) 
			{
				throw new ArgumentException("value must be of type BinaryOperator.", "value");
			}			
		}
		protected override void OnRemove(int index, Object value) 
		{
			if(!(value is BinaryOperator)) 
			{
				throw new ArgumentException("value must be of type BinaryOperator.", "value");
			}			
		}
		protected override void OnSet(int index, Object oldValue, Object newValue) 
		{
			if(!(newValue is BinaryOperator)) 
			{
				throw new ArgumentException("newValue must be of type BinaryOperator.", "newValue");
			}			
		}
		protected override void OnValidate(Object value) 
		{
			if(!(value is BinaryOperator)) 
			{
				throw new ArgumentException("value must be of type BinaryOperator.");
			}
		}

		protected override void OnClearComplete() 
		{
			base.OnClearComplete();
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

		/// <summary>
		/// Raised after the change has been applied, always with EventArgs.Empty.
		/// </summary>
		public event EventHandler CollectionChanged;

		protected virtual void OnCollectionChanged(EventArgs e)
		{
			if (CollectionChanged != null)
				CollectionChanged(this, e);
		}

	}
}
