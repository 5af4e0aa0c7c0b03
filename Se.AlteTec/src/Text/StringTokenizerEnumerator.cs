/*
 * Walks the tokenizer's Source from left to right, merging its parsed delimiter tokens and its
 * group tokens by start index. The text between them is returned as new ItemTokens. LastEndIndex
 * is the cursor: everything before it has already been returned.
 */
using System;
using System.Collections;

using Se.AlteTec.Text;

namespace Se.AlteTec.Text
{
	public class StringTokenizerEnumerator : IEnumerator, IEnumerable
	{
		private StringTokenizer Tokenizer = null;

		private int GroupPosition = -1;
		private int TokenPosition = -1;
		private int LastEndIndex = 0;

		private TokenizerEnumerationModes Mode = TokenizerEnumerationModes.IncludeTokens;

		private TokenizerToken _currentToken = null;

		private int NextTokenIndex
		{
			get
			{
				if (TokenPosition + 1 < Tokenizer.ParsedTokens.Count)
					return Tokenizer.ParsedTokens[TokenPosition + 1].Index;
				else
					return -1;
			}
		}

		private int NextGroupIndex
		{
			get
			{
				if (GroupPosition + 1 < Tokenizer.Groups.Count)
					return Tokenizer.Groups[GroupPosition + 1].Index;
				else
					return -1;
			}
		}

		private bool ReturnText
		{
			get	{ return ((Mode & TokenizerEnumerationModes.ReturnTokens) == 0); }
		}
		#region IEnumerator Members

		/// <summary>
		/// Entries that start before the cursor are skipped first, such as delimiters inside a
		/// group already returned. The earlier of the next group and the next token wins, and a tie
		/// goes to the token; any uncovered text before it is returned first. For "a+(b)" the calls
		/// yield "a", "+", then the group at index 2, then false.
		/// </summary>
		public bool MoveNext()
		{
			while (NextGroupIndex < LastEndIndex && NextGroupIndex >= 0)
				GroupPosition++;

			while (NextTokenIndex < LastEndIndex && NextTokenIndex >= 0)
				TokenPosition++;

			int groupindex = NextGroupIndex;
			int tokenindex = NextTokenIndex;

			if ((groupindex > -1 && tokenindex == -1) || (groupindex > -1 && groupindex < tokenindex))
			{
				if (LastEndIndex < groupindex)
				{
					_currentToken = new ItemToken(LastEndIndex, groupindex - LastEndIndex, Tokenizer.Source);
					LastEndIndex = groupindex;
					return true;
				}
				else 
				{
					_currentToken = Tokenizer.Groups[++GroupPosition];
					LastEndIndex = _currentToken.EndIndex;
					return true;
				}
			}
			else if (tokenindex > -1)
			{
				if (LastEndIndex < tokenindex)
				{
					_currentToken = new ItemToken(LastEndIndex, tokenindex - LastEndIndex, Tokenizer.Source);
					LastEndIndex = tokenindex;
					return true;
				}
				else 
				{
					_currentToken = Tokenizer.ParsedTokens[++TokenPosition];
					LastEndIndex = _currentToken.EndIndex;
					return true;
				}
			}
			else if (LastEndIndex < Tokenizer.Source.Length)
			{
				_currentToken = new ItemToken(LastEndIndex, Tokenizer.Source.Length - LastEndIndex, Tokenizer.Source);
				LastEndIndex = Tokenizer.Source.Length;
				return true;
			}
			else
				return false;
		}

		public void Reset()
		{
			TokenPosition = -1;
			GroupPosition = -1;
			LastEndIndex = 0;
		}

		/// <summary>
		/// With the ReturnTokens flag unset this yields the token's text; otherwise it yields the
		/// token itself.
		/// </summary>
		public object Current {get {return ReturnText ? (object)_currentToken.Value : (object)_currentToken;}}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Resets and returns the same instance, so two loops over one enumerator share one cursor.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			Reset();
			return this;
		}


		#endregion
		public StringTokenizerEnumerator(StringTokenizer tokenizer)
		{
			Tokenizer = tokenizer;
		}

		public StringTokenizerEnumerator(StringTokenizer tokenizer, TokenizerEnumerationModes mode)
		{
			Tokenizer = tokenizer;
			Mode = mode;
		}
	}
}
