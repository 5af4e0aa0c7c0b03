/*
 * Looks up translated text in an XML document by building an XPath from a language id and a key
 * path. If the document fails to load, the error is swallowed and lookups find nothing, so they
 * return the default. An entry with a "see" attribute redirects to another key in the same
 * language.
 */
using System;
using System.Windows.Forms;
using System.Xml;

namespace ProcessMapEditor.Util
{
	public class TranslateUtil
	{
		private XmlDocument LanguageDocument;
		public String Language;
		
		public TranslateUtil(String xmlData, String language)
		{
			// Without a language (the panel's default instance) nothing matches and the default is given.
			Language = language == null ? null : language.ToUpper();
			LanguageDocument = new XmlDocument();
			try
			{
				LanguageDocument.LoadXml(xmlData);
			}
			catch (Exception ex)
			{
				
			}
		}

		public String Translate(String key)
		{
			return Translate(key, Language, null);
		}
		
		public String Translate(String key, String defaultValue)
		{
			return Translate(key, Language, defaultValue);
		}
		
		public String Translate(String key, String language, String defaultValue)
		{
			// The key is appended directly after the language element, so it must start with "/".
			// Example: key "/menu/file" with language "EN" gives
			// /languages/language[@id='EN']/menu/file.
			String xPathString = "/languages/language[@id='" + language + "']" + key;
			XmlNode matchedNode = null;
			String retVal = null;
			
			try
			{
				matchedNode = LanguageDocument.SelectSingleNode(xPathString);
			}
			catch(Exception ex)
			{
				// A malformed path ends up here.
				if (defaultValue != null)
				{
					retVal = defaultValue;
				}
				else
				{
					retVal = String.Format("[Error in Translate searching for translation: {0}]", 
					                       ex.Message);
				}
			}
			
			if (matchedNode != null)
			{
				if (matchedNode.Attributes["see"] != null)
				{
					// The "see" value is looked up as a new key, using the same language and
					// default.
					retVal = Translate(matchedNode.Attributes["see"].Value, language, defaultValue);
				}
				else
				{
					retVal = matchedNode.InnerText;
				}
			}
			else if (retVal == null)
			{
				retVal = defaultValue;
			}
			
			return retVal;
		}
	}
}
