using System;
using Se.AlteTec.Web.JScript;

namespace Se.AlteTec.Web.UI
{
	/// <summary>
	/// Interface for adding and checking registered client script includes.
	/// </summary>
	public interface IRegisterClientScriptIncludePage
	{
		/// <summary>
		///  Determines whether the specified client script include block is registered with the page.
		/// </summary>
		/// <param name="key">The key identifying the client script include block.</param>
		/// <returns>True if the block has been registered with the page, false otherwise.</returns>
		bool IsClientScriptIncludeBlockRegisterred(string key);

		/// <summary>
		/// Emits the client script include block to the browser at the top of the page.
		/// </summary>
		/// <param name="key">The key name of the client script include block.</param>
		/// <param name="script">The string containing the client script block.</param>
		void RegisterClientScriptIncludeBlock(string key, string script);

		/// <summary>
		/// Registers a client script block with the page based on resource name.
		/// </summary>
		/// <param name="type">The type object to use in the resource resolving.</param>
		/// <remarks>WebeFormEx supports Embedded resources where the resource is specified in
		/// the attribute EmbeddedResource. InternalEmbeddedResource allows for embedded resources 
		/// in the WebeFormEx namespace.</remarks>
		void RegisterClientScriptIncludeBlock(Type type);

		/// <summary>
		///  Determines whether the specified client script block that appears at the bottom of the page is registered with the page.
		/// </summary>
		/// <param name="key">The key identifying the client script block.</param>
		/// <returns>True if the block has been registered with the page, false otherwise.</returns>
		bool IsClientScriptEndBlockRegisterred(string key);

		/// <summary>
		/// Emits the client script block to the browser at the very bottom of the page.
		/// </summary>
		/// <param name="key">The key name of the client script block.</param>
		/// <param name="script">The string containing the client script block.</param>
		void RegisterClientScriptEndBlock(string key, string script);

		/// <summary>
		/// Registers a client script block with the page.
		/// </summary>
		/// <param name="reference">The client script include to be registered with the page.</param>
		void RegisterClientScript(IScriptReference reference);
	}
}
