using System;
using System.IO;
using System.Reflection;

namespace Se.Beldavia.EPiServer.Data
{
	/// <summary>
	/// Facts about the EPiServer installation of a web site folder.
	/// </summary>
	public class EPiUtil
	{
		private string _physicalPath;

		public EPiUtil(string physicalPath)
		{
			_physicalPath = physicalPath;
		}

		/// <summary>
		/// The assembly version of the site's bin/EPiServer.dll, such as "4.61.0.0". Throws when
		/// the file is missing or is no assembly.
		/// </summary>
		public string EPiVersion
		{
			get { return AssemblyName.GetAssemblyName(Path.Combine(Path.Combine(_physicalPath, "bin"), "EPiServer.dll")).Version.ToString(); }
		}
	}
}
