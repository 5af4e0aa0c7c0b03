namespace ProcessMapCMS.EPiServer5.Data {
    using System;
    using System.Web.Security;

    using EPiServer;
    using EPiServer.Core;
    using EPiServer.DataAbstraction;
    using EPiServer.Filters;
    using EPiServer.Security;

    using ProcessMapCMS.CMS.Data;

    [Serializable]
    public class UserImpl : ProcessMapCMS.CMS.Data.User {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserImpl"/> class.
        /// </summary>
        /// <param name="user">
        /// Anv√§ndare.
        /// </param>
        internal UserImpl(MembershipUser user) : this(user.UserName, true) {
            // Only this constructor sets the e-mail; the name-only constructors leave it unset. A
            // null account throws NullReferenceException while evaluating user.UserName.
            this._email = user.Email;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserImpl"/> class.
        /// </summary>
        /// <param name="username">
        /// Namn p√• anv√§ndare eller grupp.
        /// </param>
        /// <param name="isUser">
        /// True om <paramref name="username"/> √§r anv√§ndare, false om detta √§r en grupp.
        /// </param>
        internal UserImpl(string username, bool isUser) {
            this._name = username;
            this._isUser = isUser;
        }

        /// <summary>
        /// Always treats the name as a user, never a group.
        /// </summary>
        internal UserImpl(string username) : this(username, true) {
        }
        #endregion Constructors
    }
}
