using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Se.AlteTec
{
	/// <summary>
	/// Hashtable holding string values with case insensitive string keys.
	/// </summary>
	public class HashtableString : System.Collections.Hashtable
	{

		// Case insensitive keys
		public string this[string key] 
		{
			get 
			{ 
				// Looks up the stored key that matches ignoring case, so "Name" finds an entry
				// stored as "NAME". A miss returns null rather than throwing.
				string akey = GetKey(key);
				if(akey != null)
					return (string)base[akey];
				else
					return null;
			}
			set 
			{ 
				string akey = GetKey(key);
				// On a miss the caller's spelling becomes the stored key; on a hit the first
				// stored spelling is kept, so keys are never duplicated by case.
				if(akey == null)
					akey = key;

				base[akey] = value;
			}
		}
		public string this[string key, string defaultValue]
		{
			get
			{
				string res = this[key];
				if(res == null)
					return defaultValue;
				else
					return res;
			}
			set
			{
				// Setting a null value stores defaultValue instead, so this[k, "x"] = null stores
				// "x".
				if(value != null)
					defaultValue = value;
				this[key] = defaultValue;
			}
		}

		public HashtableString() : base() 
		{
		}

		/// <summary>
		/// Get a matching key that exist in hashtable already
		/// </summary>
		/// <param name="keyName">Key to match agains</param>
		/// <returns>Existing key or null if none is found</returns>
		private string GetKey(string keyName) 
		{
			// Linear scan over every key on each lookup, so every get, set, Remove and Contains
			// costs O(n) in the key count. A null keyName throws here.
			keyName = keyName.ToLower();
			foreach(object key in this.Keys)
				if(key.ToString().ToLower() == keyName)
					return key.ToString();
			return null;
		}
		/// <summary>
		/// Get a matching key that exist in hashtable already
		/// </summary>
		/// <param name="keyName">Key to match agains</param>
		/// <returns>Existing key or null if none is found</returns>
		private string GetKey(object keyName) 
		{
			if(keyName == null)
				return null;
			return GetKey(keyName.ToString());
		}

		#region Methods
		//Used to add key with no value
		public void Add(string key) 
		{
			// The key is stored with a null value; ToString writes such keys without a key-value
			// separator, so "c" in "a-value¦c".
			this[key] = null;
		}
		public void Add(string key, string value) 
		{
			this[key] = value;
		}
		public void AddRange(HashtableString hts)
		{
			// Copies through the case-insensitive indexer, so a key differing only in case from an
			// existing one overwrites that entry's value and keeps the existing spelling.
			foreach (string key in hts.Keys)
				this[key] = hts[key];
		}
		#endregion

		#region Hashtable function overoads
		public override void Remove(object key) 
		{
			string akey = GetKey(key);
			if(akey != null)
				base.Remove(akey);
		}
		public override bool Contains(object key) 
		{
			// Null stays null and returns false. Otherwise the key is resolved to its stored
			// spelling before the base lookup.
			key = (key == null ? key : GetKey(key));
			return (key != null && base.Contains(GetKey(key)));
		}
		public override void Add(object key, object value) 
		{
			// Only string keys and values are accepted, so a null value here throws; use
			// Add(string, string) to store a null value. Unlike Hashtable.Add, an existing key is
			// overwritten, not rejected.
			if(!(key is string) || !(value is string) )
				throw new ArgumentException("Can only add string key values");
			Add(key as string, value as string);
		}

		public override bool ContainsKey(object key)
		{
			// Same resolution as Contains: the stored spelling is looked up, so "abc" matches a
			// stored "ABC".
			key = (key == null ? key : GetKey(key));
			return(key != null && base.ContainsKey(key));
		}

		/// <summary>
		/// Check if any of keys exist in the collection
		/// </summary>
		/// <param name="col">Collections containing key values</param>
		/// <returns>true: if a keyname from collections is found</returns>
		public bool ContainsAnyKey(ICollection col)
		{
			// Every item in col must be a string, or the cast in the foreach throws
			// InvalidCastException.
			foreach(string key in col)
				if(ContainsKey(key))
					return true;
			return false;
		}

		public override object this[object key]
		{
			// A non-string key becomes null through the cast, and GetKey then throws on null.
			get { return this[key as string]; }
			// A non-string value is stored as null.
			set { this[key as string] = value as string; }
		}

		protected override bool KeyEquals(object item, object key) 
		{
			// The probe key is mapped to its stored spelling first, so the base comparison sees
			// matching case.
			key = (key == null ? key : GetKey(key));
			if(item == null && key == null)
				return true;
			if(item == null || key == null)
				return false;
			else
				return base.KeyEquals(item as string, key);
		}
		#endregion

		/// <summary>
		/// Access internalKeys as a string
		/// </summary>
		/// <param name="separator">The seperator item between each key value<>null seperator</param>
		/// <returns>String</returns>
		public string ToString(string separator)
		{
			return ToString(null, separator, null);
		}
		/// <summary>
		/// Access internalKeys as a string
		/// </summary>
		/// <param name="separator">The seperator item between each key value<>null seperator</param>
		/// <param name="encoder">How the encoding should take place in the data string</param>
		/// <returns>String</returns>
		public string ToString(string separator, CoderDelegate encoder)
		{
			return ToString(null, separator, encoder);
		}
		/// <summary>
		/// Access internalKeys as a string
		/// </summary>
		/// <param name="keyValueSeparator">Which char to seperate the Key-value pair<>null seperator</param>
		/// <param name="pairSeparator">The seperator item between each key value<>null seperator</param>
		/// <returns>String</returns>
		public string ToString(string keyValueSeparator, string pairSeparator)
		{
			return ToString(keyValueSeparator, pairSeparator, null);
		}

		/// <summary>
		/// Access internalKeys as a string
		/// a-value¦b-value¦c¦d-value
		/// </summary>
		/// <param name="keyValueSeparator">Which char to seperate the Key-value pair (eg ':')</param>
		/// <param name="pairSeparator">The seperator item between each key value (eg ';')</param>
		/// <param name="encoder">Do any encoding on the outgoing string</param>
		/// <returns>Encoded string</returns>
		public string ToString(string keyValueSeparator, string pairSeparator, CoderDelegate encoder)
		{
			// Pairs come out in Hashtable enumeration order, which is not insertion order. An
			// empty table gives "".
			string res = "";

			foreach (string key in Keys)
			{
				if(res.Length > 0)
					res += pairSeparator;

				// key
				if(encoder != null)
				{
					res += encoder(key);
				}
				else
				{
					res += key;
				}
				// value
				if(keyValueSeparator != null && this[key] != null)
				{
					if(encoder != null)
					{
						res += keyValueSeparator + encoder(this[key]);
					}
					else
					{
						res += keyValueSeparator + this[key];
					}
				}
			}

			return res;
		}

		
		public static HashtableString Parse(string data, string keyValueSeparator, string pairSeparator)
		{
			return Parse(data, keyValueSeparator, pairSeparator, (CoderDelegate)null);
		}

		public static HashtableString Parse(string data, string keyValueSeparator, string pairSeparator, CoderDelegate decoder)
		{
			// Literal separators are regex-escaped here, so ";" or "|" are matched as text rather
			// than as patterns.
			return Parse(data, keyValueSeparator, ( 
				keyValueSeparator == null ? keyValueSeparator : Regex.Escape(keyValueSeparator)), ( 
				pairSeparator == null ? pairSeparator : Regex.Escape(pairSeparator)), RegexOptions.None, decoder);
		}


		public static HashtableString Parse(string data, string keyValueSeparator, string keyValueSeparatorExpression, string pairSeparatorExpression, RegexOptions regexOptions)
		{
			return Parse(data, keyValueSeparator, keyValueSeparatorExpression, pairSeparatorExpression, regexOptions, null);
		}
		public static HashtableString Parse(string data, string keyValueSeparator, string keyValueSeparatorExpression, string pairSeparatorExpression)
		{
			return Parse(data, keyValueSeparator, keyValueSeparatorExpression, pairSeparatorExpression, RegexOptions.None);
		}
		public static HashtableString Parse(string data, string keyValueSeparator, string keyValueSeparatorExpression, string pairSeparatorExpression, RegexOptions regexOptions, CoderDelegate decoder)
		{
			return Parse(data, keyValueSeparator, keyValueSeparatorExpression, pairSeparatorExpression,
				regexOptions, regexOptions, decoder);
		}
		public static HashtableString Parse(string data, string keyValueSeparator, string keyValueSeparatorExpression, string pairSeparatorExpression, RegexOptions keyValueSeparatorOptions, RegexOptions pairSeparatorOptions)
		{
			return Parse(data, keyValueSeparator, keyValueSeparatorExpression, pairSeparatorExpression, keyValueSeparatorOptions,
				pairSeparatorOptions, null);
		}
		public static HashtableString Parse(string data, string keyValueSeparator, string keyValueSeparatorExpression, string pairSeparatorExpression, 
			RegexOptions keyValueSeparatorOptions, RegexOptions pairSeparatorOptions, CoderDelegate decoder)
		{
			HashtableString res = new HashtableString();
			// Data of two characters or fewer yields an empty table, so a single pair such as
			// "a:b" is dropped.
			if(data != null && data.Length > 2)
				foreach (string aS in Regex.Split(data, pairSeparatorExpression, pairSeparatorOptions))
				{
                    string på = aS;
					string key= på;
					string value = null;
					
					// Empty pieces, e.g. from ";;" or a trailing separator, are skipped.
					if(key == null || key.Length == 0)
						continue;
					if(keyValueSeparatorExpression != null)
					{
						string[] keyValue = Regex.Split(på, keyValueSeparatorExpression, keyValueSeparatorOptions);
						key = keyValue[0];
						// No separator found leaves value null, so "c" is stored as key "c" with a
						// null value.
						if(keyValue.Length == 2)
						{	// a:b
							value = keyValue[1];
						}
						else if(keyValue.Length > 2)
						{	// a:b:c => "b:c"
							// Extra parts are rejoined with the literal keyValueSeparator, so
							// "a:b:c" gives key "a" and value "b:c". That is only faithful when
							// the expression matches exactly that text.
							value = String.Join(keyValueSeparator, keyValue, 1, keyValue.Length-1);
						}
					}
					// Decode key and value (NOTE: this option must be removed if you want to check for subvalues)
					if(decoder != null)
					{
						key = decoder(key);
						value = decoder(value);
					}
					// Duplicate keys, even differing only in case, overwrite: the last value wins.
					res.Add(key, value);
				}
			return res;
		}
	}
}
