using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using Se.AlteTec.Data;

namespace Se.AlteTec
{
    #region Classes

    /// <summary>
    /// StringUtil provides support to strings with different 
    /// manipulation tasks.
    /// </summary>
    /// <remarks>
    /// The methods are static and can be used without an instance
    /// of the class.<br/>
    /// The methods also provides support for:
    /// <list type="bullet">
    /// <item><description>1. Generating Random strings.</description></item>
    /// <item><description>2. Generating ByteArray from string.</description></item>
    /// <item><description>3. Counting search string occurances in source string.</description></item>
    /// <item><description>4. Extracting text found between strings.</description></item>
    /// </list>
    /// </remarks>
    public class StringUtil
    {
        /// <summary>
        /// Created lazily by GetRandomLetterAndDigit on first use and shared by every call after
        /// that; the null check and creation are not synchronized.
        /// </summary>
        static Random rand;
   
        /// <summary>
        /// Constructor is private. StringUtils can not be instanceated.
        /// </summary>
        private StringUtil()
        {

        }

        /// <summary>
        /// Generates a random string with the given length.
        /// </summary>
        /// <param name="length">Size of the string</param>
        /// <returns>Random string</returns>
        /// <example>// Summary and Example
        /// <code>
        /// string output = StringUtil.generateRandomLetterAndDigitString(50);
        /// </code>
        /// </example>
        [Obsolete("Use GetRandomLetterAndDigit() instead")]
        public static string generateRandomLetterAndDigitString(int length)
        {
            // Forwards to GenerateRandomLetterAndDigitString, so both names return the same kind
            // of string.
            return GenerateRandomLetterAndDigitString(length);
        }


       
        /// <summary>
        /// Generates a random string with the given length.
        /// </summary>
        /// <param name="length">Size of the string</param>
        /// <returns>Random string</returns>
        /// <example>// Summary and Example
        /// <code>
        /// string output = StringUtil.GenerateRandomLetterAndDigitString(50);
        /// </code>
        /// </example>
        [CLSCompliant(false)]
        public static string GenerateRandomLetterAndDigitString(int length)
        {
            string rval = "";

            // A length of zero or less never enters the loop and yields an empty string.
            while (rval.Length < length)
            {
                // Each new character is put in front of the string; the result has exactly length
                // characters because one is added per pass.
                rval = GetRandomLetterAndDigit() + rval;
            }

            return rval;
        }


        /// <summary>
        /// Finds a random character of type letter or digit
        /// </summary>
        /// <returns>Random character</returns>
        [CLSCompliant(false)]
        [System.Obsolete("Use GetRandomLetterAndDigit() instead")]
        public static char getRandomLetterAndDigit()
        {
            // Forwards to GetRandomLetterAndDigit.
            return GetRandomLetterAndDigit();
        }



        /// <summary>
        /// Finds a random character of type letter or digit
        /// </summary>
        /// <returns>Random character</returns>
        public static char GetRandomLetterAndDigit()
        {
            if (rand == null)
            {
                rand = new Random();
            }

            char t;
            do 
            {
                // Random.Next excludes its upper bound, so 'z' itself is never returned and '0'
                // lies below the range; the loop then throws away the punctuation that sits
                // between the digits and the letters.
                t = (char) rand.Next('1', 'z');
            } while (!char.IsLetterOrDigit(t));

            return t;
        }


        /// <summary>
        /// Returns a byte array that represent the given string.
        /// </summary>
        /// <param name="str">String</param>
        /// <returns>Byte representation of the string</returns>
        public static byte[] GetByteArray(string str)
        {
            // A null or empty string gives null, not an empty array, so callers must check for
            // null.
            if (IsNullOrEmpty(str))
            {
                return null;
            }
            // UnicodeEncoding is UTF-16 little-endian with two bytes per char; for example "ab"
            // gives four bytes. GetBytes writes no byte order mark.
            UnicodeEncoding encoding = new UnicodeEncoding();

            return encoding.GetBytes(str);
        }

        /// <summary>
        /// Returns wether the given <paramref name="str"/> is an Integer or not.
        /// </summary>
        /// <param name="str">String that should be an Integer</param>
        /// <returns>Wether <paramref name="str"/> is an Integer or not</returns>
        public static bool IsInteger(string str)
        {
            // Null and empty are rejected here so that int.Parse is not called on them.
            if (IsNullOrEmpty(str))
            {
                return false;
            }

            try
            {
                // Parse uses the current culture and fails on overflow, so "99999999999" counts as
                // not an integer.
                int.Parse(str);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Counts the number of occurrences of a specific search string in another string.
        /// </summary>
        /// <param name="source">Source string.</param>
        /// <param name="search">Search string.</param>
        /// <returns>Number of occurences of the search string.</returns>
        public static int Count(string source, string search)
        {
            // A null or empty source or search counts as zero matches, so the loop never sees an
            // empty search string.
            if ((source == null) || (search == null) || source.Length < 1 || search.Length < 1)
            {
                return 0;
            }

            // Cound the number of search string.
            int counter = 0;
            // Starting at minus the search length makes the first IndexOf begin at index 0.
            int start = -1 * search.Length;
            // Each search continues right after the end of the last match, so matches never
            // overlap; Count("aaaa", "aa") is 2, not 3.
            while ((start + search.Length < source.Length) && ((start = source.IndexOf(search, (start + search.Length))) != -1))
            {
                counter++;
            }

            return counter;
        }

        /// <summary>
        /// Extracting text found between strings.
        /// </summary>
        /// <remarks>
        /// This function looks for a substring.
        /// If the substring cannot be extracted the input string will be returned.
        /// Examples:
        /// source = "this is the input string";
        /// search = "this";
        /// outputString = "is the input string"
        /// 
        /// source = "this is the input string";
        /// search = "the";
        /// outputString = "this is input string";
        /// </remarks>
        /// <param name="source">Input string</param>
        /// <param name="startDelimiter">Start delimiter. For example [Price_start]</param>
        /// <param name="endDelimiter">End delimiter. For example [Price_end]</param>
        /// <param name="startAfterNewLine">If true, the startposition will be set to first character after the next occurence of a "newlinecharacter"</param>
        /// <param name="foundText">Returns what text were found. An empty string if no string was found.</param>
        /// <returns>The source string with the delimiters and the found text removed.</returns>
		public static string FindText(string source, string startDelimiter, string endDelimiter, bool startAfterNewLine, out string foundText)
		{
			// Without a complete delimited section foundText stays empty and source comes back
			// unchanged.
			foundText = "";
			int start = source.IndexOf(startDelimiter);
			if(start > -1)
			{
				int textStart = start + startDelimiter.Length;
				if(startAfterNewLine)
				{
					// If no newline follows, textStart is set to the end of source, so
					// textEnd cannot be greater than textStart and nothing is extracted.
					int newLine = source.IndexOf(Environment.NewLine, textStart);
					textStart = newLine > -1 ? newLine + 1 : source.Length;
				}
				int textEnd = source.IndexOf(endDelimiter, textStart);
				// An empty section between the delimiters also fails this test and leaves source
				// unchanged.
				if(textEnd > textStart)
				{
					string outputString = "";
					if(start > 0)
					{
						outputString = source.Substring(0, start);
					}
					foundText = source.Substring(textStart, textEnd - textStart);
					textStart = textEnd + endDelimiter.Length;
					if(textStart < source.Length)
					{
                        if (startAfterNewLine)
                        {
                            // After the end delimiter, the rest of that line is skipped only when
                            // a newline is found; otherwise the text continues right after the
                            // delimiter.
                            int newLineStart = source.IndexOf(Environment.NewLine, textStart) + 1;
                            if (newLineStart > textStart)
                            {
                                textStart = newLineStart;
                            }
                        }
                        if (textStart < source.Length)
                        {
                            outputString += source.Substring(textStart);
                        }
					}
					// The result is the text before the start delimiter joined to the text after
					// the end delimiter, with the delimiters and the found text removed.
					source = outputString;
				}
			}
			return source;
		}

        /// <summary>
        /// Splits a string into an array of substrings based
        /// on character delimiters that are passed 
        /// in as an array.
        /// </summary>
        /// <param name="source">String that contains the delimeters.</param>
        /// <param name="delimiter">String that contains the delimeters.</param>
        /// <returns>Array of substrings.</returns>
        public static string[] Split(string source, string delimiter)
        {
            // Make some typncasting on the delimiter to handle
            // the two different call.
            string[] delims = new string[] { delimiter };
            // A single delimiter is wrapped in an array so the array overload can handle it.
            return StringUtil.Split(source, delims);
        }

        /// <summary>
        /// Splits a string into an array of substrings based
        /// on character delimiters that are passed 
        /// in as an array.
        /// </summary>
        /// <param name="source">String that contains the delimeters.</param>
        /// <param name="delimiters">Array of delimiters.</param>
        /// <returns>Array of substrings.</returns>
        public static string[] Split(string source, string[] delimiters)
        {
            // By default the delimiters are dropped from the result and no regex options are used.
            return StringUtil.Split(source, delimiters, false, RegexOptions.None);
        }

        /// <summary>
        /// Splits a string into an array of substrings based on the delimiter given.
        /// </summary>
        /// <param name="source">String that contains the delimeters.</param>
        /// <param name="delimiters">Array of delimiters.</param>
        /// <param name="keepSplitters">If true, the delimiters will be added to the string array</param>
        /// <param name="options">Options passed onto the regular expression</param>
        /// <returns>Array of substrings.</returns>
        public static string[] Split(string source, string[] delimiters, bool keepSplitters, RegexOptions options)
        {
            string pattern = "";

            // Each delimiter is put in a non-capturing group and joined with "|", so a match of
            // any one of them splits the string.
            foreach (string delim in delimiters)
            {
                if (pattern.Length > 0)
                {
                    pattern += "|";
                }

                // Every regex character in a delimiter, such as '\', '.', '|' or '(', is escaped so
                // that it matches itself.
                string tmpDelim = Regex.Escape(delim);

                // Build the the pattern.
                pattern += "(?:" + tmpDelim + ")";
            }

            if (keepSplitters)
            {
                // Regex.Split puts captured groups into the result array, so this one outer
                // capture is what keeps the delimiters.
                pattern = "(" + pattern + ")";
            }

            return Regex.Split(source, pattern, options);
        }

        /// <summary>
        /// Searched the input string for a matching character to find a
        /// 'startBrace' and 'endBrace'. If found, it returns the index
        /// of the matching endBrace, otherwise it return -1
        /// </summary>
        /// <remarks>
        /// By overriding this method, you can create an extended class that can
        /// perform more complex searches, for example with knowledge of string literals
        /// so that if you were searching for "}" it would ignore any "}" inside a string literal.
        /// </remarks>
        /// <param name="input">Input string</param>
        /// <param name="startBrace">Start brace</param>
        /// <param name="endBrace">End brace</param>
        /// <returns>Index of the matching end brace</returns>
        public static int FindMatchingBrace(string input, char startBrace, char endBrace)
        {
            string dummy;
            // Passing no nest tokens selects the counting branch, which throws ArgumentException
            // when the braces are unbalanced.
            return FindMatchingToken(input, startBrace.ToString(), endBrace.ToString(), null, null, out dummy, false);
        }

        /// <summary>
        /// Returns the index of the end token that closes input; the search starts at index 0, so
        /// input should begin just after the opening token. With nestTokens it returns the nearest
        /// start, end or optional end token outside the nested pairs, or input.Length when none is
        /// found.
        /// </summary>
        public static int FindMatchingToken(string input, string startToken, string endToken, DictionaryEntry[] nestTokens, string[] optionalEndTokens, out string matchedEndToken, bool useRegExp)
        {
            int matchEnd, matchStart;
            if(nestTokens != null && nestTokens.Length > 0)
            {
                int startNearInput = 0;
                int minMatch;
                while(true)
                {
                    string matchedEnd, matchedStart;
                    matchEnd = StringUtil.IndexOf(input, endToken, startNearInput, out matchedEnd, useRegExp);
                    matchStart = StringUtil.IndexOf(input, startToken, startNearInput, out matchedStart, useRegExp);
                    // Picks whichever of the start and end tokens comes first, where -1 means not
                    // found; if the end token is missing the start match is used, even when that
                    // match is also -1.
                    minMatch = matchEnd < 0 || 0 <= matchStart && matchStart < matchEnd ? matchStart : matchEnd;
                    matchedEndToken = minMatch == matchStart ? matchedStart : matchedEnd;
                    for(int n=0; optionalEndTokens != null && n < optionalEndTokens.Length; n++ )
                    {
                        string optionalMatch;
                        int newMatchEnd = StringUtil.IndexOf(input, optionalEndTokens[n], startNearInput, out optionalMatch, useRegExp);
                        // An optional end token replaces the current choice when it comes earlier,
                        // or when nothing has matched yet.
                        if(minMatch < 0 || 0 <= newMatchEnd && newMatchEnd < minMatch)
                        {   // The match ends before the nearest matched token so use the optional end token instead.
                            minMatch = newMatchEnd;
                            matchedEndToken = optionalMatch;
                        }
                    }
                    if(minMatch == -1) // No matching token was found.
                    {
                        matchedEndToken = "";
                        return input.Length;
                    }
                    int nestMatchIndex = -1;
                    int nestMatchStart = -1;
                    string nestMatchStartToken = "";
                    for(int n=0; n<nestTokens.Length; n++)
                    {
                        string newNestMatchStartToken;
                        // Only the part before the chosen match is searched, so a nested pair
                        // counts only when it opens before that match.
                        int newNestMatchStart = IndexOf(input, nestTokens[n].Key.ToString(), startNearInput, minMatch - startNearInput, out newNestMatchStartToken, useRegExp);
                        if(newNestMatchStart != -1) // Nested token occurrence found
                        {
                            if(nestMatchStart == -1 || nestMatchStart > newNestMatchStart)
                            { // Match is nearest in the string of found tokens
                                nestMatchStart = newNestMatchStart;
                                nestMatchIndex = n;
                                nestMatchStartToken = newNestMatchStartToken;
                            }
                        }
                    }
                    if(nestMatchIndex > -1)
                    { // Found a nested token
                        string nestedStartToken = nestTokens[nestMatchIndex].Key.ToString();
                        string nestedEndToken = nestTokens[nestMatchIndex].Value.ToString();
                        string tmpInput = input.Substring(nestMatchStart + nestMatchStartToken.Length);
                        // Finds where the nested pair closes, working on the text after its
                        // opener; the result is relative to tmpInput.
                        startNearInput = FindMatchingToken(tmpInput, nestedStartToken, nestedEndToken, null, null, out matchedEndToken, useRegExp);
                        // Turns the relative index into an absolute one past the nested end token,
                        // so the next pass resumes behind the whole nested pair.
                        startNearInput += matchedEndToken.Length + nestMatchStart + nestMatchStartToken.Length;
                    } 
                    else
                    { // No nested token were found
                        break;
                    }
                }
                return minMatch;
            }
            else
            {
                int startNearInput = 0;
                int nestLevel = 0;
                int found = 0;
                matchStart = 0;
                while(true)
                {
                    string newMatchedEndToken;
                    
                    // Counting branch: each end token found increases found, and each start token
                    // found before it increases nestLevel.
                    matchEnd = StringUtil.IndexOf(input, endToken, startNearInput, out newMatchedEndToken, useRegExp);
                    if(matchEnd == -1)
                    {
                        // The message shows the nesting depth that could not be closed.
                        throw new ArgumentException("input string has no matching Token, nestlevel " + (nestLevel + 1), input);
                    }
                    startNearInput = matchEnd + newMatchedEndToken.Length;
                    matchedEndToken = newMatchedEndToken;
                    found++;
                    if(found >= nestLevel) 
                    {
                        while(true)
                        { // find startToken occurrences in substring matchStart->matchEnd
                            // Counts the start tokens between the last counted start and this end
                            // token so that each start token is counted only once. matchStart then
                            // moves past the token by the length of the matched text.
                            int newMatchStart = StringUtil.IndexOf(input, startToken, matchStart, matchEnd - matchStart, out newMatchedEndToken, useRegExp);
                            if(newMatchStart == -1)
                            {
                                break;
                            }
                            matchStart = newMatchStart;
                            matchStart = matchStart + newMatchedEndToken.Length;
                            nestLevel++;
                        }
                        // The match is complete when there is one more end token than nested start
                        // tokens; the outer opener is not part of input.
                        if(found == nestLevel + 1) // Now the number of matched endTokens is one more than the number of start tokens
                            break; // all nested startTokens found
                    }
                }
                return matchEnd;
            }
        }

        #region Helper functions
        private static int IndexOf(string sourceString, string pattern, int startIndex, out string matchValue, bool useRegex)
        {
            return IndexOf(sourceString, pattern, startIndex, -1, out matchValue, useRegex);
        }

        private static int IndexOf(string sourceString, string pattern, int startIndex, int count, out string matchValue, bool useRegex)
        {
            if(!useRegex)
            {
                // Without a regex the pattern itself is the matched text, so its length is used to
                // step past it.
                matchValue = pattern;
                if(count < 0)
                {
                   // A negative count means search to the end of the string.
                   return sourceString.IndexOf(pattern, startIndex);
                }
                else
                {
                    return sourceString.IndexOf(pattern, startIndex, count);
                }
            }
            else
            {
                return IndexOfRegexp(sourceString, pattern, startIndex, count, out matchValue);
            }

        }
        /// <summary>
        /// The pattern is applied to the substring from startIndex and limited to count characters,
        /// so anchors such as ^ are measured from startIndex. Matching always ignores case and lets
        /// '.' match newlines. The index returned is absolute.
        /// </summary>
        public static int IndexOfRegexp(string sourceString, string pattern, int startIndex, int count, out string matchValue)
        {
            matchValue = "";

            // Substring throws when startIndex or count is out of range.
            string subSource = sourceString.Substring(startIndex);

            if (count >= 0)
            {
                subSource = subSource.Substring(0, count);
            }

            Match m = Regex.Match(subSource, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (m.Success)
            {
                matchValue = m.Value;
                return m.Index + startIndex;
            }
            else
            {
                return -1;
            }
        }

        #endregion

        /// <summary>
        /// GenerateMD5CheckSumString
        /// </summary>
        /// <param name="text">text to be MD5 crypted</param>
        /// <param name="maxCharacters">max number of characters returned</param>
        /// <returns></returns>
        public static string GetMD5Hash(string text, int maxCharacters)
        {
            // Length of string will be doubled for ToChar byte(2)
            maxCharacters /= 2;

            // The provider is not disposed here.
            MD5CryptoServiceProvider md5provider = new MD5CryptoServiceProvider();

            // The text is hashed as UTF-16, so the hash differs from one taken over UTF-8 bytes of
            // the same text.
            byte[] byteCollection = System.Text.Encoding.Unicode.GetBytes(text);

            byteCollection = md5provider.ComputeHash(byteCollection);

            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; (i < byteCollection.Length) && i < maxCharacters; ++i)
            {
                // "{0:x}" does not pad with a zero, so a byte below 16 gives one character, not
                // two. The output can therefore be shorter than maxCharacters, and two different
                // byte sequences can give the same string.
                stringBuilder.AppendFormat("{0:x}", byteCollection[i]);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Evaluates the specified text and data
        /// </summary>
        /// <param name="text">Text to evaluate</param>
        /// <param name="data">Data to evaluate</param>
        /// <returns>Evaluated text</returns>
        public static string BindDataString(string text, HashtableString data)
        {
            // The cast to object sends the call to the general overload and stops the call from
            // choosing this overload again.
            return BindDataString(text, (object)data);
        }

        /// <summary>
        /// Evaluates the specified text and data
        /// </summary>
        /// <param name="text">Text to evaluate</param>
        /// <param name="data">Data to evaluate</param>
        /// <returns>Evaluated text</returns>
        public static string BindDataString(string text, object data)
        {
            return BindEvaluator.Eval(text, data);
        }


        /// <summary>
        /// Indicates whether a specified string is null or an empty string.
        /// </summary>
        /// <param name="text">text to test</param>
        /// <returns>True if the text is null or an empty string</returns>
        public static bool IsNullOrEmpty(string text)
        {
            return ((text == null) || (text.Length == 0));

        }


        /// <summary>
        /// Converts an object to an integer
        /// </summary>
        /// <param name="obj">the object to be converted</param>
        /// <returns>the converted object</returns>
        public static long ToLong(object obj)
        {
            return ToLong(obj, 0);
        }


        /// <summary>
        /// Converts an object to an integer
        /// </summary>
        /// <param name="obj">the object to be converted</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted object</returns>
        public static long ToLong(object obj, long defaultValue)
        {
            if (obj != null)
            {
                // Any object is converted through its ToString text, so the conversion depends on
                // how that type formats itself.
                return ToLong(obj.ToString(), defaultValue);
            }
            else
            {
                return defaultValue;
            }
        }


        /// <summary>
        /// Converts a string to a long
        /// </summary>
        /// <param name="str">the strin to be converted to int</param>
        /// <returns>the converted string</returns>
        public static long ToLong(string str)
        {
            return ToLong(str, (long)0);
        }


        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <param name="str">the sring to be converted to int</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static long ToLong(string str, long defaultValue)
        {
            if (str == null) return defaultValue;
            try
            {
                // Parse uses the current culture; if the text is invalid or out of range the
                // default value is returned.
                return long.Parse(str);
            }
            catch
            {
                return defaultValue;
            }
        }



        /// <summary>
        /// Converts an object to an integer
        /// </summary>
        /// <param name="obj">the object to be converted</param>
        /// <returns>the converted object</returns>
        public static int ToInt32(object obj)
        {
            return ToInt32(obj, 0);
        }



        /// <summary>
        /// Converts an object to an integer
        /// </summary>
        /// <param name="obj">the object to be converted</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted object</returns>
        public static int ToInt32(object obj, int defaultValue)
        {
            if (obj == null) return defaultValue;
            return ToInt32(obj.ToString(), defaultValue);
        }


        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <param name="str">the string to be converted to int</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static int ToInt32(string str, int defaultValue)
        {
            if (str == null) return defaultValue;

            try
            {
                // A failed parse or an overflow returns defaultValue instead of throwing.
                return int.Parse(str);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <param name="str">the sring to be converted to int</param>
        /// <returns>the converted string</returns>
        public static int ToInt32(string str)
        {
            return ToInt32(str, 0);
        }


        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <param name="str">the string to be converted to int</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static int ToInt(string str, int defaultValue)
        {
            return ToInt32(str, defaultValue);
        }


        /// <summary>
        /// Converts a string to an integer
        /// </summary>
        /// <param name="str">the sring to be converted to int</param>
        /// <returns>the converted string</returns>
        public static int ToInt(string str)
        {
            return ToInt32(str, 0);
        }


        /// <summary>
        /// Converts a string to a short
        /// </summary>
        /// <param name="str">the sring to be converted to int</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static short ToInt16(string str, short defaultValue)
        {
            if (str == null) return defaultValue;

            try
            {
                return short.Parse(str);
            }
            catch
            {
                return defaultValue;
            }
        }


        /// <summary>
        /// Converts a string to a short
        /// </summary>
        /// <param name="str">the sring to be converted to int</param>
        /// <param name="defaultValue">defalt value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static short ToShort(string str, short defaultValue)
        {
            return ToInt16(str, defaultValue);
        }


        /// <summary>
        /// Converts a string to a bool
        /// </summary>
        /// <param name="str">the string to be converted</param>
        /// <param name="defaultValue">default value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static bool ToBool(string str, bool defaultValue)
        {
            if (str == null) return defaultValue;

            try
            {
                // bool.Parse accepts only "True" or "False", ignoring case and surrounding white
                // space; anything else such as "1" gives the default.
                return bool.Parse(str);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Converts a string to a float
        /// </summary>
        /// <param name="str">the string to be converted</param>
        /// <param name="defaultValue">default value if conversion failes</param>
        /// <returns>the converted string</returns>
        public static float ToFloat(string str, float defaultValue)
        {
            if (str == null) return defaultValue;

            try
            {
                // Parsing follows the current culture, so the decimal separator depends on the
                // machine settings.
                return float.Parse(str);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Returns what character mode a character have
        /// </summary>
        /// <param name="c">the character to be tested</param>
        /// <returns>
        /// <code>CharacterCaseMode.Upper</code> if it's uppercase,
        /// <code>CharacterCaseMode.Lower</code> if it's lowercase,
        /// <code>CharacterCaseMode.None</code> if it's other.
        /// </returns>
        public static CharacterCaseModes GetCharacterMode(char c)
        {
            if (Char.IsUpper(c))
            {
                return CharacterCaseModes.Upper;
            }
            else if (Char.IsLower(c))
            {
                return CharacterCaseModes.Lower;
            }
            // Digits, punctuation and white space have no case and give None.
            return CharacterCaseModes.None;
        }



        /// <summary>
        /// Gets what kind of character mode the string have
        /// </summary>
        /// <param name="s">the string to be tested</param>
        /// <returns>
        /// <code>CharacterCaseMode.Upper</code> if it's all upper case,
        /// <code>CharacterCaseMode.Lower</code> if it's all lower case,
        /// <code>CharacterCaseMode.Mixed</code> if there are both upper/lower case in the string,
        /// <code>CharacterCaseMode.None</code> if the given string is null/empty.
        /// </returns>
        public static CharacterCaseModes GetCharacterMode(string s)
        {
            CharacterCaseModes m = CharacterCaseModes.None;
            if (s == null) return m;

            CharacterCaseModes tmp;
            // Characters with no case are skipped only until the first cased one is found. After
            // that a None character differs from the mode and makes the result Mixed, so "AB1"
            // returns Mixed.
            foreach (char c in s)
            {
                tmp = GetCharacterMode(c);
                if (m == CharacterCaseModes.None)
                    m = tmp;
                else if (m != tmp)
                    return CharacterCaseModes.Mixed;
            }
            return m;
        }




        /// <summary>
        /// Adjusting the character mode of a word to a normal Capitalize
        /// </summary>
        /// <param name="word">the word to be capitalized</param>
        /// <returns>the capitalized word</returns>
        public static string Capitalize(string word)
        {
            if ((word == null) || (word.Length == 0))
            {
                return word;
            }

            CharacterCaseModes mode = GetCharacterMode(word);

            // A word that is all one case is lowercased first, so "HELLO" becomes "Hello";
            // mixed-case words keep their inner capitals, so "iPhone" becomes "IPhone".
            if (mode != CharacterCaseModes.Mixed)
            {
                word = word.ToLower();
            }

            // Only the first character is uppercased; ToUpper is run on the whole word just to
            // read index 0.
            return word.ToUpper()[0] + word.Substring(1);
        }


        /// <summary>
        /// Hyphen_case  -> PascalCase
        /// </summary>
        /// <param name="s">a hypen separated string</param>
        /// <returns>converted string</returns>
        public static string HyphenToPascal(string s)
        {
            if ((s == null) || (s.Length == 0))
            {
                return s;
            }
            if (s.IndexOf("_") > -1)
            {
                // Each part between underscores is capitalized on its own; empty parts from double
                // underscores add nothing.
                string[] arr = s.Split('_');
                StringBuilder b = new StringBuilder();
                for (int i = 0; i < arr.Length; i++)
                {
                    b.Append(Capitalize(arr[i]));
                }
                s = b.ToString();
            }
            else
            {
                s = Capitalize(s);
            }
            return s;
        }



        /// <summary>
        /// PascalCase  -> camelCase
        /// </summary>
        /// <param name="s">a PascalCased string</param>
        /// <returns>an camelCased string</returns>
        public static string PascalToCamel(string s)
        {
            if ((s == null) || (s.Length == 0))
            {
                return s;
            }
            return s.ToLower()[0] + s.Substring(1);
        }

        /// <summary>
        /// PascalCase  -> hyphen_case
        /// </summary>
        /// <param name="s">a PascalCased string</param>
        /// <returns>a hyphen_cased string</returns>
        public static string PascalToHyphen(string s)
        {
            return PascalToHyphen(s, "_");
        }
        
        /// <summary>
        /// PascalCase  -> hyphen_case
        /// </summary>
        /// <param name="s">a PascalCased string</param>
        /// <param name="hyphen">the separator inserted before each upper case character</param>
        /// <returns>a hyphen_cased string</returns>
        public static string PascalToHyphen(string s, string hyphen)
        {
            if ((s == null) || (s.Length == 0))
            {
                return s;
            }
            // The lookbehind stops a separator from being put before the first character; only
            // ASCII A to Z are matched. For example "FooBar" becomes "foo_bar".
            s = Regex.Replace(s, "(?<=.)([A-Z])", hyphen + "$1");
            return s.ToLower();
        }

        /// <summary>
        /// Repeats a string one or more times
        /// </summary>
        /// <param name="str">the string to be repeated</param>
        /// <param name="times">the number of times the string should be repeated</param>
        /// <returns>the repeated string</returns>
        public static string Repeat(string str, int times)
        {
            if (str == null)
            {
                throw new ArgumentNullException("str");
            }

            // Zero is allowed and gives an empty string, even though the message says less than 1.
            if (times < 0)
            {
                throw new ArgumentException("Cant enter a value for times that is less than 1", "times");
            }

            StringBuilder sb = new StringBuilder("");
            for (int i = 0; i < times; i++)
            {
                sb.Append(str);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Percent-encodes the characters that would end or break a single-quoted JavaScript string
        /// inside an HTML attribute (quotes, backslash, angle brackets, white space and control
        /// characters); the rest of the URL is left as it is. Null gives an empty string.
        /// </summary>
        public static string UrlEncodeLinkForJavaScript(string url)
        {
            if (url == null)
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(url.Length);
            foreach (char c in url)
            {
                if (c == '\'' || c == '"' || c == '\\' || c == '<' || c == '>' || c <= ' ' || c == '\x7f')
                {
                    sb.Append('%').Append(((int)c).ToString("X2"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
    #endregion
}
