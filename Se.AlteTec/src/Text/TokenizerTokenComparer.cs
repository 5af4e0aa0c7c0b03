/*
 * Orders tokenizer tokens for sorting through one shared instance; the private constructor leaves
 * Instance as the only way to get one.
 */
using System;
using System.Collections;

namespace Se.AlteTec.Text
{
	
	public class TokenizerTokenComparer : IComparer
	{
		public static readonly TokenizerTokenComparer Instance = new TokenizerTokenComparer();
		
		private TokenizerTokenComparer()
		{
		}

		
		public int Compare( object x, object y)
		{
			if(x is TokenizerGroupToken && y is TokenizerGroupToken) return Compare(x as TokenizerGroupToken, y as TokenizerGroupToken);
			if(x is TokenizerToken && y is TokenizerToken) return Compare(x as TokenizerToken, y as TokenizerToken);
			// Pairs that match neither type check compare as equal.
			return 0;
		}

		public int Compare( TokenizerToken x, TokenizerToken y)
		{
			if( x == null && y == null ) return 0;
			if( x == null ) return -1;
			if( y == null ) return 1;
			
			int ret = x.Index.CompareTo(y.Index);	// Compare by index ( second rule )
			// At the same index a token that is not a start token sorts before a start token. Then
			// the longer token comes first, and on a full tie a group token comes first.
			if( ret == 0 && x.IsStartToken != y.IsStartToken) 
			{
				if(!x.IsStartToken) return -1;
				return 1;
			}
			if( ret == 0 ) ret = y.Length.CompareTo(x.Length); // Compare by length of searchToken String
			if( ret == 0 )
			{
				if(x is TokenizerGroupToken) return -1;
				if(y is TokenizerGroupToken) return 1;
				return 0;
			}
			return ret;
		}

		public int Compare( TokenizerGroupToken x, TokenizerGroupToken y)
		{
			if( x == null && y == null ) return 0;
			if( x == null ) return -1;
			if( y == null ) return 1;
			
			// Group tokens sort by lower index first, then longer first, then higher inner index
			// first.
			int ret = x.Index.CompareTo(y.Index);// Compare by index ( second rule )
			if( ret == 0 ) ret = y.Length.CompareTo(x.Length); // Compare by length of searchToken String
			if( ret == 0 ) ret = y.InnerIndex.CompareTo(x.InnerIndex); // Compare by inner index
			return ret;
		}
	}
}
