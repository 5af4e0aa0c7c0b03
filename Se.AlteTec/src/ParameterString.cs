using System;
using System.Collections.Generic;
using System.Web;

namespace Se.AlteTec
{
	/// <summary>
	/// A special hashtable used to read and write parameters in the URL format.
	/// </summary>
	public class ParameterString : HashtableString
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ParameterString()
		{}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="value">The value to initiate the parameter string with.</param>
		public ParameterString(string value)
		{
			Parse(value);
		}

		#region Indexer, ToString, operator, and TryParse.
		/// <summary>
		/// Gets string.
		/// </summary>
		/// <returns>String object.</returns>
		public override string ToString()
		{
			// Keys and values are URL-encoded and joined as k=v pairs separated by "&".
			return base.ToString("=","&", new CoderDelegate(HttpUtility.UrlEncode));
		}
		#endregion

		#region IO (Streams, files, sockets).
		/// <summary>
		/// Parses a string and adds the values to the hashtable.
		/// </summary>
		/// <param name="value">Value to parse.</param>
		public new void Parse(string value)
		{
			// A null or empty string leaves the existing entries as they are.
			if (value==null || value.Length==0) return;
			HashtableString ht = HashtableString.Parse(value, "=","&", new CoderDelegate(HttpUtility.UrlDecode));
			// Parsed entries are merged into the current content instead of replacing it.
			this.AddRange(ht);
		}

		/// <summary>
		/// Adds the pairs of a dictionary; a key already present (in any case) gets the new value.
		/// </summary>
		/// <param name="values">The pairs to add.</param>
		public void AddRange(IDictionary<string, string> values)
		{
			foreach (KeyValuePair<string, string> pair in values)
				this[pair.Key] = pair.Value;
		}
		#endregion
	}
}
