// Stand-in for EPiServer CMS 5: the current user and the roles of a user, over ASP.NET membership and roles.
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.Security;

namespace EPiServer.Security
{
    public class PrincipalInfo
    {
        private readonly IPrincipal _principal;

        public PrincipalInfo(IPrincipal principal)
        {
            _principal = principal;
        }

        /// <summary>
        /// The request's user, else the thread's.
        /// </summary>
        public static IPrincipal CurrentPrincipal
        {
            get
            {
                HttpContext context = HttpContext.Current;
                return context != null && context.User != null ? context.User : Thread.CurrentPrincipal;
            }
        }

        public static PrincipalInfo Current
        {
            get { return new PrincipalInfo(CurrentPrincipal); }
        }

        /// <summary>
        /// A principal for the user name, in the roles the role provider gives that user.
        /// </summary>
        public static IPrincipal CreatePrincipal(string username)
        {
            return new GenericPrincipal(new GenericIdentity(username), GetRoles(username));
        }

        public IPrincipal Principal
        {
            get { return _principal; }
        }

        public string Name
        {
            get { return _principal.Identity.Name; }
        }

        /// <summary>
        /// The names of the user's roles.
        /// </summary>
        public IEnumerable<string> RoleList
        {
            get { return GetRoles(Name); }
        }

        private static string[] GetRoles(string username)
        {
            return Roles.Enabled && !string.IsNullOrEmpty(username) ? Roles.GetRolesForUser(username) : new string[0];
        }
    }

    public static class AnonymousRole
    {
        public const string RoleName = "Anonymous";
    }

    public static class EveryoneRole
    {
        public const string RoleName = "Everyone";
    }

    public enum AccessLevel
    {
        NoAccess
    }
}
