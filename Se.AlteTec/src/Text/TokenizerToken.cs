/*
 * A token that refers to a span of a source string by start index and length, with an optional
 * group token and a start flag. Value is read lazily from the span and can be overwritten without
 * touching the source; a differing write sets the changed flag. Clone copies every field into a
 * fresh token and clones the group token against a given list.
 */
using System;

namespace Se.AlteTec.Text
{
	public class TokenizerToken
	{
		/// <summary>
		/// Leaves the index at -1 and no source; Clone fills every field afterwards.
		/// </summary>
		protected TokenizerToken() {}

		public GroupToken GroupingToken;
		public bool IsStartToken;

		protected string m_source;
		protected int m_index = -1;
		[CLSCompliant(false)]
		protected int _length;
		[CLSCompliant(false)]
		protected string _value;
		[CLSCompliant(false)]
		protected bool _valueChanged;

		public string Source
		{
			get { return m_source; }
		}

		public int Length
		{
			get { return _length; }
		}

		public int Index
		{
			get { return m_index; }
		}

		public virtual int EndIndex
		{
			get { return Index + Length; }
		}

		public virtual string Value
		{
			get 
			{
				// The substring is cached on first read, so an overwritten value replaces it for
				// good.
				if(_value == null)
					_value = m_source.Substring(Index, Length);
				return _value;
			}
			set 
			{
				if(Value != value)
				{
					_value = value;
					_valueChanged = true;
				}
			}
		}

		public virtual string InnerValue
		{
			get { return Value; }
			set { Value = value; }
		}

		public TokenizerToken(int index, int length, string source)
		{
			if (source == null)
				throw new ArgumentNullException("source");
			// The index must fall inside the source, so an empty source always throws. With source
			// "abc", index 2 and length 1 pass, while index 3 fails.
			if (index < 0 || index >= source.Length)
				throw new ArgumentOutOfRangeException("index is out of range\nIndex:" + index + "\nSource length:" + source.Length);
			if (length < 0 || length + index > source.Length)
				throw new ArgumentOutOfRangeException("length is out of range\nIndex:" + index + "\nLength:" + length + "\nSource length:" + source.Length);

			m_index = index;
			_length = length;
			m_source = source;
		}


		public override string ToString()
		{
			return Value;
		}

		public TokenizerToken Clone(GroupTokenList groupTokens)
		{
			TokenizerToken clone = new TokenizerToken();
			CopyFieldsToClone(clone, groupTokens);
			return clone;
		}

		protected void CopyFieldsToClone(TokenizerToken clone, GroupTokenList groupTokens)
		{
			if(GroupingToken != null)
				clone.GroupingToken = GroupingToken.Clone(groupTokens) as GroupToken;
			clone.IsStartToken = IsStartToken;
			clone.m_source = m_source;
			clone.m_index = m_index;
			clone._length = _length;
			// The cached value and changed flag are copied, so an overwritten value carries over
			// to the clone.
			clone._value = _value;
			clone._valueChanged = _valueChanged;
		}
	}
}
