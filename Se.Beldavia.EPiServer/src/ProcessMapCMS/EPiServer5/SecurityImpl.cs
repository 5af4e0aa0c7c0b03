/*
 * Implements ISecurity on top of EPiServer's PrincipalInfo and the ASP.NET Membership and Roles
 * providers. Every result is wrapped in UserImpl, whether it comes from a membership record, a
 * role name or a fixed literal name. Lists are built fresh on each call, so the class holds no
 * state between calls. Methods answering for "all" or "any" principals read the providers
 * directly. The current-user methods go through PrincipalInfo.
 */
using System.Security.Cryptography;
using System.Security.Principal;
using System.Web.Security;
using ProcessMapCMS.CMS;
using ProcessMapCMS.CMS.Data;
using ProcessMapCMS.EPiServer5.Data;

namespace ProcessMapCMS.EPiServer5
{
	public class SecurityImpl : ISecurity
	{
		/// <summary>
		/// Returns true at the first entry whose Name is a role of the current principal. An empty
		/// list gives false.
		/// </summary>
		public bool IsCurrentUserAdmin(UserList adminGroupList)
		{
			IPrincipal principal = EPiServer.Security.PrincipalInfo.CurrentPrincipal;
			foreach(User user in adminGroupList)
			{
				if(principal.IsInRole(user.Name)) 
					return true;
			}
			return false;
		}

		public User CurrentUser()
		{
			// Wraps only the current principal's name. No membership record is looked up.
			return new UserImpl(EPiServer.Security.PrincipalInfo.Current.Name);
		}
		
		public User Anonymous() 
		{
			// Note: No userimpls for roles, hum..
			return new UserImpl(EPiServer.Security.AnonymousRole.RoleName);
		}

		public User SystemUser() 
		{
			// Fixed pseudo-users built from a literal name. They are not looked up in membership.
			return new UserImpl("SYSTEM");
		}

		public User ImportUser() 
		{
			return new UserImpl("IMPORT");
		}

		public User Everyone() 
		{
			// Note: No userimpls for roles, hum..
			return new UserImpl(EPiServer.Security.EveryoneRole.RoleName, false);
		}

		public User GetUnknownUser(string username)
		{
			// For example, "bob" gives a principal named "Unknown user [bob]".
			return new UserImpl("Unknown user [" + username + "]");
		}

		/// <summary>
		/// Looks for a membership user first. If there is none, it falls back to a role of the same
		/// name. It returns null when neither exists.
		/// </summary>
		public User GetUser(string name)
		{
			User user = null;
			IPrincipal principal = EPiServer.Security.PrincipalInfo.CreatePrincipal(name);
			user = GetUser(principal);

			if(user == null) 
			{
				if(Roles.RoleExists(name)) 
				{
					user = new UserImpl(name, false);
				}
			}

			return user;
		}
		
		public User GetUser(IPrincipal principal)
		{
			// The membership provider returns null for an unknown name, and that null is passed on
			// to the caller.
			MembershipUser mUser = Membership.GetUser(principal.Identity.Name);
			if(mUser == null)
				return null;
			return new UserImpl(mUser);
		}

		public UserList GetUserRoles(string username)
		{
			UserList userlist = new UserList();

			// Role names come from EPiServer's view of the principal, so they can include roles
			// that the Roles provider does not list.
			IPrincipal principal = EPiServer.Security.PrincipalInfo.CreatePrincipal(username);
			EPiServer.Security.PrincipalInfo principalInf = new EPiServer.Security.PrincipalInfo(principal);

			foreach(string role in principalInf.RoleList) 
			{
				userlist.Add(new UserImpl(role));
			}

			return userlist;
		}

		public UserList GetUsersForGroup(string ivGroup)
		{
			UserList userlist = new UserList();
			string[] users = Roles.GetUsersInRole(ivGroup);
			foreach(string user in users) 
			{
				userlist.Add(new UserImpl(user));
			}
			return userlist;
		}

		/// <summary>
		/// Users come first and roles after, because the two GetAll calls run in that order.
		/// </summary>
		public UserList GetAll()
		{
			UserList userlist = new UserList();
			userlist.AddRange(GetAll(UserType.AnyUserSid));
			userlist.AddRange(GetAll(UserType.AnyGroupSid));
			return userlist;
		}

		public UserList GetAll(UserType userType)
		{
			UserList userlist = new UserList();

			// Only the user and group kinds are supported. Any other UserType throws.
			switch(userType) 
			{
				case UserType.AnyUserSid:
					MembershipUserCollection mUsers = Membership.GetAllUsers();
					foreach (MembershipUser user in mUsers) 
					{
						userlist.Add(new UserImpl(user));
					}
					break;
				case UserType.AnyGroupSid:
					string[] roles = Roles.GetAllRoles();
					foreach (string role in roles) 
					{
						userlist.Add(new UserImpl(role, false));
					}
					break;

				default:
					throw new System.NotImplementedException("GetAll is not implemented for UserType =" + userType);
			}

			return userlist;
		}

		public UserList Search(UserType type, bool builtin, 
			string userName, string firstName, string lastName, string email, string company)
		{
			throw new System.NotImplementedException("X");
		}

		public UserList GetAnonymousList() 
		{
			UserList userlist = new UserList();
			// Everyone is added before Anonymous.
			userlist.Add(Everyone());
			userlist.Add(Anonymous());
			return userlist;
		}
		
		public bool IsCurrentUserAuthenticated() 
		{
			return EPiServer.Security.PrincipalInfo.Current.Principal.Identity.IsAuthenticated;
		}

		public string GetUserIcon(UserType userType)
		{
			ConfigImpl config = new ConfigImpl();
			// The path is built from the site root directory. For example, AnyGroupSid gives root
			// + "App_Themes/Default/Images/SecurityTypes/Role.gif". Any other UserType throws.
			string path = config.RootDir() + "App_Themes/Default/Images/SecurityTypes/";

			switch(userType)
			{
				case UserType.AnyGroupSid:

					return path + "Role.gif";

				case UserType.AnyUserSid:

					return path + "User.gif";

				default:

					throw new System.NotImplementedException("GetUserIcon(UserType) is not implemented for UserType " + userType);
			}
		}
		
		public string GetImageFolderPath()
		{
			// Relative path, unlike GetUserIcon, which prefixes the root directory.
			return "App_Themes/Default/Images/";
		}
	}
}
