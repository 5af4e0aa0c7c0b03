using System.Security.Principal;
using ProcessMapCMS.CMS.Data;

namespace ProcessMapCMS.CMS
{
	/// <summary>
	/// Kinds of accounts: single users or groups (roles).
	/// </summary>
	public enum UserType
	{
		AnyUserSid,
		AnyGroupSid
	}

	/// <summary>
	/// The users and roles of the content management system.
	/// </summary>
	public interface ISecurity
	{
		bool IsCurrentUserAdmin(UserList adminGroupList);
		User CurrentUser();
		User Anonymous();
		User SystemUser();
		User ImportUser();
		User Everyone();
		User GetUnknownUser(string username);
		User GetUser(string name);
		User GetUser(IPrincipal principal);
		UserList GetUserRoles(string username);
		UserList GetUsersForGroup(string ivGroup);
		UserList GetAll();
		UserList GetAll(UserType userType);
		UserList Search(UserType type, bool builtin, string userName, string firstName, string lastName, string email, string company);
		UserList GetAnonymousList();
		bool IsCurrentUserAuthenticated();
		string GetUserIcon(UserType userType);
		string GetImageFolderPath();
	}
}
