/*
 * Emits script blocks in two ways. Include blocks go straight to ClientScript under the page's
 * runtime type. End blocks are held in a key-to-script table with two ordered key lists and handed
 * to ClientScript as startup scripts in PreRender. The Type overloads use the type's
 * assembly-qualified name as the key, so checking and registering by type agree.
 */
using System;
using System.Collections;
using Se.AlteTec.Web.JScript;

namespace Se.AlteTec.Web.UI
{
	/// <summary>
	/// A page that writes script includes at the top of the form and end blocks at its bottom,
	/// each key once.
	/// </summary>
	public class JScriptPage : System.Web.UI.Page, IRegisterClientScriptIncludePage
	{
		/// <summary>
		/// Keys of ordinary end blocks, in registration order.
		/// </summary>
		private ArrayList _endKeys = new ArrayList();
		/// <summary>
		/// Keys registered with addAtEnd; each key sits in only one of the two lists.
		/// </summary>
		private ArrayList _lastEndKeys = new ArrayList();
		private Hashtable _endBlocks = new Hashtable();

		public bool IsClientScriptIncludeBlockRegisterred(string key)
		{
			return ClientScript.IsClientScriptBlockRegistered(GetType(), key);
		}

		public bool IsClientScriptIncludeBlockRegisterred(Type type)
		{
			return IsClientScriptIncludeBlockRegisterred(type.AssemblyQualifiedName);
		}

		public void RegisterClientScriptIncludeBlock(string key, string script)
		{
			ClientScript.RegisterClientScriptBlock(GetType(), key, script);
		}

		public void RegisterClientScriptIncludeBlock(Type type)
		{
			RegisterClientScriptIncludeBlock(type.AssemblyQualifiedName, JScriptUtil.GetClientScriptIncludeBlock(type));
		}

		public bool IsClientScriptEndBlockRegisterred(string key)
		{
			// Sees only end blocks registered on this page instance, not scripts registered
			// directly through ClientScript.
			return _endBlocks.ContainsKey(key);
		}

		public void RegisterClientScriptEndBlock(string key, string script)
		{
			RegisterClientScriptEndBlock(key, script, false);
		}

		/// <summary>
		/// Blocks added with addAtEnd come after all the others.
		/// </summary>
		public void RegisterClientScriptEndBlock(string key, string script, bool addAtEnd)
		{
			// The first registration of a key wins; a later call with another script or addAtEnd
			// flag is ignored.
			if (_endBlocks.ContainsKey(key)) return;
			_endBlocks[key] = script;
			(addAtEnd ? _lastEndKeys : _endKeys).Add(key);
		}

		public void RegisterClientScript(IScriptReference reference)
		{
			reference.RegisterReferences(this);
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			// Ordinary keys go first, then the last ones: registering A (addAtEnd), B, C emits B,
			// C, A.
			ArrayList keys = new ArrayList(_endKeys);
			keys.AddRange(_lastEndKeys);
			foreach (string key in keys)
			{
				ClientScript.RegisterStartupScript(GetType(), key, (string)_endBlocks[key]);
			}
		}
	}
}
