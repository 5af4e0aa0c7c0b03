/*
 * Keeps an ordered, serializable list of User objects that can be looked up and pruned by user
 * name. Add, Insert, RemoveAt and the indexer go through CollectionBase's hooks, which reject
 * anything that is not a User, including null. AddRange writes straight to InnerList and skips
 * those checks. Name matching is an exact, case-sensitive string comparison.
 */
namespace ProcessMapCMS.CMS.Data {
    using System;
    using System.Collections;
    using ProcessMapCMS.CMS.Data;

    [Serializable]
    public class UserList : CollectionBase {
        #region Properties

        public User this[int i] {
            get {
                return (User) base.List[i];
            }

            set {
                base.List[i] = value;
            }
        }

        #endregion Properties

        #region Constructors

        public UserList() : base() {
        }

        #endregion Constructors

        #region Methods

        public int Add(User user) {
            return List.Add(user);
        }

        public void Insert(int index, User user) {
            List.Insert(index, user);
        }

        public void AddRange(UserList list) {
            this.InnerList.AddRange(list);
        }

        /// <summary>
        /// Returns the first User in list order whose Name equals username, or null when none
        /// matches or the list is empty.
        /// </summary>
        public User GetUser(string username) {
            foreach (User user in this) {
                if (user.Name == username) {
                    return user;
                }
            }
            return null;
        }

        public bool Contains(string username) {
            return (this.GetUser(username) != null);
        }

        /// <summary>
        /// Matches on Name rather than on the instance, so a different User object with the same
        /// name counts as contained; a null user gives false.
        /// </summary>
        public bool Contains(User user) {
            if (user != null) {
                foreach (User userInList in this) {
                    if (userInList.Name == user.Name) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Scans from the end and removes only one entry, the last match: with names [a, b, a],
        /// Remove("a") leaves [a, b]. Returns false when nothing matches.
        /// </summary>
        public bool Remove(string username) {
            for (int i = this.Count - 1; i >= 0; --i) {
                if (this[i].Name == username) {
                    this.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        protected override void OnInsert(int index, object value) {
            if (!(value is User)) {
                throw new ArgumentException(
                    "value must be of type User.", "value");
            }
        }

        protected override void OnRemove(int index, object value) {
            if (!(value is User)) {
                throw new ArgumentException(
                    "value must be of type User.", "value");
            }
        }

        protected override void OnSet(int index, object oldValue, object newValue) {
            if (!(newValue is User)) {
                throw new ArgumentException(
                    "newValue must be of type User.", "newValue");
            }
        }

        /// <summary>
        /// CollectionBase calls this before each add, insert, remove and set, so a null or foreign
        /// object throws before the list changes.
        /// </summary>
        protected override void OnValidate(object value) {
            if (!(value is User)) {
                throw new ArgumentException(
                    "value must be of type User.");
            }
        }

        #endregion Methods
    }
}
