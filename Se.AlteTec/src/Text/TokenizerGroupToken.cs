/*
 * Models a group in a source string as a start token, inner text and end token. All of these are
 * held as absolute positions into one Source string shared with the parent and nested groups. The
 * inner text is split into items at delimiter matches, built into one regular expression from
 * Delimiters, that fall inside the inner range and outside any nested group in Groups. Parsed
 * delimiters, nested groups and the text pieces are computed on first read and cached, and
 * changing a delimiter setting drops the delimiter and group caches. Edits made through Value or
 * InnerValue are not written into Source; GetModifiedValue rebuilds the text, descending into
 * nested groups to apply their edits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Se.AlteTec.Text
{
    public class TokenizerGroupToken : TokenizerToken
    {
        /// <summary>
        /// These shared defaults are read by the field initializers when an instance is created, so
        /// changing them affects only instances created afterwards.
        /// </summary>
        internal static string[] DefaultDelimiters = new string[] { "," };
        internal static RegexOptions DefaultDelimiterOptions = RegexOptions.None;
        internal static RegexOptions DefaultGroupOptions = RegexOptions.None;
        internal static bool DefaultIncludeWhiteSpaceInDelimiters = true;

        /// <summary>
        /// This starts as the same array as DefaultDelimiters, and children take the parent's
        /// reference, so the array may be shared; Clone makes its own copy.
        /// </summary>
        string[] _delimiters = DefaultDelimiters;
        RegexOptions _delimiterOptions = DefaultDelimiterOptions;

        bool _treatDelimitersAsRegularExpressions = false;
        bool _includeWhiteSpaceInDelimiters = DefaultIncludeWhiteSpaceInDelimiters;

        /// <summary>
        /// These are the delimiter matches inside the inner range and outside nested groups, in
        /// source order; the field is null until ParsedTokens parses them.
        /// </summary>
        [System.CLSCompliant(false)]
        protected TokenizerTokenList _parsedTokens;
        /// <summary>
        /// The value is -1 until a constructor sets it. _innerLength stays -1 for a group made from
        /// a start token alone until SetEndToken runs.
        /// </summary>
        [System.CLSCompliant(false)]
        protected int _innerIndex = -1;
        [System.CLSCompliant(false)]
        protected int _innerLength = -1;
        protected TokenizerGroupTokenList m_groups;
        /// <summary>
        /// This is the list holding this group, or null for a top-level group; Parent, the sibling
        /// lookups and the pre and post texts read it.
        /// </summary>
        internal TokenizerGroupTokenList _parentList;
        string _innerValue;
        /// <summary>
        /// Marks that InnerValue was set to different text; GetModifiedValue then uses _innerValue
        /// in place of the source and the nested groups.
        /// </summary>
        private bool _innerValueChanged;
        string _startToken;
        string _endToken;
        private string _postGroupText;
        private string _preGroupText;

        public string[] Delimiters
        {
            get { return _delimiters; }
            set
            {
                // The arrays are compared by reference, so editing the current array in place does
                // not clear the caches; assign a new array, for example through SetDelimiters.
                if (value != _delimiters)
                {
                    _delimiters = value;
                    _parsedTokens = null;
                    m_groups = null;
                }
            }
        }

        public RegexOptions DelimiterOptions
        {
            get { return _delimiterOptions; }
            set
            {
                if (value != _delimiterOptions)
                {
                    _delimiterOptions = value;
                    _parsedTokens = null;
                    m_groups = null;
                }
            }
        }

        public bool TreatDelimitersAsRegularExpressions
        {
            get { return _treatDelimitersAsRegularExpressions; }
            set
            {
                if (_treatDelimitersAsRegularExpressions != value)
                {
                    _treatDelimitersAsRegularExpressions = value;
                    _parsedTokens = null;
                    m_groups = null;
                }
            }
        }

        /// <summary>
        /// Number of items in the group; Count is one larger than number of delimiters
        /// </summary>
        public int Count
        {
            // Reading Count parses the delimiters on first use. Inner text "a, b, c" with the
            // default "," gives two delimiters and a Count of 3, and inner text with no delimiter
            // still counts as one item.
            get { return ParsedTokens.Count + 1;}
        }

        /// <summary>
        /// Gets the source item at the requested index into the parsed items.
        /// </summary>
        /// <param name="index">Index of the segment to get</param>
        public string this[int index] {get {return this[index, false];}}

        /// <summary>
        /// Get an item in the group
        /// </summary>
        /// <param name="index">zero-based index of the requested item</param>
        /// <param name="getDelimiter">If true this method returns the delimiter token if the requested index > 0</param>
        public string this[int index, bool getDelimiter]
        {
            get
            {
                // The last item has no delimiter after it, so the null branch below covers it.
                if (index < 0 || index >= Count)
                    throw new ArgumentOutOfRangeException("index", "Index " + index + " is out of range (0-" + (Count - 1) + ")");
                // With getDelimiter set, index i returns the delimiter text after item i, with
                // whitespace included when IncludeWhiteSpaceInDelimiters is set.
                if (getDelimiter)
                {
                    if (index == Count - 1)
                        return null;
                    else
                        return ParsedTokens[index].Value;
                }

                // Item 0 starts at InnerIndex and the last item ends at InnerEndIndex. Each item
                // in between runs from the end of the delimiter before it to the start of the one
                // after it, so for inner "a, b" at positions 1 to 5 with ", " at 2, item 0 is
                // position 1 to 2, "a".
                int start = this.InnerIndex;
                int end = this.InnerEndIndex;
                if (index > 0)
                    start = ParsedTokens[index - 1].EndIndex;
                if (index < this.Count - 1)
                    end = ParsedTokens[index].Index;
                return this.Source.Substring(start, end - start);
            }
        }


        protected internal TokenizerTokenList ParsedTokens
        {
            get
            {
                if (_parsedTokens == null)
                    _parsedTokens = ParseTokens();
                return _parsedTokens;
            }
        }		 
        
        public virtual TokenizerGroupTokenList Groups
        {
            get
            {
                // The list is built on first read and kept until a delimiter setting changes;
                // ParseTokens reads it to drop delimiters inside nested groups.
                if (m_groups == null)
                {
                    m_groups = new TokenizerGroupTokenList(this);
                    m_groups._parent = this;
                } 
            
                return m_groups;
            }
        }


        public TokenizerGroupToken Parent
        {
            get
            {
                if (_parentList == null)
                    return null;
                return _parentList._parent;
            }
        }


        private TokenizerGroupTokenList ParentList
        {
            get
            {
                return this._parentList;
            }
        }

        private GroupCollection _matchGroups;

        /// <summary>
        /// The captures of the grouping expression, for a group whose GroupToken has
        /// IgnoreTagMatchesInExpression set; null otherwise.
        /// </summary>
        public GroupCollection MatchGroups
        {
            get { return _matchGroups; }
        }

        public int InnerIndex
        {
            get{return _innerIndex;}
        }

        public int InnerLength
        {
            get{return _innerLength;}
        }

        /// <summary>
        /// This is the exclusive end of the inner text, where the end token starts.
        /// </summary>
        public virtual int InnerEndIndex
        {
            get {return InnerIndex+InnerLength; }
        }



        public override string InnerValue 
        {
            get
            {
                // The text is read once from Source and cached. InnerLength must already be set,
                // so a group made from a start token alone needs SetEndToken first.
                if (_innerValue == null)
                    _innerValue = Source.Substring(InnerIndex, InnerLength);

                return _innerValue;
            }
            set
            {
                // Reading the getter first makes an unchanged assignment do nothing, so
                // _innerValueChanged is set only for real edits.
                if (this.InnerValue != value)
                {
                    _innerValue = value;
                    this._innerValueChanged = true;
                }
            }
        }


        public override string Value 
        {
            get
            {
                return base.Value;
            }

            set
            {
                // Only a differing value is stored, in the base class fields, and _valueChanged
                // makes GetModifiedValue return that text in place of this whole group.
                if (base.Value != value)
                {
                    this._value = value;
                    this._valueChanged = true;
                }
            }
        }



        public string ModifiedValue
        {
            get
            {
                return GetModifiedValue();
            }
        }



        public string StartToken 
        { 
            get 
            {
                // This is the text from Index to InnerIndex, such as "(" for a group at 0 with
                // InnerIndex 1. A value set here is what GetModifiedValue writes as the start
                // token.
                if (_startToken == null)
                    _startToken = Source.Substring(this.Index, this.InnerIndex-this.Index);
                return _startToken; 
            } 
            set
            {
                _startToken = value;
            }
        }

        public string EndToken 
        {
            get
            {
                // This is the text from InnerEndIndex to the group's end. With Index 0, Length 6
                // and InnerEndIndex 5 the length is 6 - (5 - 0) = 1, giving ")" for "(a, b)".
                if (_endToken == null)
                    _endToken = Source.Substring(this.InnerEndIndex, this.Length-(this.InnerEndIndex-this.Index));
                return _endToken; 
            }
            set
            {
                _endToken = value;
            }
        }


        public bool IncludeWhiteSpaceInDelimiters
        { 
            get{return _includeWhiteSpaceInDelimiters;}
            set
            {
                // When set, ParseTokens wraps the delimiter expression in \s*, so whitespace
                // around a delimiter belongs to the delimiter and not to the items; "a , b" splits
                // into "a" and "b".
                if (value != _includeWhiteSpaceInDelimiters)
                {
                    _includeWhiteSpaceInDelimiters = value;
                    this._parsedTokens = null;
                    this.m_groups = null;
                }
            }
        }



        public string PostGroupText
        {
            get
            {
                // With no source there is nothing to slice, and the empty result is not cached.
                if (this.m_source == null)
                    return "";
                
                if (this._postGroupText == null)
                {
                    int startIndex = this.EndIndex;
                    int endIndex;

                    // The text runs to the next sibling's start, or else to the end of the
                    // parent's inner text, or else to the end of the source. The result is cached,
                    // and SetEndToken does not clear it.
                    TokenizerGroupToken sibling = NextSibling();
                    if (sibling == null)
                    {
                        sibling = Parent;
                        if (sibling == null)
                        {
                            endIndex = this.Source.Length;
                        }
                        else
                        {
                            endIndex = this.Parent.InnerEndIndex;
                        }
                    }
                    else
                        endIndex = sibling.Index;
                    this._postGroupText = this.Source.Substring(startIndex, endIndex-startIndex);
                }

                return this._postGroupText;
            }
        }


        public string PreGroupText
        {
            get
            {
                if (this.m_source == null)
                    return "";
                
                if (this._preGroupText == null)
                {
                    int startIndex;
                    int endIndex = this.Index;

                    // This mirrors PostGroupText: the text starts at the previous sibling's
                    // EndIndex, else at the parent's InnerIndex, else at 0.
                    TokenizerGroupToken sibling = PreviousSibling();
                    if (sibling == null)
                    {
                        sibling = Parent;
                        if (sibling == null)
                        {
                            startIndex = 0;
                        }
                        else
                        {
                            startIndex = this.Parent.InnerIndex;
                        }
                    }
                    else
                        startIndex = sibling.EndIndex;
                    this._preGroupText = this.Source.Substring(startIndex, endIndex-startIndex);
                }

                return this._preGroupText;
            }
        }


        /// <summary>
        /// Clone uses this constructor and fills the fields through CopyFieldsToClone.
        /// </summary>
        protected TokenizerGroupToken()
        {

        }

        /// <summary>
        /// Opens a group whose end is not known yet. Length is the start token's length, InnerIndex
        /// follows the start token, and _innerLength stays -1 until SetEndToken.
        /// </summary>
        protected internal TokenizerGroupToken (TokenizerGroupToken parentToken, TokenizerToken startToken) : base(startToken.Index, startToken.Length, startToken.Source)
        {
            GroupingToken = startToken.GroupingToken;
            this._innerIndex = this.Index + startToken.Length;
            CopySettingsFromGroupToken(parentToken);
        }


        protected TokenizerGroupToken (TokenizerGroupToken parentToken, TokenizerToken startToken, TokenizerToken endToken) : 
            this(parentToken, startToken.Index, startToken.Length, endToken.Index, endToken.Length, startToken.GroupingToken, startToken.Source)
        {
            // The chained constructor has already run, so its own argument and source checks throw
            // before these two.
            if (startToken.GroupingToken != endToken.GroupingToken)	
            {
                throw new ArgumentException("StartToken and EndToken must have the same GroupingToken to match.");
            }

            if (startToken.Source != endToken.Source)
            {
                throw new ArgumentException("StartToken and EndToken can not be collected from different sources");
            }
        }


        /// <summary>
        /// Length runs from the start token to the end of the end token. A start at 0 with length 1
        /// and an end at 5 with length 1 give Length 6, InnerIndex 1 and InnerLength 4.
        /// </summary>
        protected internal TokenizerGroupToken (TokenizerGroupToken parentToken, int startTokenIndex, int startTokenLength, int endTokenIndex, int endTokenLength, GroupToken groupingToken, string source) : base(startTokenIndex, endTokenIndex - startTokenIndex + endTokenLength, source)
        {
            if (startTokenLength < 0)
                throw new ArgumentException("startTokenLength cannot be negative");

            this._innerIndex = this.Index+startTokenLength;
            if (endTokenIndex < this._innerIndex)
                throw new ArgumentException("endTokenIndex cannot be less than the InnerIndex");
            this._innerLength = endTokenIndex-this._innerIndex;
            GroupingToken = groupingToken;
            CopySettingsFromGroupToken(parentToken);
        }



        /// <summary>
        /// Children inherit the delimiter settings and must share the parent's source, since all
        /// positions are indexes into one string.
        /// </summary>
        private void CopySettingsFromGroupToken(TokenizerGroupToken parentToken)
        {
            if (parentToken == null)
                throw new ArgumentNullException("tokenizer");

            // String != compares text, so the sources must hold equal text but need not be the
            // same instance.
            if (parentToken.Source != this.Source)
            {
                throw new ArgumentException("TokenizerGroupToken and StringTokenizer can not be collected from different sources");
            }

            // The array reference is taken over, not copied.
            this._delimiters = parentToken._delimiters;
            this._delimiterOptions = parentToken._delimiterOptions;
            this._includeWhiteSpaceInDelimiters = parentToken._includeWhiteSpaceInDelimiters;
            this._treatDelimitersAsRegularExpressions = parentToken._treatDelimitersAsRegularExpressions;
        }


        /// <summary>
        /// Get the index of a delimiter
        /// </summary>
        /// <param name="index">index among the delimiters</param>
        public int GetIndexOfDelimiter(int index)
        {
            if (index < 0 || index > Count)
                throw new ArgumentOutOfRangeException("Index " + index + " is out of range (0-" + (Count-2) + ")");
            // Returns the absolute Source position where the delimiter after item index starts;
            // there are Count - 1 delimiters.
            return ParsedTokens[index].Index;
        }


        /// <summary>
        /// Get the index of a group member
        /// </summary>
        /// <param name="index">index among the group members</param>
        public int GetIndexOfToken(int index)
        {
            if (index < 0 || index >= Count)
                throw new ArgumentOutOfRangeException("Index " + index + " is out of range (0-" + (Count - 1) + ")");

            // These are the same boundaries as the indexer uses: item 0 at InnerIndex, and each
            // later item at the end of the delimiter before it.
            if (index == 0)
                return this.InnerIndex;

            return ParsedTokens[index-1].EndIndex;
        }

        public void SetDelimiters(params string[] delimiters)
        {
            // A call with separate arguments builds a new array, which differs by reference and so
            // clears the parsed delimiters and groups.
            Delimiters = delimiters;
        }


        private TokenizerTokenList ParseTokens()
        {
            string delimitersExpression = "";

            // Each delimiter becomes a non-capturing alternative, escaped unless
            // TreatDelimitersAsRegularExpressions is set. A lone "," yields "(?:,)", or
            // "\s*(?:,)\s*" with whitespace included.
            foreach (string delimiter in Delimiters)
            {
                if (delimitersExpression.Length > 0)
                    delimitersExpression += "|";
                delimitersExpression += "(?:" + (TreatDelimitersAsRegularExpressions ? delimiter : Regex.Escape(delimiter)) + ")";
            }

            if (IncludeWhiteSpaceInDelimiters)
                delimitersExpression = @"\s*" + delimitersExpression + @"\s*";

            // The wrapping groups do not capture, so each match has only group 0 and ParseMatches
            // takes the whole match as the token. A delimiter given as a regular expression with
            // its own captures yields its Token capture or its last non-empty capture instead.
            MatchCollection matches = Regex.Matches(Source, delimitersExpression, DelimiterOptions);
            TokenizerTokenList tokens = ParseMatches(matches, null);

            // Matches are taken over the whole source; only those inside this group count
            for (int i = tokens.Count - 1; i >= 0; i--)
                if (tokens[i].Index < InnerIndex || tokens[i].Index + tokens[i].Length > InnerEndIndex)
                    tokens.RemoveAt(i);

            //Remove tokens that are in groups
            if (Groups.Count > 0)
            {
                for (int i = 0; i<tokens.Count; i++)
                {
                    TokenizerToken token = tokens[i];
                    if (Groups.IsInGroup(token))
                    {
                        tokens.RemoveAt(i);
                        i--;
                    }
                }
            }
            return tokens;
        }

        /// <summary>
        /// With a null groupingToken each match becomes a plain token; otherwise each match becomes
        /// a nested TokenizerGroupToken with this group as parent.
        /// </summary>
        protected TokenizerTokenList ParseMatches(MatchCollection matches, GroupToken groupingToken)
        {
            TokenizerTokenList tokens = new TokenizerTokenList();

            foreach (Match m in matches)
            {
                TokenizerToken token;
                if (groupingToken == null)
                {
                    // A non-empty capture named Token is preferred; otherwise the highest-numbered
                    // non-empty group is used, which is group 0 when there are no captures.
                    Group group = m.Groups["Token"];
                    if (group == null || group.Length == 0)
                        for (int i = m.Groups.Count - 1; i >= 0; i--)
                            if (m.Groups[i].Length > 0)
                            {
                                group = m.Groups[i];
                                break;
                            }
                    if (group == null)
                        throw new ApplicationException("The match did not find a token, error in group expression");
                    token = new TokenizerToken(group.Index, group.Length, Source);
                }
                else
                {
                    Group endToken = m.Groups["Token"];
                    token = null;
                    // The group spans the whole match with empty start and end tokens, so
                    // InnerIndex is m.Index and InnerLength is m.Length.
                    if (groupingToken.IgnoreTagMatchesInExpression)
                    {
                        // The whole match is the group; its captures are kept for the caller.
                        TokenizerGroupToken groupToken = new TokenizerGroupToken(this, m.Index, 0, m.Index + m.Length, 0, groupingToken, Source);
                        groupToken._matchGroups = m.Groups;
                        token = groupToken;
                    }
                    else if (endToken == null || endToken.Length == 0)
                    {
                        if (m.Groups.Count > 3)
                            throw new ApplicationException("The whole group expression can't contain more than two groups");
                        // With exactly two captures they are the start and end tokens.
                        // "(\()[^()]*(\))" on "x(ab)y" gives Index 1, Length 4, InnerIndex 2 and
                        // InnerLength 2, so the inner text is "ab".
                        if (m.Groups.Count > 2)
                            token = new TokenizerGroupToken(this, m.Groups[1].Index, m.Groups[1].Length, m.Groups[2].Index, m.Groups[2].Length, groupingToken, Source);
                        else
                            endToken = m.Groups[m.Groups.Count - 1];
                    }

                    if (token == null)
                        token = new TokenizerGroupToken(this, endToken.Index, 0, endToken.Index + endToken.Length, 0, groupingToken, Source);
                }

                tokens.Add(token);
            }

            return tokens;
        }


        /// <summary>
        /// Find the index of a string in the group
        /// </summary>
        /// <param name="value">The string to find</param>
        public int IndexOf(string value)
        {
            return IndexOf(value, true);
        }


        public int IndexOf(string value, int startIndex)
        {
            return IndexOf(value, startIndex, true);
        }


        public int IndexOf(string value, int startIndex, int count)
        {
            return IndexOf(value, startIndex, count, true);
        }


        /// <summary>
        /// The default search covers the inner text from InnerIndex to InnerEndIndex.
        /// </summary>
        public int IndexOf(string value, bool searchInGroupTokens)
        {
            return IndexOf(value, this.InnerIndex, searchInGroupTokens);
        }


        public int IndexOf(string value, int startIndex, bool searchInGroupTokens)
        {
            return IndexOf(value, startIndex, this.InnerEndIndex - startIndex, searchInGroupTokens);
        }


        /// <summary>
        /// Searches Source from startIndex over count characters and returns an absolute position
        /// or -1. With searchInGroupTokens set, a hit is skipped when Groups.IsInGroupContents
        /// reports it, otherwise when Groups.IsInGroup does, and the search resumes one character
        /// later.
        /// </summary>
        public int IndexOf(string value, int startIndex, int count, bool searchInGroupTokens)
        {
            int offset = startIndex;
            int sourceCount = count;
            do 
            {
                // The remaining count is what is left of the original count after the characters
                // already skipped past the original offset.
                count = sourceCount-(startIndex-offset);
                // Starting at 2 with count 10, a skipped hit at 5 resumes at 6 with count 10 - (6
                // - 2) = 6, so the search still stops before 12.
                int i = Source.IndexOf(value, startIndex, count);
                
                if (i < 0)
                    break;
                if (searchInGroupTokens && Groups.IsInGroupContents(i) || !searchInGroupTokens && Groups.IsInGroup(i))
                    startIndex = i+1;
                else 
                    return i;
            } 
            while (startIndex < Source.Length);
            return -1;
        }


        public IEnumerable GetEnumerable(GroupToken groupingToken)
        {
            return new GroupTokenEnumerator(Groups, groupingToken);
        }


        /// <summary>
        /// Completes a group opened with only a start token. With Index 0, InnerIndex 1 and an end
        /// token at 5 of length 1, InnerLength becomes 4 and Length 6; the cached _innerValue,
        /// _value and _endToken are cleared.
        /// </summary>
        public void SetEndToken(TokenizerToken endToken)
        {
            if (this.Source != endToken.Source)
            {
                throw new ArgumentException("StartToken and EndToken can not be collected from different sources");
            }

            if (endToken.Index < this._innerIndex)
                throw new ArgumentException("endTokenIndex cannot be less than the InnerIndex");
            this._innerLength = endToken.Index-this._innerIndex;
            this._length = endToken.Index + endToken.Length - this.Index;
            this._innerValue = null;
            this._value = null;
            this._endToken = null;
        }


        /// <summary>
        /// Rebuilds the text of a run of nested groups from startToken to endToken, swapping them
        /// if given in reverse order. A missing bound defaults to the first or last nested group
        /// and adds this group's own start or end token. Text between consecutive groups comes from
        /// their PostGroupText. The unedited text before the first group is added only with
        /// addDataBeforeSelection, and the text after the last only with addDataAfterSelection.
        /// </summary>
        public string GetModifiedValue(TokenizerGroupToken startToken, TokenizerGroupToken endToken, bool addDataBeforeSelection, bool addDataAfterSelection) 
        {
            // Without nested groups there is nothing to select, so the whole modified value is
            // returned.
            if (Groups.Count == 0)
                return this.ModifiedValue;

            string result = "";

            int iStart = 0;
            int iEnd = Groups.Count-1;
            bool considerStartToken = true;
            bool considerEndToken = true;

            if (startToken != null)
            {
                iStart = this.Groups.GetIndex(startToken);
                considerStartToken = false;
            }
            if (endToken != null)
            {
                iEnd = this.Groups.GetIndex(endToken);
                considerEndToken = false;
            }
            if (iStart > iEnd)
            {
                int temp = iEnd;
                iEnd = iStart;
                iStart = temp;
            }
            if (considerStartToken)
                result = this.StartToken;

            for (int i = iStart; i <= iEnd; i++)
            {
                TokenizerGroupToken group = this.Groups[i];
                if (i == iStart)
                {
                    if (addDataBeforeSelection)
                        result += group.PreGroupText;
                }
                    
                result += group.ModifiedValue;

                if (i < iEnd || addDataAfterSelection) 
                    result += group.PostGroupText;
                
            }

            if (considerEndToken)
                result += this.EndToken;

            return result;
        }


        private string GetModifiedValue()
        {
            return GetModifiedValue(this.Index, this.EndIndex);
        }


        /// <summary>
        /// Returns the text between two absolute positions in this group with edits applied. The
        /// full range from Index to EndIndex, which ModifiedValue uses, walks the start token, the
        /// inner text and the end token in turn.
        /// </summary>
        private string GetModifiedValue(int startIndex, int endIndex)
        {
            if (startIndex > endIndex)
                throw new ArgumentOutOfRangeException("startIndex", startIndex, "startIndex is greater than endIndex:" + endIndex);

            if (startIndex < this.Index || startIndex > this.EndIndex)
                throw new ArgumentOutOfRangeException("startIndex", startIndex, "startIndex out of range, can be between " + this.Index + " and " + this.EndIndex);
            if (endIndex < this.Index || endIndex > this.EndIndex)
                throw new ArgumentOutOfRangeException("endIndex", endIndex, "endIndex out of range, can be between " + this.Index + " and " + this.EndIndex);

            string result = "";

            // An edited Value replaces the whole group, ignoring InnerValue and nested edits, and
            // the range is taken from it by offset from Index.
            if (this._valueChanged)
            {
                int start = startIndex-this.Index;
                int length = this._value.Length;
                if (endIndex < this.EndIndex)
                    length -= Math.Max(0, this.EndIndex-endIndex-start);

                result = _value.Substring(start, length);
                return result;
            }

            if (startIndex <= this.InnerIndex)
            {
                if (endIndex >= InnerEndIndex)
                {
                    result += this.StartToken;
                    startIndex = this.InnerIndex;
                }
                else
                {
                    result += this.StartToken.Substring(0, endIndex-startIndex);
                    return result;
                }

            }


            if (startIndex <= this.InnerEndIndex)
            {
                // An edited InnerValue likewise replaces the inner text and every nested group in
                // it.
                if (this._innerValueChanged)
                {
                    int start = startIndex-this.InnerIndex;
                    int length = this._innerValue.Length;
                    if (endIndex < this.InnerEndIndex)
                        length -= Math.Max(0, this.InnerEndIndex-endIndex-start);

                    result += _innerValue.Substring(start, length);
                    startIndex = this.InnerEndIndex;
                }
                else
                {
                    // Otherwise unedited source text between nested groups is copied, and each
                    // nested group adds its own modified text. For "(a[b]c)" with the child "[b]"
                    // at 2 to 5 whose Value was set to "[q]", the walk adds "(", "a", "[q]", "c"
                    // and ")" to give "(a[q]c)".
                    for (int i = 0; i < this.Groups.Count; i++)
                    {
                        TokenizerGroupToken subGroup = this.Groups[i];
                        int subGroupStartIndex = subGroup.Index;
                        int subGroupEndIndex = subGroup.EndIndex;

                        if (startIndex < subGroupStartIndex)
                        {
                            if (endIndex > subGroupStartIndex)
                            {
                                result += this.Source.Substring(startIndex, subGroupStartIndex-startIndex);
                                startIndex = subGroupStartIndex;
                            }
                            else
                            {
                                result += this.Source.Substring(startIndex, endIndex-startIndex);
                                return result;
                            }
                        }

                        if (startIndex <= subGroupEndIndex)
                        {
                            if (endIndex >= subGroupEndIndex)
                            {
                                result += subGroup.GetModifiedValue(startIndex, subGroupEndIndex);
                                startIndex = subGroupEndIndex;
                            }
                            else
                            {
                                result += subGroup.GetModifiedValue(startIndex, endIndex);
                                return result;
                            }
                        }

                    }

                    // Still part in the Inner string to take
                    if (startIndex < InnerEndIndex)
                    {
                        if (endIndex > InnerEndIndex)
                        {
                            result += this.Source.Substring(startIndex, InnerEndIndex-startIndex);
                            startIndex = InnerEndIndex;
                        }
                        else
                        {
                            result += this.Source.Substring(startIndex, endIndex-startIndex);
                            return result;
                        }
                    }

                }

            }


            if (startIndex <= this.EndIndex)
            {
                if (endIndex >= EndIndex)
                {
                    result += this.EndToken;
                }
                else
                {
                    result += this.EndToken.Substring(0, endIndex-startIndex);
                    return result;
                }
            }

            return result;
        }


        public TokenizerGroupToken NextSibling()
        {
            if (ParentList == null)
                return null;
            return ParentList.NextSibling(this);
        }


        public TokenizerGroupToken PreviousSibling()
        {
            if (ParentList == null)
                return null;
            return ParentList.PreviousSibling(this);
        }





        public TokenizerGroupToken Clone(GroupTokenList groupTokens)
        {
            TokenizerGroupToken clone = new TokenizerGroupToken();
            CopyFieldsToClone(clone, groupTokens);
            return clone;
        }

        /// <summary>
        /// The base fields are copied first, and the delimiter array gets its own copy. Parsed
        /// delimiters and nested groups are cloned through the same GroupTokenList, with the clone
        /// as the new owner of the group list; _matchGroups is shared by reference.
        /// </summary>
        protected void CopyFieldsToClone(TokenizerGroupToken clone, GroupTokenList groupTokens)
        {
            base.CopyFieldsToClone(clone, groupTokens);
            if (this._delimiters != null)
            {
                clone._delimiters = new string[this._delimiters.Length];
                Array.Copy(this._delimiters, 0, clone._delimiters, 0, this._delimiters.Length);
            }
            clone._delimiterOptions = this._delimiterOptions;
            if (this._parsedTokens != null)
                clone._parsedTokens = this._parsedTokens.Clone(groupTokens) as TokenizerTokenList;
            if (this.m_groups != null)
                clone.m_groups = this.m_groups.Clone(clone, groupTokens) as TokenizerGroupTokenList;
            clone._innerIndex = this._innerIndex;
            clone._innerLength = this._innerLength;
            clone._matchGroups = this._matchGroups;
            clone._innerValue = this._innerValue;
            clone._innerValueChanged = this._innerValueChanged;
            clone._startToken = this._startToken;
            clone._endToken = this._endToken;
            clone._includeWhiteSpaceInDelimiters = this._includeWhiteSpaceInDelimiters;
            clone._postGroupText = this._postGroupText;
            clone._preGroupText = this._preGroupText;
            clone._treatDelimitersAsRegularExpressions = this._treatDelimitersAsRegularExpressions;

        }

        /// <summary>
        /// Splits the inner value to an array of strings
        /// </summary>
        public string[] Split()
        {
            // Nested groups stay unsplit inside their items.
            string[] result = new string[this.Count];
            // Each element comes from the indexer, so "a, b" with the default delimiter gives {
            // "a", "b" }, and there is always at least one element.
            for (int i = 0; i < this.Count; i++)
                result[i] = this[i];
            return result;
        }
    }
}
