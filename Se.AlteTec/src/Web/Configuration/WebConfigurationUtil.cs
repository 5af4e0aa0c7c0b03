using System;
using System.Xml;

namespace Se.AlteTec.Web.Configuration
{
	/// <summary>
	/// Reads and changes a web.config file as XML. Each change is saved at once.
	/// </summary>
	public class WebConfigurationUtil
	{
		/// <summary>
		/// Marks the element that tells its parent apart from siblings of the same name when
		/// merging: a parent matches only where it holds an element with the same name and
		/// attributes. The marker itself is not written.
		/// </summary>
		private const string UniqueElementInParentAttribute = "_uniqueElementInParent";

		private const string XmlnsNamespace = "http://www.w3.org/2000/xmlns/";
		private string _path;

		public WebConfigurationUtil(string path)
		{
			_path = path;
		}

		/// <summary>
		/// Returns the text of the node that the XPath selects, or null. A name without '/' is
		/// the key of an appSettings entry.
		/// </summary>
		public string GetApplicationSetting(string xpath)
		{
			XmlNode node = Load().SelectSingleNode(ToXPath(xpath, "/@value"));
			return node == null ? null : (node is XmlElement ? node.InnerText : node.Value);
		}

		/// <summary>
		/// Removes every node that the XPath (or appSettings key) selects.
		/// </summary>
		public void RemoveApplicationSettings(string xpath)
		{
			XmlDocument doc = Load();
			foreach (XmlNode node in doc.SelectNodes(ToXPath(xpath, "")))
			{
				if (node is XmlAttribute)
					((XmlAttribute)node).OwnerElement.Attributes.Remove((XmlAttribute)node);
				else
					node.ParentNode.RemoveChild(node);
			}
			doc.Save(_path);
		}

		/// <summary>
		/// Merges an XML document with the same root as web.config into it. An element matches
		/// the first of the same name under the matched parent (see UniqueElementInParentAttribute);
		/// a match takes the merged attributes and its children are merged in turn, any other
		/// element is added.
		/// </summary>
		public void MergeXmlData(string xml)
		{
			XmlDocument data = new XmlDocument();
			data.LoadXml(xml);
			XmlDocument doc = Load();
			if (doc.DocumentElement.Name != data.DocumentElement.Name)
				throw new ApplicationException("Cannot merge <" + data.DocumentElement.Name + "> into <" + doc.DocumentElement.Name + ">.");
			Merge(data.DocumentElement, doc.DocumentElement);
			doc.Save(_path);
		}

		private static void Merge(XmlElement source, XmlElement target)
		{
			foreach (XmlAttribute attribute in source.Attributes)
			{
				if (attribute.Name != UniqueElementInParentAttribute && attribute.NamespaceURI != XmlnsNamespace)
					target.SetAttribute(attribute.LocalName, attribute.NamespaceURI, attribute.Value);
			}
			foreach (XmlNode node in source.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null)
					continue;
				XmlElement match = FindMatch(child, target);
				if (match != null)
				{
					Merge(child, match);
				}
				else
				{
					XmlElement copy = (XmlElement)target.OwnerDocument.ImportNode(child, true);
					foreach (XmlNode marked in copy.SelectNodes("descendant-or-self::*[@" + UniqueElementInParentAttribute + "]"))
						((XmlElement)marked).RemoveAttribute(UniqueElementInParentAttribute);
					target.AppendChild(copy);
				}
			}
		}

		private static XmlElement FindMatch(XmlElement source, XmlElement targetParent)
		{
			XmlElement key = null;
			foreach (XmlNode node in source.ChildNodes)
			{
				if (node is XmlElement && ((XmlElement)node).HasAttribute(UniqueElementInParentAttribute))
					key = (XmlElement)node;
			}
			foreach (XmlNode node in targetParent.ChildNodes)
			{
				XmlElement candidate = node as XmlElement;
				if (candidate == null || candidate.LocalName != source.LocalName || candidate.NamespaceURI != source.NamespaceURI)
					continue;
				if (key == null || HasEqualChild(candidate, key))
					return candidate;
			}
			return null;
		}

		private static bool HasEqualChild(XmlElement parent, XmlElement key)
		{
			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement child = node as XmlElement;
				if (child == null || child.LocalName != key.LocalName || child.NamespaceURI != key.NamespaceURI)
					continue;
				bool equal = true;
				foreach (XmlAttribute attribute in key.Attributes)
				{
					if (attribute.Name != UniqueElementInParentAttribute && child.GetAttribute(attribute.LocalName, attribute.NamespaceURI) != attribute.Value)
						equal = false;
				}
				if (equal)
					return true;
			}
			return false;
		}

		private static string ToXPath(string xpath, string valueStep)
		{
			if (xpath.IndexOf('/') < 0)
				return "/configuration/appSettings/add[@key='" + xpath + "']" + valueStep;
			return xpath;
		}

		private XmlDocument Load()
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(_path);
			return doc;
		}
	}
}
