using System;
using System.Collections;
using System.Text.RegularExpressions;

namespace Se.AlteTec.Text
{
    /// <summary>
    /// Implements a list of GroupToken with helper functions.
    /// </summary>
    public class GroupTokenList : CollectionBase
    {
        /// <summary>
        /// Shared by every caller, so changes to DefaultGroupTokens are seen everywhere; the lazy
        /// creation is not synchronized.
        /// </summary>
        private static GroupTokenList _defaultGroupTokens;

        /// <summary>
        /// Accessor by index for the list.
        /// </summary>
        public GroupToken this[int i]
        {
            get { return (GroupToken)List[i]; }
            set { List[i] = value; }
        }

        /// <summary>
        /// Gets a shared list containing the standard tokens (), {}, []
        /// </summary>
        public static GroupTokenList DefaultGroupTokens
        {
            get
            {
                if (_defaultGroupTokens == null)
                {
                    // Round, curly and square brackets, in that order.
                    _defaultGroupTokens = new GroupTokenList();
                    _defaultGroupTokens.Add(new GroupToken("(", ")"));
                    _defaultGroupTokens.Add(new GroupToken("{", "}"));
                    _defaultGroupTokens.Add(new GroupToken("[", "]"));
                }
                return _defaultGroupTokens;
            }
        }

        /// <summary>
        /// Constructs itself
        /// </summary>
        public GroupTokenList()
            : base()
        {
        }

        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="groupToken">to be added</param>
        /// <returns>the index of the added element</returns>
        public int Add(GroupToken groupToken)
        {
            return List.Add(groupToken);
        }

        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="groupingExpression">matching expression for start and end token</param>
        /// <param name="canContainOtherGroups">true to allow other nested groups inside this one</param>
        /// <returns>the index of the added element</returns>
        public int Add(string groupingExpression, bool canContainOtherGroups)
        {
            return Add(groupingExpression, canContainOtherGroups, RegexOptions.None);
        }
        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="groupingExpression">matching expression for start and end token</param>
        /// <param name="canContainOtherGroups">true to allow other nested groups inside this one</param>
        /// <param name="regexOptions">options affecting the regular expression</param>
        /// <returns>the index of the added element</returns>
        public int Add(string groupingExpression, bool canContainOtherGroups, RegexOptions regexOptions)
        {
            return Add(groupingExpression, canContainOtherGroups, regexOptions, null);
        }
        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="groupingExpression">matching expression for start and end token</param>
        /// <param name="canContainOtherGroups">true to allow other nested groups inside this one</param>
        /// <param name="regexOptions">options affecting the regular expression</param>
        /// <param name="startTokenName">To name the start token, so that you can find the nameingroup inside the regexp</param>
        /// <returns>the index of the added element</returns>
        public int Add(string groupingExpression, bool canContainOtherGroups, RegexOptions regexOptions, string startTokenName)
        {
            GroupToken groupToken = new GroupToken(groupingExpression, canContainOtherGroups, regexOptions, startTokenName);
            return Add(groupToken);
        }
        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="startToken">beginning token</param>
        /// <param name="endToken">ending token</param>
        /// <returns>the index of the added element</returns>
        public int Add(string startToken, string endToken)
        {
            GroupToken groupToken = new GroupToken(startToken, endToken);
            return Add(groupToken);
        }
        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="startToken">beginning token</param>
        /// <param name="endToken">ending token</param>
        /// <param name="canContainOtherGroups">true to allow other nested groups inside this one</param>
        /// <returns>the index of the added element</returns>
        public int Add(string startToken, string endToken, bool canContainOtherGroups)
        {
            GroupToken groupToken = new GroupToken(startToken, endToken, canContainOtherGroups);
            return Add(groupToken);
        }
        /// <summary>
        /// Adds an element to the list
        /// </summary>
        /// <param name="startToken">beginning token</param>
        /// <param name="endToken">ending token</param>
        /// <param name="canContainOtherGroups">true to allow other nested groups inside this one</param>
        /// <param name="startTokenExpression">matching expression for start token</param>
        /// <param name="endTokenExpression">matching expression for end token</param>
        /// <returns>the index of the added element</returns>
        public int Add(string startToken, string endToken, bool canContainOtherGroups, string startTokenExpression, string endTokenExpression)
        {
            GroupToken groupToken = new GroupToken(startToken, endToken, canContainOtherGroups, startTokenExpression, endTokenExpression);
            return Add(groupToken);
        }
        /// <summary>
        /// Removes an element from the list
        /// </summary>
        /// <param name="groupToken">the element to be removed</param>
        public void Remove(GroupToken groupToken)
        {
            List.Remove(groupToken);
        }

        /// <summary>
        /// Searches for an object in the list and returns the index of the first found element
        /// </summary>
        /// <param name="groupToken">the object to be search for</param>
        /// <returns>the index of the element or -1 if not found</returns>
        public int GetIndex(GroupToken groupToken)
        {
            for (int i = 0; i < this.Count; i++)
            {
                // Comparison uses GroupToken.Equals, so an equal but separate token can match.
                if (this[i].Equals(groupToken))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Inserts an element at a position
        /// </summary>
        /// <param name="index">the index to insert the element at</param>
        /// <param name="groupToken">the object to insert</param>
        public void Insert(int index, GroupToken groupToken)
        {
            List.Insert(index, groupToken);
        }

        /// <summary>
        /// Searches the list with the help of Equal search from an existing object
        /// </summary>
        /// <param name="groupToken">the object compare with other objects in the list</param>
        /// <returns>the equal object if found, else null</returns>
        public GroupToken GetEqualGroupToken(GroupToken groupToken)
        {
            foreach (GroupToken n in this)
            {
                // Only the first equal token is returned.
                if (groupToken.Equals(n)) return n;
            }
            return null;
        }

        /// <summary>
        /// Searches the list by the string found in the element's beginning token 
        /// </summary>
        /// <param name="startToken">the string to search for</param>
        /// <returns>the element or null if no match in the list was found</returns>
        public GroupToken GetTokenByStartToken(string startToken)
        {
            foreach (GroupToken n in this)
            {
                // Only the first token with this StartToken is returned; string == compares by
                // content, ignoring case differences never.
                if (startToken == n.StartToken) return n;
            }
            return null;
        }

        /// <summary>
        /// Searches the list by the string found in the element's ending token 
        /// </summary>
        /// <param name="endToken">the string to search for</param>
        /// <returns>the element or null if no match in the list was found</returns>
        public GroupToken GetTokenByEndToken(string endToken)
        {
            foreach (GroupToken n in this)
            {
                if (endToken == n.EndToken) return n;
            }
            return null;
        }

        /// <summary>
        /// Clones a list of GroupTokens, but keeps references to elements inside the GroupToken on refrenced
        /// GroupTokens objects
        /// </summary>
        /// <param name="groupTokens">a list of GroupTokens which elements are allowed to be refenced</param>
        /// <returns>the cloned list of GroupTokens which are nested by references </returns>
        /// <example>
        /// <code>       
        /// // Expicit set setup
        /// gtStr = new AlteTec.Text.GroupToken("\"", "\"",false);
        /// gtArr = new AlteTec.Text.GroupToken("{", "}",false);
        /// gtBoth = new AlteTec.Text.GroupToken("[", "]",false);		
        /// 
        /// gLevelOne = new AlteTec.Text.GroupTokenList();
        /// gLevelOne.Add(gtStr);gLevelOne.Add(gtArr);
        /// 
        /// gtStr.GroupTokens = (AlteTec.Text.GroupTokenList)gLevelOne.Clone();
        /// gtArr.GroupTokens = (AlteTec.Text.GroupTokenList)gLevelOne.Clone();
        /// 
        /// gLevelOne.Add(gtBoth);
        /// 
        /// // This sets the last token both to start inside a string and an array...But it can't end inside
        /// // another string or array.
        /// gtBoth.GroupTokens = (AlteTec.Text.GroupTokenList)gLevelOne.Clone();
        /// 
        /// // The top list... must be regenerated...Because it would loop one time.. And when looping... new groups is tested within...
        /// // So this cloning must be done after ... and the new containing grouplist must be set ( the second argument can be set to null to clone the correct containing groupcollection)
        /// gLevelOne = new AlteTec.Text.GroupTokenList();
        /// 
        /// gLevelOne.Add(new AlteTec.Text.GroupToken("START", "END"));
        /// gLevelOne.Add(new AlteTec.Text.GroupToken("NOT", "CALLED"));
        /// gLevelOne.Add(new AlteTec.Text.GroupToken("IT", "NEVER"));
        /// gLevelOne.Add(gtBoth);
        /// 
        /// AlteTec.Text.GroupTokens taggedGroups = gLevelOne.Clone(null) as AlteTec.Text.GroupTokens;
        /// </code>
        /// </example>
        public GroupTokenList Clone(GroupTokenList groupTokens)
        {
            // Tokens found in groupTokens are reused by reference; all other tokens are cloned
            // against that list.
            if (groupTokens == null) groupTokens = new GroupTokenList();
            GroupTokenList newTokens = new GroupTokenList();
            GroupToken newtkn;
            foreach (GroupToken token in this)
            {
                newtkn = groupTokens.GetEqualGroupToken(token);
                // Passing groupTokens on lets nested lists point at shared instances instead of
                // making copies.
                if (newtkn == null) newtkn = token.Clone(groupTokens) as GroupToken;
                newTokens.Add(newtkn);
            }
            return newTokens;
        }

        #region CollectionBase implementations
        /// <summary>
        /// Ensures that the input is only allowed when it is a type of GroupToken
        /// </summary>
        /// <param name="index">the index to insert the element at</param>
        /// <param name="value">the object to insert</param>
        protected override void OnInsert(int index, Object value)
        {
            // CollectionBase calls these hooks before it changes the list, so a throw here leaves
            // the list as it was.
            if (!(value is GroupToken))
            {
                throw new ArgumentException("value must be of type GroupToken.", "value");
            }
        }

        /// <summary>
        /// Ensures that the input is only allowed when it is a type of GroupToken
        /// </summary>
        /// <param name="index">the index to remove the element at</param>
        /// <param name="value">the object to remove</param>
        protected override void OnRemove(int index, Object value)
        {
            // A remove is checked the same way, even though only GroupTokens can already be in the
            // list.
            if (!(value is GroupToken))
            {
                throw new ArgumentException("value must be of type GroupToken.", "value");
            }
        }

        /// <summary>
        /// Ensures that the input is only allowed when it is a type of GroupToken
        /// </summary>
        /// <param name="index">the index set the element at</param>
        /// <param name="oldValue">the object to that was at the index</param>
        /// <param name="newValue">the object that is becomming a part of the index</param>
        protected override void OnSet(int index, Object oldValue, Object newValue)
        {
            if (!(newValue is GroupToken))
            {
                throw new ArgumentException("newValue must be of type GroupToken.", "newValue");
            }
        }

        /// <summary>
        /// Ensures that the input is only allowed when it is a type of GroupToken
        /// </summary>
        /// <param name="value">the object to validate</param>
        protected override void OnValidate(Object value)
        {
            if (!(value is GroupToken))
            {
                throw new ArgumentException("value must be of type GroupToken.");
            }
        }

        /// <summary>
        /// Fires a collectionChanged event when finished clearing the list
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // Clearing fires one CollectionChanged event, not one per item.
            OnCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires a collectionChanged event when finished inserting an element into the list
        /// </summary>
        /// <param name="index">the index to insert the element at</param>
        /// <param name="value">the object to insert</param>
        protected override void OnInsertComplete(int index, Object value)
        {
            base.OnInsertComplete(index, value);
            // Each insert, remove or set fires CollectionChanged after the inner list has changed,
            // so handlers see the new state.
            OnCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires a collectionChanged event when finished removing an element from the list
        /// </summary>
        /// <param name="index">the index to remove the element at</param>
        /// <param name="value">the object to remove</param>
        protected override void OnRemoveComplete(int index, Object value)
        {
            base.OnRemoveComplete(index, value);
            OnCollectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Fires a collectionChanged event when finished setting a new element at the index
        /// </summary>
        /// <param name="index">the index set the element at</param>
        /// <param name="oldValue">the object to that was at the index</param>
        /// <param name="newValue">the object that is becomming a part of the index</param>
        protected override void OnSetComplete(int index, Object oldValue, Object newValue)
        {
            base.OnSetComplete(index, oldValue, newValue);
            OnCollectionChanged(EventArgs.Empty);
        }
        #endregion

        #region Event collectionchanged
        /// <summary>
        /// Eventhandler for when changing the list
        /// </summary>
        public event EventHandler CollectionChanged;

        /// <summary>
        /// Fires the collectionChanged event
        /// </summary>
        /// <param name="e">the eventsargs that will be sendt with the event</param>
        protected virtual void OnCollectionChanged(EventArgs e)
        {
            // Handlers run on the calling thread; the event is read here and no copy is taken
            // first.
            if (CollectionChanged != null) CollectionChanged(this, e);
        }
        #endregion

    }
}
