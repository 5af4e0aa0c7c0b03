// Stand-in for an IIS web site (IIS can't be had here): the sites are named in an XML file.
using System;
using System.Collections.Generic;
using System.Xml;

namespace Se.AlteTec.DirectoryServices.IIs
{
	/// <summary>
	/// A web site and its root virtual directory.
	/// </summary>
	public class IIsWebServer
	{
		private string _name;
		private IIsWebFolder _rootVirtualDir;

		public IIsWebServer(string name, IIsWebFolder rootVirtualDir)
		{
			_name = name;
			_rootVirtualDir = rootVirtualDir;
		}

		public string Name
		{
			get { return _name; }
		}
		public IIsWebFolder RootVirtualDir
		{
			get { return _rootVirtualDir; }
		}

		/// <summary>
		/// Reads the web sites from a file such as
		/// &lt;webServers&gt;&lt;webServer name="Intranet" path="/srv/intranet"&gt;
		/// &lt;webFolder virtualPath="/edit" path="/srv/epi/edit"/&gt;&lt;/webServer&gt;&lt;/webServers&gt;
		/// </summary>
		public static IIsWebServer[] GetWebServers(string path)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			List<IIsWebServer> servers = new List<IIsWebServer>();
			foreach (XmlElement element in doc.SelectNodes("/webServers/webServer"))
				servers.Add(new IIsWebServer(element.GetAttribute("name"), new IIsWebFolder(element)));
			return servers.ToArray();
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
