/*
 * Resolves data-binding text against one object by reflection. Eval replaces each `<%#...%>` block
 * in a template with the string of the value it names. GetValue walks a member path such as
 * `Orders[0].Total` or `Find("a").Name` and returns the final object. The private match evaluators
 * run inside Regex.Replace, store the resolved object in _value, and return either "" or a
 * bracketed error text. Paths with several steps go back through the static GetValue, with the
 * intermediate object as the new data.
 */
using System;
using System.Text.RegularExpressions;
using System.Reflection;

namespace Se.AlteTec.Data
{
	public class BindEvaluator
	{
		string _text;
		object _dataObject;
		/// <summary>
		/// Object found by the last GetValue step; a path that meets a null value leaves it null.
		/// </summary>
		object _value;

		public BindEvaluator(string text, object dataObject)
		{
			_text = text;
			_dataObject = dataObject;
		}

		/// <summary>
		/// The cast makes this forward to the object overload instead of to itself.
		/// </summary>
		public BindEvaluator(string text, HashtableString dataObject) : this(text, (object)dataObject)
		{
		}

		/// <summary>
		/// The DataItem indexer pattern has to run first, since the general pattern would otherwise
		/// treat `Container.DataItem[...]` as a property name. Errors land inline in the output
		/// rather than being thrown; "Hi &lt;%#Name%&gt;" with Name "Ann" gives "Hi Ann".
		/// </summary>
		private string Eval()
		{
			string res = _text;
			res = Regex.Replace(res, "<%#Container.DataItem\\[(.*?)\\]\\.?(.*?)%>", new MatchEvaluator(this.BindDataIndexerMatchEvaulator));
			res = Regex.Replace(res, "<%#(.*?)%>", new MatchEvaluator(this.BindDataPropertyMatchEvaulator));
			return res;
		}

		/// <summary>
		/// Tries a method call, then an indexer, then a property at the start of the path. Each
		/// pattern is anchored and ends by taking the rest. A success replaced by "" leaves an
		/// empty string, an error text leaves a different string that is thrown, and an unchanged
		/// string means no match, so the next form is tried.
		/// </summary>
		private object GetValue()
		{
			string res = _text;
			string trimmedres = Regex.Replace(res, "^([^\\.\\[\\(]+)\\(([^\\)]*)\\)\\.?(.*)", new MatchEvaluator(this.GetValueMethodMatchEvaulator));
			if(trimmedres.Length == 0) 
			{
				return _value;
			}
			else if(trimmedres != res)
			{
				throw new ApplicationException(trimmedres);
			}
			trimmedres = Regex.Replace(res, "^\\[([^\\]]*)\\]\\.?(.*)", new MatchEvaluator(this.GetValueIndexerMatchEvaulator));
			if(trimmedres.Length == 0) 
			{
				return _value;
			}
			else if(trimmedres != res)
			{
				throw new ApplicationException(trimmedres);
			}
			// Any text left now is either an error message or a path no form matched, such as one
			// starting with '.', and both are thrown.
			res = Regex.Replace(res, "^([^\\.\\[]+)\\.?(.*)", new MatchEvaluator(this.GetValuePropertyMatchEvaulator));
			if(res.Length > 0) 
			{
				throw new ApplicationException(res);
			}
			return _value;
		}

		/// <summary>
		/// Reads the indexer named Item. Each comma-separated argument is a string if quoted,
		/// otherwise an int; an empty or unparsable one lands in the catch. Types are compared
		/// exactly, so `["a",2]` only finds an indexer declared as (String, Int32).
		/// </summary>
		private string GetValueIndexerMatchEvaulator(Match m)
		{
			string member = "Item";
			string value;
			Type[] types = null;
			object[] values = null;
			try
			{
				string[] parmsReq = m.Groups[1].Value.Split(',');
				types = new Type[parmsReq.Length];
				values = new object[parmsReq.Length];
				for(int y = 0; y < parmsReq.Length; y++) 
				{
					string s = parmsReq[y].Trim();
					if(s[0] == '"' && s[s.Length-1] == '"') 
					{
						types[y] = "".GetType();
						values[y] = s.Substring(1, s.Length-2);
					} 
					else 
					{
						types[y] = 0.GetType();
						values[y] = int.Parse(s);
					}
				}
			} 
			catch(Exception) 
			{
				return "[BindIndexerString:error in indexer call]";
			}

			if(_dataObject == null) 
			{
				return "[BindDataString:No Data Bound]";
			}

			Type objType = _dataObject.GetType();
			PropertyInfo[] properties = objType.GetProperties();
			PropertyInfo found = null;
			foreach(PropertyInfo p in properties) 
			{
				if(p.Name == member) 
				{
					bool ok = true;
					ParameterInfo[] parmsInfo = p.GetIndexParameters();
					if(parmsInfo.Length == types.Length) 
					{
						for(int x = 0; x < parmsInfo.Length; x++) 
						{
							if(parmsInfo[x].ParameterType != types[x]) 
							{
								ok = false;
								break;
							}
						}
						if(ok) 
						{
							// A second candidate with the same argument types is reported with a
							// signature such as "String,Int32".
							if(found != null) 
							{
								string sig = "";
								for(int q = 0; q < types.Length; q++) 
								{
									if(q > 0) sig += ",";
									sig += types[q].Name;
								}
								return "[BindDataString:Multiple matches for indexer[" + sig + "]]";
							}
							found = p;
						}
					}
				}
			}
			if(found == null) 
			{
				return "[BindDataString:Indexer not found]";
			}
			if(!found.CanRead) 
			{
				return "[BindDataString:Can't read from Indexer, not gettable!]";
			}
			_value = found.GetValue(_dataObject, values);
			// A null result ends the path without error: the remaining members are not visited and
			// GetValue returns null.
			if(_value == null) 
			{
				return "";
			}
			if((value = m.Groups[2].Value) != null && value.Length > 0) 
			{
				_value = GetValue(value, _value);
			}
			return "";
		}

		/// <summary>
		/// Uses the same argument parsing and exact type matching as the indexer evaluator, applied
		/// to methods named by group 1; group 3 holds the rest of the path.
		/// </summary>
		private string GetValueMethodMatchEvaulator(Match m)
		{
			string member = m.Groups[1].Value;
			string value;
			Type[] types = null;
			object[] values = null;
			try
			{
				// Parsing works as for indexers. An empty argument list `()` gives no arguments,
				// so methods with no arguments can be called through this path.
				string[] parmsReq = m.Groups[2].Value.Trim().Length == 0 ? new string[0] : m.Groups[2].Value.Split(',');
				types = new Type[parmsReq.Length];
				values = new object[parmsReq.Length];
				for(int z = 0; z < parmsReq.Length; z++) 
				{
					string s = parmsReq[z].Trim();
					if(s[0] == '"' && s[s.Length-1] == '"') 
					{
						types[z] = "".GetType();
						values[z] = s.Substring(1, s.Length-2);
					} 
					else 
					{
						types[z] = 0.GetType();
						values[z] = int.Parse(s);
					}
				}
			} 
			catch(Exception) 
			{
				return "[BindMethodString:error in indexer call]";
			}

			if(_dataObject == null) 
			{
				return "[BindDataString:No Data Bound]";
			}

			Type objType = _dataObject.GetType();
			MethodInfo[] methods = objType.GetMethods();
			MethodInfo found = null;
			foreach(MethodInfo p in methods) 
			{
				if(p.Name == member) 
				{
					bool ok = true;
					ParameterInfo[] parmsInfo = p.GetParameters();
					if(parmsInfo.Length == types.Length) 
					{
						for(int x = 0; x < parmsInfo.Length; x++) 
						{
							if(parmsInfo[x].ParameterType != types[x]) 
							{
								ok = false;
								break;
							}
						}
						if(ok) 
						{
							if(found != null) 
							{
								string sig = "";
								for(int q = 0; q < types.Length; q++) 
								{
									if(q > 0) sig += ",";
									sig += types[q].Name;
								}
								return "[BindDataString:Multiple matches for method[" + sig + "]]";
							}
							found = p;
						}
					}
				}
			}
			if(found == null) 
			{
				return "[BindDataString:Method not found]";
			}
			if(!found.IsPublic) 
			{
				return "[BindDataString:Method is not public, not invokable!]";
			}
			_value = found.Invoke(_dataObject, values);
			if(_value == null) 
			{
				return "";
			}
			if((value = m.Groups[3].Value) != null && value.Length > 0) 
			{
				_value = GetValue(value, _value);
			}
			return "";
		}

		/// <summary>
		/// Reads the data object's property named by group 1 and continues with group 2. For a
		/// HashtableString the key's entry becomes the value, and any rest of the path is not
		/// followed.
		/// </summary>
		private string GetValuePropertyMatchEvaulator(Match m)
		{
			string value = m.Groups[1].Value;
			if(value.Length == 0) 
			{
				return "";
			}
			if(_dataObject == null) 
			{
				return "[BindDataString:No Data Bound]";
			}
			// A HashtableString is looked up by key, and the looked-up text becomes _value.
			if(_dataObject is HashtableString) 
			{
				_value = ((HashtableString)_dataObject)[value];
				return "";
			}
			PropertyInfo p = _dataObject.GetType().GetProperty(value);
			if(p == null) 
			{
				return "[BindDataString:Property " + value + " not found]";
			}
			if(!p.CanRead) 
			{
				return "[BindDataString:Can't read from " + value + ", not gettable!]";
			}
			_value = p.GetValue(_dataObject, null);
			string theRest = m.Groups[2].Value;
			if(theRest != null && theRest.Length > 0) 
			{
				_value = GetValue(theRest, _value);
			}
			return "";
		}

		/// <summary>
		/// Eval's handler for `&lt;%#Container.DataItem[args].rest%&gt;`. The lazy bracket group
		/// stops at the first `]`, so arguments cannot contain one. A rest is passed back through
		/// Eval as `&lt;%#rest%&gt;`, which looks it up as one property name, so a dotted rest such
		/// as "A.B" is reported as not found.
		/// </summary>
		private string BindDataIndexerMatchEvaulator(Match m)
		{
			string member = "Item";
			string value;
			Type[] types = null;
			object[] values = null;
			try
			{
				string[] parmsReq = m.Groups[1].Value.Split(',');
				types = new Type[parmsReq.Length];
				values = new object[parmsReq.Length];
				for(int y = 0; y < parmsReq.Length; y++) 
				{
					string s = parmsReq[y].Trim();
					if(s[0] == '"' && s[s.Length-1] == '"') 
					{
						types[y] = "".GetType();
						values[y] = s.Substring(1, s.Length-2);
					} 
					else 
					{
						types[y] = 0.GetType();
						values[y] = int.Parse(s);
					}
				}
			} 
			catch(Exception) 
			{
				return "[BindIndexerString:error in indexer call]";
			}

			if(_dataObject == null) 
			{
				return "[BindDataString:No Data Bound]";
			}

			Type objType = _dataObject.GetType();
			PropertyInfo[] properties = objType.GetProperties();
			PropertyInfo found = null;
			foreach(PropertyInfo p in properties) 
			{
				if(p.Name == member) 
				{
					bool ok = true;
					ParameterInfo[] parmsInfo = p.GetIndexParameters();
					if(parmsInfo.Length == types.Length) 
					{
						for(int x = 0; x < parmsInfo.Length; x++) 
						{
							if(parmsInfo[x].ParameterType != types[x]) 
							{
								ok = false;
								break;
							}
						}
						if(ok) 
						{
							if(found != null) 
							{
								string sig = "";
								for(int q = 0; q < types.Length; q++) 
								{
									if(q > 0) sig += ",";
									sig += types[q].Name;
								}
								return "[BindDataString:Multiple matches for indexer[" + sig + "]]";
							}
							found = p;
						}
					}
				}
			}
			if(found == null) 
			{
				return "[BindDataString:Indexer not found]";
			}
			if(!found.CanRead) 
			{
				return "[BindDataString:Can't read from Indexer, not gettable!]";
			}
			object val = found.GetValue(_dataObject, values);
			if(val == null) 
			{
				return "";
			}
			if((value = m.Groups[2].Value) != null && value.Length > 0) 
			{
				return Eval("<%#" + value + "%>", val);
			}
			return val.ToString();
		}

		/// <summary>
		/// Eval's handler for other blocks: one property, or one HashtableString key, rendered with
		/// ToString; a null value renders as "".
		/// </summary>
		private string BindDataPropertyMatchEvaulator(Match m)
		{
			string value = m.Groups[1].Value;
			if(value.Length == 0) 
			{
				return "";
			}
			if(_dataObject == null) 
			{
				return "[BindDataString:No Data Bound]";
			}
			if(_dataObject is HashtableString) 
			{
				return ((HashtableString)_dataObject)[value];
			}
			PropertyInfo p = _dataObject.GetType().GetProperty(value);
			if(p == null) 
			{
				return "[BindDataString:Property " + value + " not found]";
			}
			if(!p.CanRead) 
			{
				return "[BindDataString:Can't read from " + value + ", not gettable!]";
			}
			object val = p.GetValue(_dataObject, null);
			if(val == null) 
			{
				return "";
			}
			return val.ToString();
		}

		public static string Eval(string text, object data)
		{
			BindEvaluator bs = new BindEvaluator(text, data);
			return bs.Eval();
		}

		/// <summary>
		/// Throws ApplicationException carrying the error text when any step of the path fails.
		/// </summary>
		public static object GetValue(string member, object data)
		{
			BindEvaluator bs = new BindEvaluator(member, data);
			return bs.GetValue();
		}

	}
}
