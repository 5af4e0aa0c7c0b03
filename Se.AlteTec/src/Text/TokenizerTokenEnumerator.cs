using System;
using System.Collections;

namespace Se.AlteTec.Text
{
	/// <summary>
	/// Basic implementation of an enumerator to be used on the <see cref="TokenizerTokenList"/> class.
	/// 
	/// This enumerator accepts a GroupingToken as a parameter on initialization. This token may be <c>null</c>
	/// which will result in that all tokens are enumerated. If the GroupingToken is not <c>null</c> then only
	/// tokens with the specified associated GroupingToken are enumerated.
	/// 
	/// This enumerator is also configurable with respect to the enumeration direction, probably this is only
	/// important when the TokenizerTokenList is sorted and when it contains non overlapping tokens. If it does
	/// overlapp it is not predictable wich token that will be the current token since it depends on when an overlap
	/// appeared. 
	/// </summary>
	public class TokenizerTokenEnumerator : IEnumerator, IEnumerable
	{
		#region Fields

		/// <summary>
		/// Positioned before the first element, or after the last when enumerating backwards, until
		/// MoveNext is called.
		/// </summary>
		private int Pos = -1;
		private GroupToken GroupingToken = null;
		private TokenizerTokenList ParentList = null;
		private bool Backwards = false;

		#endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="parentList">The TokenizerTokenList that should be enumerated. Must not be <c>null</c>.</param>
		/// <param name="groupingToken">A GroupingToken which will be used as a filter. Tokens with the specified GroupingToken
		/// will be enumerated if this token is not <c>null</c>. if it is all Tokens will be enumerated.</param>
		public TokenizerTokenEnumerator(TokenizerTokenList parentList, GroupToken groupingToken)
			: this(parentList, groupingToken, false)
		{
		}

		/// <summary>
		/// Creates a new instance
		/// </summary>
		/// <param name="parentList">The TokenizerTokenList that should be enumerated. Must not be <c>null</c>.</param>
		/// <param name="groupingToken">A GroupingToken which will be used as a filter. Tokens with the specified GroupingToken
		/// will be enumerated if this token is not <c>null</c>. if it is all Tokens will be enumerated.</param>
		/// <param name="backwards">if <c>true</c> enumerates the passed TokenizerTokenList in the opposite direction.</param>
		public TokenizerTokenEnumerator(TokenizerTokenList parentList, GroupToken groupingToken, bool backwards)
		{
			if (parentList == null)
			{
				throw new ArgumentNullException ("parentList");
			}
			ParentList = parentList;
			GroupingToken = groupingToken;
			Backwards = backwards;
			Reset();
		}

		#endregion

		#region IEnumerator implementation

		/// <summary>
		/// Resets the current position
		/// </summary>
		public void Reset()
		{
			// Backwards starts one past the end so the first MoveNext lands on the last element.
			Pos = (Backwards)?(ParentList.Count):(-1);
		}

		/// <summary>
		/// Returns the <see cref="TokenizerToken"/> on the current position
		/// </summary>
		public object Current
		{
			get 
			{
				// Reading before MoveNext, or after it has returned false, throws instead of
				// returning null.
				if (Pos < 0 || Pos >= ParentList.Count)
				{
					throw new IndexOutOfRangeException ("Pos " + Pos + " is out of range");
				}
				return ParentList[Pos];
			}
		}

		/// <summary>
		/// Moves the current position forward in the direction defined in the object creation.
		/// </summary>
		/// <returns>true if a new position was available, false if we have reached the end of the TokenizerGroups</returns>
		public bool MoveNext()
		{
			Pos += (Backwards)?(-1):(1);
			// Skips tokens whose grouping token differs from the filter; a token with a null
			// grouping token throws in the Equals call when a filter is set.
			while (GroupingToken != null && Pos >= 0 && Pos < ParentList.Count && (((TokenizerToken)Current).GroupingToken == null && GroupingToken != null || !((TokenizerToken)Current).GroupingToken.Equals(GroupingToken)))
			{
				// Bypass all tokens that do not mach the set grouping token.
				Pos += (Backwards)?(-1):(1);
			}
			return (Pos >= 0 && Pos < ParentList.Count);
		}

		/// <summary>
		/// Returns this object since this instance is the enumerator
		/// </summary>
		/// <returns>this</returns>
		public IEnumerator GetEnumerator()
		{
			// The list enumerates this same instance, so a second foreach continues from the
			// current position unless Reset is called.
			return this;
		}

		#endregion
	}

}
