using System;
using System.Text.RegularExpressions;
using System.Collections;

namespace Se.AlteTec.Text
{
	/// <summary>
	/// The core class capable of identifying tokens of header, body, footer type syntax.
	/// In this object we can specify
	/// * Source 
	///	  The non split input string we want to split in tokens
	///
	/// * Delimiters and DefaultDelimiter and DelimiterOptions
	///   The normal delimiters we whant to base our split from. If one or more default (default is " ,\t\n\r\0")
	///   		delimiters are set these will replace the default delimiter list. If no default delimiters nor any
	///   		other delimiters are set \t and \n are used.
	/// * DelimiterOptions
	///   Case sensitivity and other options may be specified for the default delimiters with this property.
	/// 
	/// * Groups and GroupingTokens and GroupOptions
	///   Groups refer to header, body and footer syntaxes. These may be imagined as HTML table tags - a header, 
	///   body and a end-token. In case of HTML happens to be a open token <table> and the end token </table>. 
	///   The GroupingTokens property is the collection of token pairs that in this objects shall be considered 
	///   to be header, body and footer syntaxes. By setting the GroupType references we also set the header, 
	///   body and footer syntax references which are simply the two grouping token types. 
	///   Per default the GroupingTokens is set to <c>null</c>.
	///   The GroupOptions property may be used to specify how these tokens are interpreted, case sensitive
	///   or not and so on. 
	/// 
	/// * IncludeWhitespaceInDelimiters
	///   Any whitespace defined in the <see cref="Source"/> string should be included as tokens.
	/// 
	/// * IgnoreMismatchingTokens
	///   If this property is set to <c>true</c> mismatching tokens will not cause any exceptions to be thrown.
	///   The result when reading tokens may be unpredictable for the mismatching tokens.
	/// 
	/// Before using the enumerators you should set up this object and then ask the tokenizer for an 
	/// enumerator with either the GetEnumerator(mode) or the GetTokenEnumerator method. 
	/// The parsing of the all the input and grouping tokens is performed at this stage. After this
	/// only "simple" match functionality is used when enumerating, so enumeration is fast. To
	/// perform a new parsing of the tokens with new settings just use one of the two methods to get a new
	/// enumerator and all settings are then used once again to parse the tokens.
	/// </summary>
	public class StringTokenizer : TokenizerGroupToken, IEnumerable, ICloneable
	{

		/// <summary>
		/// Used for any GroupToken whose own RegexOptions is None.
		/// </summary>
		private RegexOptions _groupOptions = DefaultGroupOptions;
		private GroupTokenList _groupingTokens = null;
		/// <summary>
		/// Built once and shared; callers only ever receive clones, so their changes never alter
		/// the shared template.
		/// </summary>
		private static StringTokenizer _defaultGroupingTokenizer = null;
		private bool _ignoreMismatchingTokens = false;

		/// <summary>
		/// The input source for the Tokenizer. All tokens are basically extracted from this
		/// string. 
		/// 
		/// Modifying this property while enumerating the is an error and will currupt the
		/// result of both the current and any future enumerator.
		/// </summary>
		public new string Source 
		{
			get { return base.Source; }
			set { SetSource (value); }
		}

		/// <summary>
		/// Contains all the grouping tokens in the target string which should be used when tokenizing.
		/// </summary>
		public GroupTokenList GroupingTokens 
		{ 
			get 
			{
				if (_groupingTokens == null)
				{
					// Goes through the setter so the change handler is attached to the lazy list
					// too.
					GroupingTokens = new GroupTokenList();
				}
				return _groupingTokens; 
			}
			set 
			{ 
				// Assigning null passes this check and then throws when the handler is attached to
				// the new list.
				if (_groupingTokens != value)
				{
					// Remove any event handler from the previous list
					if (_groupingTokens != null)
					{
						_groupingTokens.CollectionChanged -= new EventHandler(this.GroupingTokens_CollectionChanged);
					}
					_groupingTokens = value; 
					// Set the event handler on the new list
					_groupingTokens.CollectionChanged += new EventHandler(this.GroupingTokens_CollectionChanged);
					// Clearing both caches forces a reparse on the next Groups read.
					_parsedTokens = null;
					m_groups = null;
				}
			}
		}

		public RegexOptions GroupOptions 
		{ 
			get { return _groupOptions; } 
			set  
			{ 
				if (_groupOptions != value)
				{
					this._groupOptions = value; 
					_parsedTokens = null;
					m_groups = null;
				}
			}
		}

		/// <summary>
		/// Overrides TokenizerGroupToken.Groups, i.e. groups in this
		/// context is Grouping tokens in the original token and not matches
		/// of the Group tokens. All parsing operations are done here.
		/// </summary>
		public override TokenizerGroupTokenList Groups 
		{
			get 
			{
				// Parsing writes shared state, so concurrent readers are serialized and parse only
				// once.
				lock (this)
				{
					if (m_groups == null)
					{
						m_groups = ParseGroups();
					}
					return m_groups;
				}
			}
		}

		#region Constructors

		/// <summary>
		/// Constructs a new default instance of the <see cref="StringTokenizer"/> class. 
		/// </summary>
		public StringTokenizer()
		{
		}

		public static StringTokenizer DefaultGroupingTokenizer
		{
			get
			{
				if (_defaultGroupingTokenizer == null)
				{
					_defaultGroupingTokenizer = new StringTokenizer ();
					_defaultGroupingTokenizer.GroupingTokens = GroupTokenList.DefaultGroupTokens;
					
				}
				// A clone is returned so callers can change grouping tokens without touching the
				// cached template.
				return _defaultGroupingTokenizer.Clone() as StringTokenizer;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="StringTokenizer"/> class and
		/// specifies the source for this tokenizer and with all regular expression options to the
		/// default option values and settings for grouping tokens.
		/// </summary>
		/// <param name="source">The string to be matched when a token enumerator is requested from the tokenizer.</param>
		public StringTokenizer(string source)
		{
			SetSource (source);
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="StringTokenizer"/> class. 
		/// if any headerBodyFooterSyntax or delimiters is not present these take
		/// default values which gives the normal expected behaviour.
		/// </summary>
		/// <param name="source">The string to be matched when a token enumerator is
		/// requested from the tokenizer.</param>
		/// <param name="delimiters">An array of strings to be used as delimiters in the split of the string.
		/// Delimiters and groupings does not work together for the moment.</param>
		public StringTokenizer(string source, params string[] delimiters) : this (source)
		{
			Delimiters = delimiters;
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="StringTokenizer"/> class. 
		/// if any headerBodyFooterSyntax or delimiters is not present these take
		/// default values which gives the normal expected behaviour.
		/// </summary>
		/// <param name="source">The string to be matched when a token enumerator is
		/// requested from the tokenizer.</param>
		/// <param name="delimiters">An array of strings to be used as delimiters in the split of the string.
		/// Delimiters and groupings does not work together for the moment.</param>
		/// <param name="delimiterOptions">Specifies how the delimiters should considered</param>
		public StringTokenizer(string source, RegexOptions delimiterOptions, params string[] delimiters) : this (source, delimiters)
		{
			DelimiterOptions = delimiterOptions;
		}

		/// <summary>
		/// Constructs a new instance of the <see cref="StringTokenizer"/> class. 
		/// it's not mandatory to specify a grouping token list, then no matching will be 
		/// made for grouping tokens.
		/// </summary>
		/// <param name="source">The string to be matched when a token enumerator is
		/// requested from the tokenizer.</param>
		/// <param name="delimiters">An array of strings to be used as delimiters in the split of the string.
		/// Delimiters and groupings does not work together for the moment. May be <c>null</c>.</param>
		/// <param name="delimiterOptions">Specifies how the delimiters should considered</param>
		/// <param name="groupingTokens">A list of grouping tokens. May be <c>null</c>.</param>
		/// <param name="groupOptions">Specifies how the grouping token list should be interpreted</param>
		/// <param name="includeWhiteSpaceInDelimiters">Defines if all whitespace significant to the set options 
		///	should be included as tokens. if <c>false</c> all whitespace will be excluded from the token list.</param>
		public StringTokenizer(string source, string[] delimiters, RegexOptions delimiterOptions, GroupTokenList groupingTokens, RegexOptions groupOptions, bool includeWhiteSpaceInDelimiters) : this (source, delimiters)
		{
			DelimiterOptions = delimiterOptions;
			GroupingTokens = groupingTokens;
			GroupOptions = groupOptions;
			IncludeWhiteSpaceInDelimiters = includeWhiteSpaceInDelimiters;
		}

		#endregion

		#region Properties and methods

		/// <summary>
		/// Sets the source for this tokenizer.
		/// </summary>
		/// <param name="source">A string to be matched when a token enumerator is requested from the tokenizer.</param>
		public void SetSource (string source)
		{
			lock (this)
			{
				// The same source keeps the cached parse; any other value, including null, clears
				// it.
				if (m_source != source)
				{
					m_source = source;
					if (m_source == null)
					{
						// A null source gives index -1 and length 0, which ParseGroups treats as
						// nothing to parse.
						m_index = -1;
						_length = 0;
					}
					else
					{
						m_index = 0;
						_length = m_source.Length;
					}
					
					_innerIndex = m_index;
					_innerLength = _length;

					_parsedTokens = null;
					m_groups = null;
				}
			}
		}

		/// <summary>
		/// Performs the default parsing of the input string using the specified rules, which are possible to 
		/// specify.
		/// </summary>
		/// <returns>An enumerator with the tokens in the order in which they were encountered when traversing
		/// the input string from start to end.</returns>
		public IEnumerator GetEnumerator ()
		{
			return GetEnumerator(TokenizerEnumerationModes.IncludeTokens).GetEnumerator();
		}

		/// <summary>
		/// Performs the default parsing of the input string using the specified rules, which are possible to 
		/// specify.
		/// </summary>
		/// <returns>An <see cref="IEnumerable"/> with the tokens in the order in which they were encountered when traversing
		/// the input string from start to end.</returns>
		/// <param name="mode">Specifies how the tokenizer should return the tokens. Any combination of include tokens,
		/// include overlapping tokens and include tokenizer tokens may be used. To only get the text inbetween the 
		/// matched tokens use TokenizerEnumerationModes.EnumerateTokenizerTokens. To get a complete list
		/// of all tokens including overlapping tokens set mode to TokenizerEnumerationModes.EnumerateTokenizerTokens and 
		/// include the token and overlapping token flags.
		/// </param>
		public IEnumerable GetEnumerator (TokenizerEnumerationModes mode)
		{
			return new StringTokenizerEnumerator (this, mode);
		}

		/// <summary>
		/// Performs the default parsing of the input string using the specified rules, which are possible to 
		/// specify. Only tokens which was a match when applying the defined rules.
		/// </summary>
		/// <returns>An <see cref="IEnumerable"/> with the tokens in the order in which they were encountered when traversing
		/// the input string from start to end.</returns>
		public IEnumerable GetTokenEnumerator ()
		{
			return GetEnumerator (TokenizerEnumerationModes.DefaultTokens);
		}

		public object Clone()
		{
			StringTokenizer clone = new StringTokenizer();
			CopyFieldsToClone(clone);
			return clone;
		}

		protected void CopyFieldsToClone (StringTokenizer clone)
		{
			// The grouping list is copied first so the base copy can point at the cloned list
			// instead of the original.
			if (_groupingTokens != null)
			{
				clone.GroupingTokens = _groupingTokens.Clone(null);
			}
			clone._groupOptions = _groupOptions;
			// copy collection and objects and those referenced as well
			CopyFieldsToClone(clone, clone._groupingTokens);

		}

		/// <summary>
		/// Returns the nth token of the match list in the current parsing.
		/// </summary>
		/// <param name="no">The index of the group to return</param>
		/// <returns>Returns the match if one is specified for this index. May return <c>null</c></returns>
		public TokenizerToken GetGroupToken(int no)
		{
			// Reading Groups here can start a full parse when the cache is empty.
			if (no < 0 || no >= Groups.Count)
			{
				throw new ArgumentOutOfRangeException (no + " is out of range");
			}
			return Groups[no];
		}

		/// <summary>
		/// Returns the grouping token, be it the matching start
		/// or end token, at the specified grouping token index.
		/// </summary>
		/// <param name="index">An index in the order of the tokens sorted wrt the source
		/// string position and token start position in that order.</param>
		/// <returns>The token identified with the function "index".
		/// May return <c>null</c>. </returns>
		/// <remarks>Most tokens are organised in groups, i.e. tokens with a 
		/// beginning, body and end which is assigned to the same grouping token.
		/// </remarks>
		public TokenizerToken GetGroupTokenAt(int index)
		{
			return Groups.GetTokenAt (index);
		}
		#endregion

		#region Private methods

		private TokenizerGroupTokenList ParseGroups()
		{
			// Collects start, end and single grouping matches from every GroupToken before they
			// are sorted and connected.
			TokenizerTokenList groupTokens = new TokenizerTokenList (true);

			// Only parse the source if there is source to parse
			if (Source != null && GroupingTokens != null)
			{
				// Parse grouping tokens if any should be parsed
				if (GroupingTokens.Count > 0)
				{
					foreach (GroupToken token in GroupingTokens)
					{
						// A token's own options override the tokenizer-wide GroupOptions unless
						// they are None.
						RegexOptions groupOptions = (RegexOptions.None == token.RegexOptions)?(GroupOptions):(token.RegexOptions);	
						// When the token is a grouping token the matching will be
						// performed in a different way
						if (token.GroupingExpression != null)
						{
							// The non-capturing wrapper keeps alternations in the user expression
							// from spreading across any text joined to it.
							string groupingExpression = "(?:" + token.GroupingExpression  + ")";
							MatchCollection groupingTokens = Regex.Matches(Source, groupingExpression, groupOptions);

							TokenizerTokenList foundGroupingTokens = ParseMatches(groupingTokens, token);

							// All found grouping token must be flagged als grouping tokens and belong to the
							// same grouping token
							foreach(TokenizerToken groupingToken in foundGroupingTokens)
							{
								groupingToken.GroupingToken = token;
								// Single-expression matches are marked as start tokens and carry
								// the GroupToken itself.
								groupingToken.IsStartToken = true;
							}

							groupTokens.AddRange(foundGroupingTokens);
						}
						else
						{
							// Find all start tokens
							string startTokenExpression = "(?:" + token.StartTokenExpression + ")";
							MatchCollection startTokens = Regex.Matches(Source, startTokenExpression, groupOptions);

							TokenizerTokenList foundStartTokens = ParseMatches(startTokens, null);

							// All found start tokens must be flagged als grouping tokens and belong to the
							// same grouping token
							foreach(TokenizerToken startToken in foundStartTokens)
							{
								startToken.GroupingToken = token;
								startToken.IsStartToken = true;
							}

							groupTokens.AddRange(foundStartTokens);

							// If any start tokens where found, try to find the matching end tokens
							if (foundStartTokens.Count > 0)
							{
								startTokenExpression = "(?:" + token.EndTokenExpression + ")";
								startTokens = Regex.Matches(Source, startTokenExpression, groupOptions);

								foundStartTokens = ParseMatches(startTokens, null);

								// All found end tokens must be flagged als grouping tokens and belong to the
								// same grouping token
								foreach(TokenizerToken startToken in foundStartTokens)
								{
									startToken.GroupingToken = token;
									startToken.IsStartToken = false;
								}

								groupTokens.AddRange(foundStartTokens);
							}

						}
					}
					// Sorting by source position is required; the connect step walks the tokens in
					// order and pairs each start with the next matching end.
					groupTokens.Sort();

					return ConnectGroupTokens (groupTokens);

				}

			}
			// With no source or no grouping tokens the result is an empty list, never null.
			return new TokenizerGroupTokenList (null);
		}

		/// <summary>
		/// Index and end position of the last accepted group; tokens starting before that end
		/// overlap an accepted group and are dropped.
		/// </summary>
		private int lastCompletedGroupEndIndex = 0;
		private int lastCompletedGroupIndex = -1;
		private TokenizerGroupTokenList ConnectGroupTokens (TokenizerTokenList foundGroupTokens)
		{
			// Reset on every parse because these fields keep state between recursive calls.
			lastCompletedGroupEndIndex = 0;
			lastCompletedGroupIndex = -1;
			TokenizerGroupTokenList tokenList = new TokenizerGroupTokenList(null);
			FindRelatedGroupTokenAndPopulateList (tokenList, foundGroupTokens, 0, null, 0);
			return tokenList;
		}
		/// <summary>
		/// Recursive pairing step. Returns the index of the end token that closes startToken, or -1
		/// when the list runs out. Unmatched tokens are removed from foundGroupTokens, so the
		/// caller's indices move.
		/// </summary>
		private int FindRelatedGroupTokenAndPopulateList (TokenizerGroupTokenList list, 
			TokenizerTokenList foundGroupTokens, int startIndex, TokenizerToken startToken, int level)
		{
			for (int startTokenIndex=startIndex; startTokenIndex < foundGroupTokens.Count; startTokenIndex++)
			{
				TokenizerToken currentToken = foundGroupTokens[startTokenIndex];
				bool isAdded = false;
				bool isRejected = false;
				// We have an actual potential token which can be added
				if (currentToken.Index >= lastCompletedGroupEndIndex &&
					currentToken.GroupingToken != null)
				{
					// If we are not at any token currently or if currently open
					// token can contain other grouping tokens, expecially if the
					// current token is empty, check for group tokens
					if (startToken == null || startToken.GroupingToken.CanContainOtherGroups) 
					{
						// When there are unresolved matches we will only match those to group tokens
						// This means that we do not need to check the startIndex since for 
						// unresolved matches the previous group must be ended at that token.
						if (currentToken is TokenizerGroupToken)
						{
							// A prebuilt group is kept only if its GroupingToken allows the
							// current container, where null means top level.
							if (! currentToken.GroupingToken.CanExistInGroupingToken (
									(startToken == null)?(null):(startToken.GroupingToken)))
							{
								isRejected = true; // This group token cannot be matched in the current container
							}
							else
							{
								list.Add (currentToken as TokenizerGroupToken);
								isAdded = true;
								lastCompletedGroupEndIndex = currentToken.EndIndex;;
								lastCompletedGroupIndex = startTokenIndex;
								continue; // Go on with the next nested token
							}
						}
					}

					if (!isRejected)
					{
						// If the found token is matching any open match in this context
						// return the start token so that any potential container may complete its
						// match with this end token
						if (startToken != null && currentToken.GroupingToken == startToken.GroupingToken && 
							!currentToken.IsStartToken && currentToken.Index >= startToken.EndIndex)
						{
							// Return the end token's index
							return startTokenIndex;
						}
						// Check if a new token is found
						if (startToken == null || startToken.GroupingToken.CanContainOtherGroups) 
						{
							if (currentToken.IsStartToken)
							{
								// is this start token of the same kind or any kind
								// element that can exist in the collection
								if (currentToken.GroupingToken.CanExistInGroupingToken (
									(startToken == null)?(null):(startToken.GroupingToken)))
								{
									TokenizerGroupToken newGroup = new TokenizerGroupToken (this, currentToken);
									lastCompletedGroupEndIndex = currentToken.EndIndex;
									// The nested call consumes tokens up to the matching end, and
									// the loop index jumps past it below.
									int newGroupIndex = FindRelatedGroupTokenAndPopulateList(newGroup.Groups, foundGroupTokens, startTokenIndex + 1, currentToken, level + 1);
									// We have found a end token and we can let this token be part of the container
									if (newGroupIndex > startTokenIndex)
									{
										TokenizerToken foundEnd = foundGroupTokens[newGroupIndex];
										newGroup.SetEndToken(foundEnd);
										list.Add (newGroup);
										startTokenIndex = newGroupIndex;
										isAdded = true;
										lastCompletedGroupEndIndex = foundEnd.EndIndex;
										lastCompletedGroupIndex = startTokenIndex;
									}
									else
									{
										// An opener with no end throws unless mismatches are
										// ignored; when ignored it is dropped like any rejected
										// token.
										if (!IgnoreMismatchingTokens)
										{
											// If not we have a error in the grouping syntax
											throw new ApplicationException ("Source is not well formatted according to the set rules. Missing end token for start token " + 
												Regex.Escape(currentToken.Value) + " at " + currentToken.Index);
										}
									}
								}
							}
						}
					}
				}
				// If this token could not be added, remove it from the collection
				if (!isAdded)
				{
					// Decrementing keeps the loop on the element that shifted into this slot.
					foundGroupTokens.RemoveAt(startTokenIndex);
					startTokenIndex --;
					// Removal before the last accepted group shifts its index, so both indices
					// move back one.
					if (startTokenIndex < lastCompletedGroupIndex)
					{
						lastCompletedGroupIndex --;
						startTokenIndex = lastCompletedGroupIndex;
					}
				}
			}
			// -1 tells the caller that no end token closed its group.
			return -1;
		}

		private void GroupingTokens_CollectionChanged(object sender, EventArgs e)
		{
			_parsedTokens = null;
			m_groups = null;
		}

		public bool IgnoreMismatchingTokens
		{
			get { return _ignoreMismatchingTokens; }
			set { _ignoreMismatchingTokens = value; }
		}

		#endregion
	}

	/// <summary>
	/// Provides an enumerator for a <see cref="TokenizerGroupTokenList"/>. 
	/// A <see cref="GroupTokenEnumerator"/> acts on behalfe of a 
	/// <see cref="StringTokenizer"/>.
	/// </summary>
	public class GroupTokenEnumerator : IEnumerator, IEnumerable
	{
		private TokenizerGroupTokenList _list = null;
		private GroupToken _groupingToken = null;
		// pos is the zero based index to the groupingTokens list
		private int _pos = -1; 
		
		/// <summary>
		/// Constructs a new <see cref="GroupTokenEnumerator"/> that is
		/// a requested sub-enumerator of the specified <see cref="StringTokenizer"/>.
		/// Use the <see cref="StringTokenizer.Groups"/> method from the parent tokenizer
		/// to get a filtered enumerator.
		/// </summary>
		/// <param name="list">The a list of all tokens</param>
		/// <param name="groupingToken">The grouping token this instance of the GroupTokenEnumerator
		/// should filter with. May be <c>null</c>.
		/// </param>
		public GroupTokenEnumerator(TokenizerGroupTokenList list, GroupToken groupingToken)
		{
			if (list == null)
			{
				throw new ArgumentNullException("list");
			}
			_list = list;
			_groupingToken = groupingToken;
		}

		#region IEnumerator members

		public IEnumerator GetEnumerator()
		{
			return this;
		}

		/// <summary>
		/// Resets the current position in this enumerator. After
		/// the reset is complete you must call the <see cref="MoveNext"/>
		/// method to get the first position, which is also the <see cref="Current"/>
		/// position.
		/// </summary>
		public void Reset () 
		{
			// Initialize before the start
			_pos = -1;
		}
		
		/// <summary>
		/// Gets the current <see cref="TokenizerGroupToken"/>, which
		/// may contain other groups.
		/// </summary>
		public object Current
		{
			get
			{
				if (_pos < 0 || _pos >= _list.Count)
				{
					throw new ArgumentOutOfRangeException ("Position is out of bounds");
				}
				return _list[_pos];
			}
		}

		/// <summary>
		/// Advances this enumerator's position to the next position and 
		/// sets the <see cref="Current"/> position to that position. 
		/// </summary>
		/// <returns><c>true</c> if there was a new position, <c>false</c> otherwise</returns>
		public bool MoveNext ()
		{
			// Skips groups whose GroupingToken differs from the filter; a null filter returns
			// every group.
			do
			{
				_pos ++;
			}while ( (_pos < _list.Count) && 
				(_groupingToken != null && 
					!(_groupingToken.Equals(((TokenizerGroupToken)Current).GroupingToken))));
			return (_pos < _list.Count);
		}
		#endregion
	}
}
