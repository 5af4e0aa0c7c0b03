// Stand-in for the user store of an EPiServer CMS 5 site: ASP.NET membership and role providers over App_Data/Users.xml.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Hosting;
using System.Web.Security;
using System.Xml;

namespace EPiServer.Security
{
    /// <summary>
    /// Users.xml: &lt;users&gt; with &lt;user name="" email=""&gt; elements holding
    /// &lt;role&gt;name&lt;/role&gt; children, and &lt;role name=""/&gt; elements for roles
    /// without users. The file (attribute "file", ~/App_Data/Users.xml by default) is read once.
    /// </summary>
    internal static class XmlUserStore
    {
        private static readonly object _lock = new object();
        private static Dictionary<string, XmlDocument> _files = new Dictionary<string, XmlDocument>();

        public static XmlDocument Load(NameValueCollection config)
        {
            string file = HostingEnvironment.MapPath(config["file"] ?? "~/App_Data/Users.xml");
            lock (_lock)
            {
                XmlDocument doc;
                if (!_files.TryGetValue(file, out doc))
                {
                    doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(file);
                    _files[file] = doc;
                }
                return doc;
            }
        }
    }

    public class XmlMembershipProvider : MembershipProvider
    {
        private XmlDocument _users;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            _users = XmlUserStore.Load(config);
        }

        public override string ApplicationName { get; set; }

        public override MembershipUser GetUser(string username, bool userIsOnline)
        {
            foreach (XmlElement user in _users.SelectNodes("/users/user"))
            {
                if (string.Equals(user.GetAttribute("name"), username, StringComparison.OrdinalIgnoreCase))
                {
                    return CreateUser(user);
                }
            }
            return null;
        }

        public override MembershipUser GetUser(object providerUserKey, bool userIsOnline)
        {
            return GetUser(providerUserKey as string, userIsOnline);
        }

        public override MembershipUserCollection GetAllUsers(int pageIndex, int pageSize, out int totalRecords)
        {
            MembershipUserCollection users = new MembershipUserCollection();
            foreach (XmlElement user in _users.SelectNodes("/users/user"))
            {
                users.Add(CreateUser(user));
            }
            totalRecords = users.Count;
            return users;
        }

        private MembershipUser CreateUser(XmlElement user)
        {
            string name = user.GetAttribute("name");
            return new MembershipUser(Name, name, name, user.GetAttribute("email"), null, null, true, false,
                DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue);
        }

        #region Not kept by the user file

        public override bool ValidateUser(string username, string password) { return false; }
        public override bool EnablePasswordRetrieval { get { return false; } }
        public override bool EnablePasswordReset { get { return false; } }
        public override bool RequiresQuestionAndAnswer { get { return false; } }
        public override int MaxInvalidPasswordAttempts { get { return 0; } }
        public override int PasswordAttemptWindow { get { return 0; } }
        public override bool RequiresUniqueEmail { get { return false; } }
        public override MembershipPasswordFormat PasswordFormat { get { return MembershipPasswordFormat.Hashed; } }
        public override int MinRequiredPasswordLength { get { return 0; } }
        public override int MinRequiredNonAlphanumericCharacters { get { return 0; } }
        public override string PasswordStrengthRegularExpression { get { return null; } }
        public override MembershipUser CreateUser(string username, string password, string email, string passwordQuestion, string passwordAnswer, bool isApproved, object providerUserKey, out MembershipCreateStatus status) { throw new NotSupportedException(); }
        public override bool ChangePasswordQuestionAndAnswer(string username, string password, string newPasswordQuestion, string newPasswordAnswer) { throw new NotSupportedException(); }
        public override string GetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override bool ChangePassword(string username, string oldPassword, string newPassword) { throw new NotSupportedException(); }
        public override string ResetPassword(string username, string answer) { throw new NotSupportedException(); }
        public override void UpdateUser(MembershipUser user) { throw new NotSupportedException(); }
        public override bool UnlockUser(string userName) { throw new NotSupportedException(); }
        public override string GetUserNameByEmail(string email) { throw new NotSupportedException(); }
        public override bool DeleteUser(string username, bool deleteAllRelatedData) { throw new NotSupportedException(); }
        public override int GetNumberOfUsersOnline() { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByName(string usernameToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }
        public override MembershipUserCollection FindUsersByEmail(string emailToMatch, int pageIndex, int pageSize, out int totalRecords) { throw new NotSupportedException(); }

        #endregion
    }

    public class XmlRoleProvider : RoleProvider
    {
        private XmlDocument _users;

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(name, config);
            _users = XmlUserStore.Load(config);
        }

        public override string ApplicationName { get; set; }

        public override string[] GetRolesForUser(string username)
        {
            return _users.SelectNodes("/users/user").Cast<XmlElement>()
                .Where(u => string.Equals(u.GetAttribute("name"), username, StringComparison.OrdinalIgnoreCase))
                .SelectMany(u => u.SelectNodes("role").Cast<XmlElement>().Select(r => r.InnerText)).ToArray();
        }

        public override string[] GetUsersInRole(string roleName)
        {
            return _users.SelectNodes("/users/user").Cast<XmlElement>()
                .Where(u => u.SelectNodes("role").Cast<XmlElement>().Any(r => r.InnerText == roleName))
                .Select(u => u.GetAttribute("name")).ToArray();
        }

        public override bool IsUserInRole(string username, string roleName)
        {
            return GetRolesForUser(username).Contains(roleName);
        }

        public override string[] GetAllRoles()
        {
            return _users.SelectNodes("/users/user/role").Cast<XmlElement>().Select(r => r.InnerText)
                .Concat(_users.SelectNodes("/users/role").Cast<XmlElement>().Select(r => r.GetAttribute("name")))
                .Distinct().ToArray();
        }

        public override bool RoleExists(string roleName)
        {
            return GetAllRoles().Contains(roleName);
        }

        #region Not kept by the user file

        public override void CreateRole(string roleName) { throw new NotSupportedException(); }
        public override bool DeleteRole(string roleName, bool throwOnPopulatedRole) { throw new NotSupportedException(); }
        public override string[] FindUsersInRole(string roleName, string usernameToMatch) { throw new NotSupportedException(); }
        public override void AddUsersToRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }
        public override void RemoveUsersFromRoles(string[] usernames, string[] roleNames) { throw new NotSupportedException(); }

        #endregion
    }
}
