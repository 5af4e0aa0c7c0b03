/*
 * Defines one kind of group for the tokenizer in one of two forms. It is either a literal start
 * and end token pair, whose regular expressions default to the escaped tokens, or a single
 * grouping expression matched with RegexOptions. PossibleParentGroups limits which groups this one
 * may sit inside, Equals compares two definitions by value, and Clone copies a definition into a
 * GroupTokenList, reusing a copy the list already returns for it.
 */
using System;
using System.Text.RegularExpressions;

namespace Se.AlteTec.Text
{
    public class GroupToken
    {
        public string StartToken;
        public string EndToken;
        public bool CanContainOtherGroups;

        private string _startTokenExpression;
        private string _endTokenExpression;
        private string _groupingExpression;
        public RegexOptions RegexOptions;
        /// <summary>
        /// When set, the captures of the grouping expression are not read as start and end
        /// tokens: the whole match is the group, and its captures are kept in MatchGroups.
        /// </summary>
        public bool IgnoreTagMatchesInExpression;

        /// <summary>
        /// This is caller data that Clone copies by reference and Equals ignores.
        /// </summary>
        public Object Tag;
        private GroupTokenList _possibleParentGroups;

        public string StartTokenExpression
        {
            get
            {
                // The token is escaped on first read and cached, so "(" becomes "\(". A later
                // change to StartToken is not picked up until this expression is set to null or to
                // a new value. With no StartToken the result is null.
                if (_startTokenExpression == null && StartToken != null)
                    _startTokenExpression = Regex.Escape(StartToken);
                return _startTokenExpression;
            }
            set
            {
                _startTokenExpression = value;
            }
        }

        public string EndTokenExpression
        {
            get
            {
                if (_endTokenExpression == null && EndToken != null)
                    _endTokenExpression = Regex.Escape(EndToken);
                return _endTokenExpression;
            }
            set
            {
                _endTokenExpression = value;
            }
        }

        public string GroupingExpression
        {
            get
            {
                return _groupingExpression;
            }
        }

        public GroupTokenList PossibleParentGroups
        {
            get
            {
                // The list is created on first read, so asking for it allocates an empty list;
                // Clone tests the field instead.
                if (_possibleParentGroups == null)
                    _possibleParentGroups = new GroupTokenList();
                return _possibleParentGroups;
            }
        }






        private GroupToken()
        {

        }

        public GroupToken(string groupingExpression, bool canContainOtherGroups, RegexOptions regexOptions, string startTokenName) : this(groupingExpression, canContainOtherGroups, regexOptions)
        {
            StartToken = startTokenName;
        }

        public GroupToken(string groupingExpression, bool canContainOtherGroups, RegexOptions regexOptions) : this(groupingExpression, canContainOtherGroups)
        {
            this.RegexOptions = regexOptions;
        }

        /// <summary>
        /// This grouping-expression form leaves StartToken and EndToken null; the overload taking
        /// startTokenName then sets StartToken only.
        /// </summary>
        public GroupToken(string groupingExpression, bool canContainOtherGroups)
        {
            _groupingExpression = groupingExpression;
            CanContainOtherGroups = canContainOtherGroups;
        }

        public GroupToken(string startToken, string endToken) : this(startToken, endToken, true)
        {

        }


        public GroupToken(string startToken, string endToken, bool canContainOtherGroups) : this(startToken, endToken, canContainOtherGroups, null, null)
        {

        }


        public GroupToken(string startToken, string endToken, bool canContainOtherGroups, string startTokenExpression, string endTokenExpression, RegexOptions regexOptions) : this(startToken, endToken, canContainOtherGroups, startTokenExpression, endTokenExpression)
        {
            this.RegexOptions = regexOptions;
        }

        /// <summary>
        /// Both expressions may be null, and the escaped tokens are then used on first read; the
        /// literal tokens themselves are required.
        /// </summary>
        public GroupToken(string startToken, string endToken, bool canContainOtherGroups, string startTokenExpression, string endTokenExpression)
        {
            if (startToken == null)
                throw new ArgumentNullException("startToken");
            if (endToken == null)
                throw new ArgumentNullException("endToken");

            this.StartToken = startToken;
            this.EndToken = endToken;
            CanContainOtherGroups = canContainOtherGroups;
            this._startTokenExpression = startTokenExpression;
            this._endTokenExpression = endTokenExpression;
        }


        /// <summary>
        /// Compares through the expression properties, so a token given "\(" explicitly equals one
        /// built from "(" with no expression, other fields being equal. Tag,
        /// IgnoreTagMatchesInExpression and PossibleParentGroups are left out. This overload does
        /// not replace object.Equals, and == on GroupToken still compares references.
        /// </summary>
        public bool Equals(GroupToken token)
        {
            if (token == null)
                return false;

            if (token.StartToken != this.StartToken)
                return false;
            if (token.EndToken != this.EndToken)
                return false;
            if (token.CanContainOtherGroups != this.CanContainOtherGroups)
                return false;
            if (token.StartTokenExpression != this.StartTokenExpression)
                return false;
            if (token.EndTokenExpression != this.EndTokenExpression)
                return false;
            if (token._groupingExpression != this._groupingExpression)
                return false;
            if (token.RegexOptions != this.RegexOptions)
                return false;

            return true;
        }

        public bool CanExistInGroupingToken(GroupToken parentGroupToken)
        {
            // An empty list means no restriction, so any parent, null included, is accepted.
            // Otherwise the parent must be one of the listed instances, compared by reference.
            if (this.PossibleParentGroups.Count == 0)
                return true;

            foreach (GroupToken token in PossibleParentGroups)
                if (token == parentGroupToken)
                    return true;
            return false;
        }


        public object Clone(GroupTokenList groupTokens)
        {
            // A token the list already returns for this one is reused, so a token shared by
            // several definitions stays shared among the copies.
            GroupToken clone = groupTokens.GetEqualGroupToken(this);
            if (clone == null)
            {
                clone = new GroupToken();
                clone.StartToken = this.StartToken;
                clone.EndToken = this.EndToken;
                clone.CanContainOtherGroups = this.CanContainOtherGroups;
                clone._startTokenExpression = this._startTokenExpression;
                clone._endTokenExpression = this._endTokenExpression;
                clone._groupingExpression = this._groupingExpression;
                clone.RegexOptions = this.RegexOptions;
                clone.IgnoreTagMatchesInExpression = this.IgnoreTagMatchesInExpression;
                clone.Tag = this.Tag;
                // The clone is added before the parent groups are cloned with the same list. A
                // lookup made while cloning a parent list that refers back here can then return
                // this clone and not start another copy.
                groupTokens.Add(clone);
                if (this._possibleParentGroups != null)
                    clone._possibleParentGroups = this._possibleParentGroups.Clone(groupTokens);
            }
            return clone;
        }

    }


}
