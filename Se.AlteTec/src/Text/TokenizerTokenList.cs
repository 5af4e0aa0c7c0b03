/*
 * A typed CollectionBase of tokens kept in position order without overlaps, unless
 * AllowOverlappingGroups is set; then Add and AddRange append straight to InnerList unchecked. The
 * list also looks up tokens by position, sorts with a comparer, clones its tokens and enumerates
 * the tokens of a group token.
 */
using System;
using System.Collections;

namespace Se.AlteTec.Text
{
	public class TokenizerTokenList : System.Collections.CollectionBase
	{
		public TokenizerToken this[int i]
		{
			get { return (TokenizerToken) List[i]; }
			set { List[i] = value; }
		}

		public bool AllowOverlappingGroups;

		public TokenizerTokenList()
		{
			// nothing to do.
		}

		public TokenizerTokenList(bool allowOverlappingGroups)
		{
			AllowOverlappingGroups = allowOverlappingGroups;
		}

		public int Add(TokenizerToken tokenizerToken)
		{
			if(AllowOverlappingGroups)
				return InnerList.Add(tokenizerToken);

			// A token starting at or after the last token's end is appended; earlier ones go into
			// a gap found by GetInsertIndex, and the method throws when no gap fits.
			int lastIndex = 0;
			if(Count > 0)
			{
				TokenizerToken lastToken = this[Count-1];
				lastIndex = lastToken.EndIndex;
			}
			if (tokenizerToken.Index >= lastIndex)
				return List.Add(tokenizerToken);

			int index = GetInsertIndex(
				tokenizerToken.Index, tokenizerToken.EndIndex);
			if (index == -1)
				throw new ArgumentOutOfRangeException("tokenizerToken",
					"The token is overlapping existing tokens in the list. unable to enter it in the list."); 

			Insert(index, tokenizerToken);
			return index;
		}

		public void AddRange(TokenizerTokenList list)
		{
			if(AllowOverlappingGroups) 
			{
				InnerList.AddRange(list);
				return;
			}

			foreach(TokenizerToken e in list)
			{
				Add(e);
			}
		}

		public void Remove(TokenizerToken tokenizerToken)
		{
			List.Remove(tokenizerToken);
		}

		public int GetIndex(TokenizerToken tokenizerToken)
		{
			for(int i = 0; i < Count; i++)
			{
				if(this[i] == tokenizerToken)
					return i;
			}
			return -1;
		}

		public void Insert(int index, TokenizerToken tokenizerToken)
		{ 
			List.Insert(index, tokenizerToken); 
		}

		/// <summary>
		/// Returns the position of the first gap that holds the span, Count when it starts after
		/// every token, or -1 on overlap. With tokens [0,3) and [5,8), span [3,5) returns 1 and
		/// span [1,2) returns -1.
		/// </summary>
		public int GetInsertIndex(int tokenStartIndex, int tokenEndIndex)
		{
			int lastEndIndex = 0;
			int resultIndex = -1;
			for(int i = 0; i < Count; i++)
			{
				// Once a previous token ends past the new start, no later gap can hold the span.
				if(lastEndIndex > tokenStartIndex)
					return resultIndex;

				TokenizerToken currentToken = this[i];
				if(tokenStartIndex >= lastEndIndex && 
					tokenEndIndex <= currentToken.Index)
					resultIndex = i;
				
				// A gap found at an earlier position is returned on the following pass.
				if(resultIndex > -1 && resultIndex != i )
					return resultIndex;

				lastEndIndex = currentToken.EndIndex;
			}

			if(resultIndex > -1)
				return resultIndex;
			
			if(tokenStartIndex >= lastEndIndex)
				return Count;
			else
				return -1;
		}

		public TokenizerToken GetTokenAt(int index)
		{
			foreach(TokenizerToken token in this) 
			{
				// Spans are half-open, so a position equal to a token's EndIndex is not inside it,
				// and zero-length tokens never match.
				if(token.Index <= index && token.EndIndex > index)
					return token;
			}
			return null;
		}

		public void Sort()
		{
			// Sorting works on InnerList, so the validation hooks do not run.
			InnerList.Sort(TokenizerTokenComparer.Instance);
		}

		public virtual object Clone(GroupTokenList groupTokens)
		{
			TokenizerTokenList clone = new TokenizerTokenList(AllowOverlappingGroups);
			foreach(TokenizerToken token in this)
			{
				// Cloned tokens pass through Add again, so ordering and overlap checks apply when
				// overlaps are not allowed.
				clone.Add(token.Clone(groupTokens));
			}
			return clone;
		}

		public TokenizerTokenEnumerator GetEnumeratorForGroupingToken(GroupToken groupingToken)
		{
			return GetEnumeratorForGroupingToken(groupingToken, false);
		}

		public TokenizerTokenEnumerator GetEnumeratorForGroupingToken(GroupToken groupingToken, bool backwards)
		{
			return new TokenizerTokenEnumerator(this, groupingToken, backwards);
		}

		public TokenizerToken GetLastTokenByGroupingToken(GroupToken groupingToken)
		{
			// The backwards enumeration yields the last token first; null is returned when the
			// group has no tokens.
			foreach(TokenizerToken token in GetEnumeratorForGroupingToken(groupingToken, true))
				return token;
			return null;
		}

		public TokenizerToken GetFirstTokenByGroupingToken(GroupToken groupingToken)
		{
			foreach(TokenizerToken token in GetEnumeratorForGroupingToken(groupingToken))
				return token;
			return null;
		}

		protected override void OnInsert(int index, object value) 
		{
			if(!(value is TokenizerToken)) 
				throw new ArgumentException("value must be of type TokenizerToken.", "value"); 
		}

		protected override void OnRemove(int index, object value)
		{
			if(!(value is TokenizerToken)) 
				throw new ArgumentException("value must be of type TokenizerToken.", "value"); 
		}
		
		protected override void OnSet(int index, object oldValue, object newValue) 
		{
			if(!(newValue is TokenizerToken)) 
				throw new ArgumentException("newValue must be of type TokenizerToken.", "newValue"); 
		}
		
		protected override void OnValidate(object value)
		{
			if(!(value is TokenizerToken)) 
				throw new ArgumentException("value must be of type TokenizerToken.");
		}
	}
}
