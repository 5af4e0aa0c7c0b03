/*
 * A typed list of TokenizerGroupToken used for nesting: each group holds its own Groups list, and
 * _parent names the group that owns this list, null at the top. The insert, remove and set hooks
 * keep each token's _parentList pointing at the list that holds it. Position queries test the
 * half-open range Index..EndIndex, or InnerIndex..InnerEndIndex for contents. GetGroupTokenAt
 * descends through the nested lists to the innermost group.
 */
using System;

namespace Se.AlteTec.Text
{
	public class TokenizerGroupTokenList : TokenizerTokenList
	{
		internal TokenizerGroupToken _parent;

		public TokenizerGroupToken this[int i]
		{
			get {return (TokenizerGroupToken)List[i];} 
			set {List[i] = value;}
		}


		internal TokenizerGroupTokenList() : this(null) {}
		internal TokenizerGroupTokenList(TokenizerGroupToken parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// Requires a parent, whose Source the new token shares. An index that falls inside a token
		/// starting elsewhere is refused. The new group is created at that index and appended at
		/// the end of the list, not in index order.
		/// </summary>
		public TokenizerGroupToken CreateEmptyTokenAt(int index, GroupToken groupingToken)
		{
			if(_parent == null) 
			{
				throw new ApplicationException("Can't create an empty token if no parent TokenizerGroupToken exists.");
			}
			TokenizerToken t = GetTokenAt(index);
			if(t != null && t.Index != index) 
			{
				throw new ArgumentOutOfRangeException("index", "Can't create an empty token at the supplied index since it is already occupied by a group.");
			}
			t = new TokenizerGroupToken(_parent, index, 0, index, 0, groupingToken, _parent.Source);
			Add(t);
			return t as TokenizerGroupToken;
		}

		public int Add(TokenizerGroupToken tokenizerGroupToken)
		{
			return base.Add(tokenizerGroupToken);
		}

		public void Remove(TokenizerGroupToken tokenizerGroupToken)
		{
			List.Remove(tokenizerGroupToken);
		}

		public int GetIndex(TokenizerGroupToken tokenizerGroupToken)
		{
			for(int x = 0; x < this.Count; x++)
			{
				if(this[x] == tokenizerGroupToken)
					return x;
			}
			return -1;
		}

		public void Insert(int index, TokenizerGroupToken tokenizerGroupToken)
		{
			List.Insert(index, tokenizerGroupToken);
		}

		/// <summary>
		/// Returns the deepest group whose range holds index, or null when none does. In "(a(b))",
		/// index 3 lies in the inner group, so that group is returned rather than the outer one.
		/// </summary>
		public TokenizerGroupToken GetGroupTokenAt(int index)
		{
			TokenizerGroupToken groupToken = null;
			foreach(TokenizerGroupToken token in this)
			{
				if(token.Index <= index && token.EndIndex > index)
				{
					groupToken = token.Groups.GetGroupTokenAt(index);
					if(groupToken == null)
						return token;
					else
						return groupToken;
				}
			}

			return null;
		}

		public bool IsInGroup(int index)
		{
			// A single position is in a group when Index <= index < EndIndex, so the position
			// right after a group is not.
			foreach(TokenizerGroupToken token in this)
			{
				if(token.Index <= index && token.EndIndex > index)
					return true;
			}

			return false;
		}

		public bool IsInGroup(TokenizerToken token)
		{
			return IsInGroup(token.Index, token.EndIndex);
		}

		/// <summary>
		/// True when the range startIndex..stopIndex, with stop exclusive, overlaps any group: the
		/// group holds startIndex, holds the last position before stopIndex, or starts inside the
		/// range. For a group over 2..5, the range 5..8 only touches it and gives false, while
		/// 0..10 gives true by the third test.
		/// </summary>
		public bool IsInGroup(int startIndex, int stopIndex)
		{
			foreach(TokenizerGroupToken token in this)
			{
				if(token.Index <= startIndex && token.EndIndex > startIndex || token.Index < stopIndex && token.EndIndex >= stopIndex || startIndex <= token.Index && stopIndex > token.Index)
					return true;
			}

			return false;
		}

		public bool IsInGroupContents(int index)
		{
			// A single position is in the contents when InnerIndex <= index < InnerEndIndex, so
			// the end token itself is not.
			foreach(TokenizerGroupToken token in this)
			{
				if(token.InnerIndex <= index && token.InnerEndIndex > index)
					return true;
			}

			return false;
		}

		public bool IsInGroupContents(TokenizerToken token)
		{
			return IsInGroupContents(token.Index, token.EndIndex);
		}

		/// <summary>
		/// The same overlap test as IsInGroup, made against each group's inner range.
		/// </summary>
		public bool IsInGroupContents(int startIndex, int stopIndex)
		{
			foreach(TokenizerGroupToken token in this)
			{
				if(token.InnerIndex <= startIndex && token.InnerEndIndex > startIndex || token.InnerIndex < stopIndex && token.InnerEndIndex >= stopIndex || startIndex <= token.InnerIndex && stopIndex > token.InnerIndex)
					return true;
			}

			return false;
		}

		public int IndexOf(TokenizerGroupToken token)
		{
			for(int x = 0; x < List.Count; x++) 
			{
				if(this[x] == token) 
				{
					return x;
				}
			}
			return -1;
		}
		/// <summary>
		/// Throws if the token is not in this list; returns null past the last item.
		/// </summary>
		internal TokenizerGroupToken NextSibling(TokenizerGroupToken token)
		{
			int i = IndexOf(token);
			if(i == -1) 
			{
				throw new ApplicationException("The supported token is not part of this collection");
			}
			if(i+1 < Count)
				return this[i+1];
			else 
				return null;
		}

		internal TokenizerGroupToken PreviousSibling(TokenizerGroupToken token)
		{
			int i = IndexOf(token);
			if(i == -1) 
			{
				throw new ApplicationException("The supported token is not part of this collection");
			}
			if(i > 0)
				return this[i-1];
			else
				return null;
		}

		public override object Clone(GroupTokenList groupTokens)
		{
			return Clone(null, groupTokens);
		}

		/// <summary>
		/// Makes a deep copy: each group is cloned and added, so the copies get the new list as
		/// _parentList, and the new list gets parent as its owner.
		/// </summary>
		public object Clone(TokenizerGroupToken parent, GroupTokenList groupTokens)
		{
			TokenizerGroupTokenList clone = new TokenizerGroupTokenList(parent);
			foreach(TokenizerGroupToken gtt in this)
			{
				clone.Add((TokenizerGroupToken)gtt.Clone(groupTokens));
			}
			return clone;

		}
		protected override void OnInsert(int index, Object value) 
		{
			if(!(value is TokenizerGroupToken)) 
			{
				throw new ArgumentException("value must be of type TokenizerGroupToken.", "value");
			}			
		}
		protected override void OnRemove(int index, Object value) 
		{
			if(!(value is TokenizerGroupToken)) 
			{
				throw new ArgumentException("value must be of type TokenizerGroupToken.", "value");
			}			
		}
		protected override void OnSet(int index, Object oldValue, Object newValue) 
		{
			if(!(newValue is TokenizerGroupToken)) 
			{
				throw new ArgumentException("newValue must be of type TokenizerGroupToken.", "newValue");
			}			
		}
		protected override void OnValidate(Object value) 
		{
			if(!(value is TokenizerGroupToken)) 
			{
				throw new ArgumentException("value must be of type TokenizerGroupToken.");
			}
		}
		
		protected override void OnClearComplete() 
		{
			foreach(TokenizerGroupToken token in this) 
			{
				token._parentList = null;				
			}
			base.OnClearComplete();
		}
		protected override void OnInsertComplete(int index, Object value) 
		{
			TokenizerGroupToken groupToken = value as TokenizerGroupToken;
			groupToken._parentList = this;
			base.OnInsertComplete(index, value);
		}
		protected override void OnRemoveComplete(int index, Object value) 
		{
			TokenizerGroupToken groupToken = value as TokenizerGroupToken;
			groupToken._parentList = null;
			base.OnRemoveComplete(index, value);
		}
		/// <summary>
		/// The replaced token is detached and the new one attached to this list.
		/// </summary>
		protected override void OnSetComplete(int index, Object oldValue, Object newValue) 
		{
			TokenizerGroupToken groupToken;

			groupToken = (TokenizerGroupToken)oldValue;
			groupToken._parentList = null;

			groupToken = (TokenizerGroupToken)newValue;
			groupToken._parentList = this;

			base.OnSetComplete(index, oldValue, newValue);
		}
	}
}
