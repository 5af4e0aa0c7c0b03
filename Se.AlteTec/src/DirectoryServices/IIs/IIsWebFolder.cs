// Stand-in for an IIS virtual directory (IIS can't be had here): a folder on disk, named in the web servers file.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Se.AlteTec.DirectoryServices.IIs
{
	/// <summary>
	/// A virtual directory of a web site: its virtual path, the folder on disk it maps to and the
	/// virtual directories beneath it.
	/// </summary>
	public class IIsWebFolder
	{
		private string _virtualPath;
		private string _physicalPath;
		private IIsWebFolder[] _webFolders;

		public IIsWebFolder(string virtualPath, string physicalPath, IIsWebFolder[] webFolders)
		{
			_virtualPath = virtualPath;
			_physicalPath = physicalPath;
			_webFolders = webFolders;
		}

		/// <summary>
		/// Reads an element with the attributes path (and virtualPath, "/" if absent) and
		/// child webFolder elements.
		/// </summary>
		internal IIsWebFolder(XmlElement element)
		{
			_virtualPath = element.HasAttribute("virtualPath") ? element.GetAttribute("virtualPath") : "/";
			_physicalPath = element.GetAttribute("path");
			List<IIsWebFolder> folders = new List<IIsWebFolder>();
			foreach (XmlElement child in element.SelectNodes("webFolder"))
				folders.Add(new IIsWebFolder(child));
			_webFolders = folders.ToArray();
		}

		public string VirtualPath
		{
			get { return _virtualPath; }
		}
		public string PhysicalPath
		{
			get { return _physicalPath; }
		}
		public IIsWebFolder[] WebFolders
		{
			get { return _webFolders; }
		}

		public override string ToString()
		{
			return _virtualPath;
		}
	}
}
