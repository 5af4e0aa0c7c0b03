using Se.AlteTec.Web.UI;

namespace Se.AlteTec.Web.JScript
{
	/// <summary>
	/// Class representing a client side include file.
	/// </summary>
	public interface IScriptReference
	{
		/// <summary>
		/// Registers client script block and client script include block on the page.
		/// </summary>
		/// <param name="page">The page to register the client scripts on.</param>
		void RegisterReferences(IRegisterClientScriptIncludePage page);
	}
}
