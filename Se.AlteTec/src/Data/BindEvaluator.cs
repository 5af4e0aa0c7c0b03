/*
 * Resolves data-binding expressions against an object by reflection. Eval rewrites a template:
 * each <%#...%> tag is replaced by text, with Container.DataItem[...] tags handled by the indexer
 * evaluator and the remaining tags read as property names. GetValue walks a member chain (a method
 * call, an indexer or a property, then an optional dotted tail) and returns the final object,
 * recursing through the static GetValue for each tail. The evaluators report problems by returning
 * bracketed error strings. GetValue turns such a string into an ApplicationException, while Eval
 * leaves it in the output text. The static entry points create one instance per call, holding the
 * text, the data object and the last resolved value.
 */
using System;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Se.AlteTec.Data
{
	public class BindEvaluator
	{
		string _text;
		/// <summary>
		/// The object whose members are looked up; when it is null, the evaluators return a No Data
		/// Bound message instead of reflecting.
		/// </summary>
		object _dataObject;
		/// <summary>
		/// Carries the result of GetValue's evaluators out of Regex.Replace, whose callbacks can
		/// only return strings; it stays null if no evaluator ran or a lookup yielded null.
		/// </summary>
		object _value;
		
		public BindEvaluator(string text, object dataObject)
		{
			_text=text;
			_dataObject=dataObject;
		}
		
		/// <summary>
		/// The cast selects the object overload; without it this call would resolve to this same
		/// constructor.
		/// </summary>
		public BindEvaluator(string text, HashtableString dataObject):this(text,(object)dataObject)
		{
		}

		/// <summary>
		/// The indexer pass runs first because the second, general pattern would also match
		/// Container.DataItem tags and read them as property names. The lazy .*? keeps tags apart,
		/// so "&lt;%#A%&gt;-&lt;%#B%&gt;" gives two replacements rather than one tag named
		/// "A%&gt;-&lt;%#B".
		/// </summary>
		string Eval()
		{
			string returnText=_text;
			//get indexer
			returnText=Regex.Replace(returnText,@"<%#Container.DataItem\[(.*?)\]\.?(.*?)%>",
				new MatchEvaluator(BindDataIndexerMatchEvaulator));
			//get property or call method
			returnText=Regex.Replace(returnText,@"<%#(.*?)%>", 
				new MatchEvaluator(BindDataPropertyMatchEvaulator)); 
			return returnText;
		}

		/// <summary>
		/// Each step succeeds only when its anchored pattern consumes the text and the callback
		/// returns empty. Any remaining string is error text or unparsed input and is raised as an
		/// ApplicationException. The steps are tried in the order method, indexer, property. An
		/// empty member matches nothing and returns null.
		/// </summary>
		object GetValue()
		{
			string returnText=_text;
			//get method
			returnText=Regex.Replace(returnText,@"^([^\.\[\(]+)\(([^\)]*)\)\.?(.*)",
										  new MatchEvaluator(GetValueMethodMatchEvaulator));
			if(returnText.Length==0) return _value;
			if(returnText!=_text) throw new ApplicationException(returnText);

			//get indexer
			returnText=Regex.Replace(returnText,@"^\[([^\]]*)\]\.?(.*)",
				new MatchEvaluator(GetValueIndexerMatchEvaulator));
			if(returnText.Length==0) return _value;
			if(returnText!=_text) throw new ApplicationException(returnText);

			//get property
			returnText=Regex.Replace(returnText,@"^([^\.\[]+)\.?(.*)", 
									  new MatchEvaluator(GetValuePropertyMatchEvaulator)); 
			// Also reached when no pattern matches at all, e.g. ".Name", which is then thrown
			// unchanged.
			if(returnText.Length>0) throw new ApplicationException(returnText);
			return _value;
		}

		/// <summary>
		/// Bracket contents become arguments: a value wrapped in double quotes becomes a string
		/// without its quotes, and anything else must parse as an int, so ["id", 3] gives (string
		/// "id", int 3). Empty brackets or a bare non-numeric value end in the catch and return the
		/// error text.
		/// </summary>
		string GetValueIndexerMatchEvaulator(Match m) 
		{
			string methodName="Item";
			Type[] indexerParameterTypes=null;
			object[] indexerParameters=null;
			
			try
			{
				string[] textParameters=m.Groups[1].Value.Split(',');
				indexerParameterTypes=new Type[textParameters.Length];
				indexerParameters=new object[textParameters.Length];
				for(int i=0;i<textParameters.Length;i++)
				{
					string textParameter=textParameters[i].Trim();
					if(textParameter[0]=='"' && textParameter[textParameter.Length-1]=='"')
					{
						indexerParameterTypes[i]=typeof(string);
						indexerParameters[i]=textParameter.Substring(1,textParameter.Length-2);
					}
					else 
					{
						indexerParameterTypes[i]=typeof(int);
						indexerParameters[i]=Int32.Parse(textParameter);
					}
				}
			}
			catch(Exception)
			{
				return "[BindIndexerString:error in indexer call]";
			}

			if(_dataObject==null) return "[BindDataString:No Data Bound]";

			Type t=_dataObject.GetType();
			PropertyInfo[] properties=t.GetProperties();
			
			//match indexer
			PropertyInfo propertyInfo=null;
			// A candidate must be a public property named Item whose index parameter types equal
			// the parsed types exactly, so an indexer taking object or long does not match an int
			// argument. A second exact match is reported as ambiguous.
			foreach(PropertyInfo propertyCurrent in properties)
			{
				if(propertyCurrent.Name==methodName)
				{
					// eventual candidate
					bool candidate=true;

					// check for matching parameter types
					ParameterInfo[] parameterInfos=propertyCurrent.GetIndexParameters();
					if(parameterInfos.Length==indexerParameterTypes.Length)
					{
						for(int j=0;j<parameterInfos.Length;j++)
						{
							if(parameterInfos[j].ParameterType!=indexerParameterTypes[j])
							{
								candidate=false;
								break;
							}
						} // end of parameter checking
						if(candidate) 
						{
							if(propertyInfo!=null)
							{
								//two matching
								string typeMatch="";
								for(int j=0;j<indexerParameterTypes.Length;j++)
								{
									if(j>0) typeMatch+=",";
									typeMatch+=indexerParameterTypes[j].Name;
								}
								return "[BindDataString:Multiple matches for indexer["+typeMatch+"]]";
							}
							propertyInfo=propertyCurrent;
						}
					} // end parameter count check
				}
			}

			if(propertyInfo==null) return "[BindDataString:Indexer not found]";
			if(!propertyInfo.CanRead) return "[BindDataString:Can't read from Indexer, not gettable!]";	
			_value=propertyInfo.GetValue(_dataObject,indexerParameters);
			// A null result stops here; the tail is not evaluated and GetValue returns null.
			if(_value==null) return "";
			string chainMember=m.Groups[2].Value;
			if(chainMember!=null && chainMember.Length>0)
			{
				// The tail after the optional dot is resolved on the new value by a fresh
				// evaluator, so "[0].Name" reads Name of the first item.
				_value=GetValue(chainMember,_value);
			}
			return "";
		}

		/// <summary>
		/// Uses the same argument parsing and exact-type overload matching as the indexer
		/// evaluator, applied to public methods by name. Empty parentheses produce a zero-argument
		/// call.
		/// </summary>
		string GetValueMethodMatchEvaulator(Match m) 
		{
			string methodName=m.Groups[1].Value;
			Type[] argumentTypes=null;
			object[] arguments=null;
			try
			{
				string argumentText=m.Groups[2].Value;
				string[] textArguments=argumentText.Trim().Length==0 ? new string[0] : argumentText.Split(',');
				argumentTypes=new Type[textArguments.Length];
				arguments=new object[textArguments.Length];
				for(int i=0;i<textArguments.Length;i++)
				{
					string textArgument=textArguments[i].Trim();
					if(textArgument[0]=='"' && textArgument[textArgument.Length-1]=='"')
					{
						argumentTypes[i]=typeof(string);
						arguments[i]=textArgument.Substring(1,textArgument.Length-2);
					}
					else 
					{
						argumentTypes[i]=typeof(int);
						arguments[i]=Int32.Parse(textArgument);
					}
				}
			}
			catch(Exception)
			{
				return "[BindMethodString:error in indexer call]";
			}

			if(_dataObject==null) return "[BindDataString:No Data Bound]";

			Type t=_dataObject.GetType();
			MethodInfo[] methods=t.GetMethods();
			
			//match method
			MethodInfo methodInfo=null;
			foreach(MethodInfo methodCurrent in methods)
			{
				if(methodCurrent.Name==methodName)
				{
					// eventual candidate
					bool candidate=true;

					// check for matching parameter types
					ParameterInfo[] parameterInfos=methodCurrent.GetParameters();
					if(parameterInfos.Length==argumentTypes.Length)
					{
						for(int j=0;j<parameterInfos.Length;j++)
						{
							if(parameterInfos[j].ParameterType!=argumentTypes[j])
							{
								candidate=false;
								break;
							}
						} // end of parameter checking
						if(candidate) 
						{
							if(methodInfo!=null)
							{
								//two matching
								string typeMatch="";
								for(int j=0;j<argumentTypes.Length;j++)
								{
									if(j>0) typeMatch+=",";
									typeMatch+=argumentTypes[j].Name;
								}
								return "[BindDataString:Multiple matches for method["+typeMatch+"]]";
							}
							methodInfo=methodCurrent;
						}
					} // end parameter count check
				}
			}

			if(methodInfo==null) return "[BindDataString:Method not found]";
			if(!methodInfo.IsPublic) return "[BindDataString:Method is not public, not invokable!]";	
			_value=methodInfo.Invoke(_dataObject,arguments);
			if(_value==null) return "";
			if(m.Groups[3].Value!=null && m.Groups[3].Value.Length>0)
			{
				_value=GetValue(m.Groups[3].Value,_value);
			}
			return "";
		}

		/// <summary>
		/// Reads a public property by name and resolves any dotted tail recursively, so
		/// "Customer.Address.City" walks three properties. Unlike the method and indexer paths, a
		/// null property value is still passed to the tail, where it yields the No Data Bound
		/// message and therefore an exception.
		/// </summary>
		string GetValuePropertyMatchEvaulator(Match m) 
		{
			string propertyName=m.Groups[1].Value;
			if(propertyName.Length==0) return "";

			if(_dataObject==null) return "[BindDataString:No Data Bound]";

			// For HashtableString the name is used as a key. The lookup result is stored in
			// _value, and any tail after the key is ignored.
			if(_dataObject is HashtableString) 
			{
				_value=((HashtableString)(_dataObject))[propertyName];
				return "";
			}

			PropertyInfo pi=_dataObject.GetType().GetProperty(propertyName);

			if(pi==null) return "[BindDataString:Property "+propertyName+" not found]";
			if(!pi.CanRead) return "[BindDataString:Can't read from "+propertyName+", not gettable!]";	

			_value=pi.GetValue(_dataObject,null);
			if(m.Groups[2].Value!=null && m.Groups[2].Value.Length>0)
			{
				_value=GetValue(m.Groups[2].Value,_value);
			}
			return "";
		}

		/// <summary>
		/// Evaluator for Container.DataItem[...] tags in Eval. It parses and matches group 1 like
		/// GetValueIndexerMatchEvaulator, but returns the result as text instead of storing it in
		/// _value.
		/// </summary>
		string BindDataIndexerMatchEvaulator(Match m) 
		{
			string methodName="Item";
			Type[] indexerParameterTypes=null;
			object[] indexerParameters=null;
			
			try
			{
				string[] textParameters=m.Groups[1].Value.Split(',');
				indexerParameterTypes=new Type[textParameters.Length];
				indexerParameters=new object[textParameters.Length];
				for(int i=0;i<textParameters.Length;i++)
				{
					string textParameter=textParameters[i].Trim();
					if(textParameter[0]=='"' && textParameter[textParameter.Length-1]=='"')
					{
						indexerParameterTypes[i]=typeof(string);
						indexerParameters[i]=textParameter.Substring(1,textParameter.Length-2);
					}
					else 
					{
						indexerParameterTypes[i]=typeof(int);
						indexerParameters[i]=Int32.Parse(textParameter);
					}
				}
			}
			catch(Exception)
			{
				return "[BindIndexerString:error in indexer call]";
			}

			if(_dataObject==null) return "[BindDataString:No Data Bound]";

			Type t=_dataObject.GetType();
			PropertyInfo[] properties=t.GetProperties();
			
			//match indexer
			PropertyInfo propertyInfo=null;
			foreach(PropertyInfo propertyCurrent in properties)
			{
				if(propertyCurrent.Name==methodName)
				{
					// eventual candidate
					bool candidate=true;

					// check for matching parameter types
					ParameterInfo[] parameterInfos=propertyCurrent.GetIndexParameters();
					if(parameterInfos.Length==indexerParameterTypes.Length)
					{
						for(int j=0;j<parameterInfos.Length;j++)
						{
							if(parameterInfos[j].ParameterType!=indexerParameterTypes[j])
							{
								candidate=false;
								break;
							}
						} // end of parameter checking
						if(candidate) 
						{
							if(propertyInfo!=null)
							{
								//two matching
								string typeMatch="";
								for(int j=0;j<indexerParameterTypes.Length;j++)
								{
									if(j>0) typeMatch+=",";
									typeMatch+=indexerParameterTypes[j].Name;
								}
								return "[BindDataString:Multiple matches for indexer["+typeMatch+"]]";
							}
							propertyInfo=propertyCurrent;
						}
					} // end parameter count check
				}
			}

			if(propertyInfo==null) return "[BindDataString:Indexer not found]";
			if(!propertyInfo.CanRead) return "[BindDataString:Can't read from Indexer, not gettable!]";	
			object value=propertyInfo.GetValue(_dataObject,indexerParameters);
			if(value==null) return "";
			if(m.Groups[2].Value!=null && m.Groups[2].Value.Length>0)
			{
				// The tail is evaluated as a new single-tag template on the item, so it is read as
				// one property name. Container.DataItem["x"].Name gives the item's Name, while a
				// dotted tail such as A.B is looked up whole and is not found.
				return Eval("<%#"+m.Groups[2].Value+"%>",value);
			}
			else
			{
				return value.ToString();
			}
		}

		/// <summary>
		/// Treats the whole tag content as one property name or HashtableString key and does not
		/// follow dotted chains; a null property value renders as empty text.
		/// </summary>
		string BindDataPropertyMatchEvaulator(Match m) 
		{
			string propertyName=m.Groups[1].Value;
			if(propertyName.Length==0) return "";

			if(_dataObject==null) return "[BindDataString:No Data Bound]";

			if(_dataObject is HashtableString) 
			{
				return ((HashtableString)(_dataObject))[propertyName];
			}

			PropertyInfo pi=_dataObject.GetType().GetProperty(propertyName);

			if(pi==null) return "[BindDataString:Property "+propertyName+" not found]";
			if(!pi.CanRead) return "[BindDataString:Can't read from "+propertyName+", not gettable!]";	

			object value=pi.GetValue(_dataObject,null);
			if(value==null) return "";
			return value.ToString();		
		}

		/// <summary>
		/// Both entry points build a new evaluator per call, so recursive evaluations never share
		/// _value.
		/// </summary>
		public static string Eval(string text,object data)
		{
			BindEvaluator e=new BindEvaluator(text,data);
			return e.Eval();
		}

		public static object GetValue(string member,object data)
		{
			BindEvaluator e=new BindEvaluator(member,data);
			return e.GetValue();
		}
	}
}
