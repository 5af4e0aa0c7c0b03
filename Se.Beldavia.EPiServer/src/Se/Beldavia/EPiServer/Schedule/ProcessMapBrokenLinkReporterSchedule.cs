/*
 * Runs as a scheduled job that finds process-map pages of the configured page types and loads each
 * page's diagram XML file. It collects the links attached to diagram boxes, checks each one, and
 * reports those not answering 200 OK. Execute drives the flow: ParseXml builds Link objects per
 * page, ParseLinks sets each link's status, and BrokenLinks filters them. An HTML report is then
 * written to the output directory, and Send mails it to a responsible address, optionally to each
 * page's last editor and to receivers named in a page property. Settings come from web.config and
 * are cached in static fields once found.
 */
using System;
using System.Collections;
using System.Web;
using System.Xml;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Mail;

using EPiServer;
using EPiServer.Core;
using EPiServer.Security;
using EPiServer.Filters;
using EPIConfig = EPiServer.Configuration.Settings;
using EpiConst = EPiServer.Configuration.Settings;
using EPiServer.PlugIn;
using PMConfig = ProcessMapCMS.EPiServer5.ConfigImpl;
using ProcessMapCMS.CMS.Data;
using ProcessMapCMS.EPiServer5;

namespace Se.Beldavia.EPiServer.Schedule
{
  /// <summary>
  /// EPiServer's scheduler runs the static Execute method and shows its returned string as the
  /// job's result.
  /// </summary>
  [ScheduledPlugIn(
    DisplayName="ProcessMapBrokenLinkReporter",
    Description="Reports broken links in ProcessMap",
    LanguagePath="/ProcessMap/Scheduler/ProcessMapBrokenLinkReporter/ScheduledJobTitle"
    )]
  public class ProcessMapBrokenLinkReporterSchedule
  {
    #region Internal classes
    /// <summary>
    /// One link found in a diagram box, plus the outcome of checking it. Editor,
    /// AdditionalMailReciever and PublicURL are computed on first read and cached in the private
    /// fields.
    /// </summary>
    internal class Link
    {
      public string Text;
      /// <summary>
      /// Stays 0 until a check sets it. Because 0 is not 200, BrokenLinks keeps such links, and
      /// GenerateMailBody omits the Error code row for them.
      /// </summary>
      public int StatusCode;
      public string StatusMessage;
      public int BoxID;
      public string BoxText="";
      private PageData _originatingPage;
      private User _editor;
      private User _additionalMailReciever;
      private string _uRL;
      /// <summary>
      /// Clearing the cached public URL makes PublicURL rebuild it from the new value on its next
      /// read.
      /// </summary>
      public string URL
      {
        get
        {
          return _uRL;
        }
        set
        {
          _uRL = value;
          _publicURL=null;
        }
      }
      public PageData OriginatingPage
      {
        get
        {
          return _originatingPage;
        }
        set
        {
          _originatingPage = value;
        }
      }
      /// <summary>
      /// Resolves the page's ChangedBy name through SecurityImpl. It is null when there is no page
      /// or ChangedBy is null. While the result is null, every read calls GetUser again.
      /// </summary>
      public User Editor
      {
        get
        {
          if(_editor==null && OriginatingPage!=null && OriginatingPage.ChangedBy!=null)
          {
            SecurityImpl security = new SecurityImpl();
            _editor = security.GetUser(OriginatingPage.ChangedBy);
          }
          return _editor;
        }
      }

      /// <summary>
      /// Looks up the user named in the page property whose name is configured in web.config. Any
      /// exception leaves the field null, so the lookup is retried on the next read.
      /// </summary>
      public User AdditionalMailReciever
      {
        get
        {
          if(_additionalMailReciever==null && OriginatingPage!=null && BrokenLinksAdditionalMailRecieverProperty!=null)
          {
            try
            {
              // The property names the receiver as a user (or role) name.
              object data = OriginatingPage[BrokenLinksAdditionalMailRecieverProperty];
              if(data!=null)
              {
                _additionalMailReciever = new SecurityImpl().GetUser(data.ToString());
              }
            }
            catch(Exception)
            {
            }
          }
          return _additionalMailReciever;
        }
      }

      private string _publicURL;
      public string PublicURL
      {
        get
        {
          if(_publicURL==null && URL!=null)
          {
            // Starting from an empty string lets an absolute URL pass through as the whole result.
            _publicURL = "";
            if(URL.IndexOf("://")==-1)
            {
              PMConfig config = new PMConfig();
              _publicURL = config.HostUrl();
            }
            _publicURL += URL;
          }
          return _publicURL;
        }
      }
    }

    /// <summary>
    /// Typed list of Link objects. Each query property and method builds a new list in insertion
    /// order and leaves this one unchanged.
    /// </summary>
    internal class LinkList : CollectionBase
    {
      internal int Length
      {
        get
        {
          return Count;
        }
      }

      internal Link this[int i]
      {
        get
        {
          return(List[i] as Link);
        }
      }

      /// <summary>
      /// Keeps every link whose code is not 200, including links never given a code (0), such as
      /// those with an unsupported protocol or a failed page lookup.
      /// </summary>
      internal LinkList BrokenLinks
      {
        get
        {
          LinkList rtn = new LinkList();
          for(int linkPos=0; linkPos<Count; linkPos++)
          {
            if(this[linkPos].StatusCode!=(int)HttpStatusCode.OK)
            {
              rtn.Add(this[linkPos]);
            }
          }
          return rtn;
        }
      }

      internal int Add(Link link)
      {
        return InnerList.Add(link);
      }

      internal void Add(LinkList links)
      {
        for(int i=0; i<links.Count; i++)
        {
          Add(links[i]);
        }
      }

      internal UserList Editors
      {
        get
        {
          UserList editors = new UserList();
          for(int linkPos=0; linkPos<Count; linkPos++)
          {
            // Each editor once; an editor that is no user of the site gets no mail.
            if(this[linkPos].Editor!=null && !editors.Contains(this[linkPos].Editor))
            {
              editors.Add(this[linkPos].Editor);
            }
          }
          return editors;
        }
      }

      /// <summary>
      /// Distinct pages in order of first appearance. It reads OriginatingPage without a null
      /// check, which holds for links built by ParseXml because it always sets the page.
      /// </summary>
      internal PageDataCollection Pages
      {
        get
        {
          PageDataCollection pages = new PageDataCollection();
          for(int linkPos=0; linkPos<Count; linkPos++)
          {
            if(!pages.Exists(this[linkPos].OriginatingPage.PageLink))
            {
              pages.Add(this[linkPos].OriginatingPage);
            }
          }
          return pages;
        }
      }

      /// <summary>
      /// Matches by name because each Link resolves its own User object. A null user gives an empty
      /// list.
      /// </summary>
      internal LinkList GetByEditor(User user)
      {
        LinkList links = new LinkList();
        if(user!=null)
        {
          for(int linkPos=0; linkPos<Count; linkPos++)
          {
            if(this[linkPos].Editor!=null && this[linkPos].Editor.Name==user.Name)
            {
              links.Add(this[linkPos]);
            }
          }
        }
        return links;
      }


      internal Hashtable GetLinkListByAdditionalMailReciever()
      {
        Hashtable structure = new Hashtable();
        for(int position = 0; position<Count; position++)
        {
          if(this[position].AdditionalMailReciever!=null)
          {
            // Each link has its own User object, so receivers are grouped by name: each distinct
            // receiver gets one list.
            User reciever = this[position].AdditionalMailReciever;
            foreach(User known in structure.Keys)
            {
              if(known.Name==reciever.Name)
              {
                reciever = known;
              }
            }
            // The loop above substitutes the stored key object for a name already seen, so this
            // lookup finds that receiver's list; a new name gets null and a new entry.
            LinkList linkList = (LinkList)structure[reciever];
            if(linkList==null)
            {
              linkList = new LinkList();
              structure.Add(reciever, linkList);
            }
            linkList.Add(this[position]);
          }
        }
        return structure;
      }

      internal LinkList GetByPageID(int pageID)
      {
        LinkList links = new LinkList();
        for(int linkPos=0; linkPos<Count; linkPos++)
        {
          // Like Pages, this dereferences OriginatingPage and so expects every link to have one.
          if(this[linkPos].OriginatingPage.PageLink.ID==pageID)
          {
            links.Add(this[linkPos]);
          }
        }
        return links;
      }

      /// <summary>
      /// ArrayList.Sort is not stable, so links that compare equal keep no particular relative
      /// order.
      /// </summary>
      internal void SortByOriginatingPage()
      {
        InnerList.Sort(new PageComparer());
      }

      internal void SortByEditor()
      {
        InnerList.Sort(new EditorComparer());
      }

      /// <summary>
      /// Orders links by the ID of their originating page. A null link or page compares as equal to
      /// anything.
      /// </summary>
      private class PageComparer : IComparer
      {
        public int Compare(object x, object y)
        {
          if(x==null || y==null)
          {
            return 0;
          }
          else
          {
            return Compare((Link)x, (Link)y);
          }
        }

        /// <summary>
        /// Virtual so EditorComparer can replace the Link comparison while reusing the object
        /// overload that casts.
        /// </summary>
        public virtual int Compare(Link x, Link y)
        {
          if(x==null || y==null || x.OriginatingPage==null || y.OriginatingPage==null)
          {
            return 0;
          }
          else
          {
            return x.OriginatingPage.PageLink.ID.CompareTo(y.OriginatingPage.PageLink.ID);
          }
        }
      }

      /// <summary>
      /// Compares editor names with string.CompareTo, which uses the current culture. A link
      /// without an editor counts as equal to any other.
      /// </summary>
      private class EditorComparer : PageComparer
      {
        public override int Compare(Link x, Link y)
        {
          if(x.Editor==null || y.Editor==null)
          {
            return 0;
          }
          else
          {
            return x.Editor.Name.CompareTo(y.Editor.Name);
          }
        }
      }
    }

    /// <summary>
    /// String list that silently ignores null and whitespace-only entries.
    /// </summary>
    internal class StringList : CollectionBase
    {
      internal string this[int i]
      {
        get
        {
          return(List[i] as String);
        }
      }

      internal void Add(string that)
      {
        if(that!=null && that.Trim().Length>0)
        {
          List.Add(that);
        }
      }

      /// <summary>
      /// Joins entries with the separator, for example "a" and "b" with ", " give "a, b". It
      /// returns null when the list is empty, which GetBoxText uses to detect "no text".
      /// </summary>
      public string ToString(string separator)
      {
        if(Count>0)
        {
          StringBuilder rtn = new StringBuilder(this[0]);
          for(int position=1; position<Count; position++)
          {
            rtn.Append(separator);
            rtn.Append(this[position]);
          }
          return rtn.ToString();
        }
        return null;
      }

      public override string ToString()
      {
        return ToString(", ");
      }
    }
    #endregion
    

    #region Private variables
    private static XmlDocument _config;
    private static DirectoryInfo _xmlDirectory;
    /// <summary>
    /// Null means not read yet or key missing; the same holds for the string settings below, so a
    /// missing key is looked up again on every read.
    /// </summary>
    private static string[] _pageTypeIDs;
    private static bool _sendBrokenLinkReportsToEditor;
    /// <summary>
    /// A bool has no null state, so this flag records that the setting has been read once.
    /// </summary>
    private static bool sendBrokenLinkReportsToEditorChecked = false;
    private static string _brokenLinksResponsibleMailAddress;
    private static string _brokenLinksFromMailAddress;
    private static DirectoryInfo _brokenLinksOutputDirectory;
    private static string _brokenLinksAdditionalMailRecieverProperty;
    /// <summary>
    /// Shared configuration used for the host URL, the search start page, the edit URL and SMTP
    /// setup.
    /// </summary>
    private static PMConfig config = new PMConfig();
    #endregion
    #region Properties
    /// <summary>
    /// Loads web.config from the site base directory once per process. XmlResolver is null so DTDs
    /// and external entities are not fetched. _config is assigned before Load, so if Load throws,
    /// later reads get an empty document and every setting reads as missing.
    /// </summary>
    private static XmlDocument Config
    {
      get
      {
        if(_config==null)
        {
          _config = new XmlDocument();
          _config.XmlResolver = null;
          DirectoryInfo rootdir = new DirectoryInfo(Global.BaseDirectory);
          _config.Load(rootdir.FullName+"\\web.config");
        }
        return _config;
      }
    }

    /// <summary>
    /// Built anew on each read rather than cached, so it follows the current XMLDataPath.
    /// </summary>
    private static DirectoryInfo XmlDirectory
    {
      get
      {
        _xmlDirectory = new DirectoryInfo(Extensions.ProcessMapExtension.EPiUtil.XMLDataPath);
        return _xmlDirectory;
      }
    }

    /// <summary>
    /// Splits the comma-separated setting and trims each part: "12, 15" gives "12" and "15". Empty
    /// parts are kept, so "12," also yields an empty ID.
    /// </summary>
    private static string[] PageTypeIDs
    {
      get
      {
        if(_pageTypeIDs==null)
        {
          XmlNode pageTypeIDsNode = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"ProcessMapPageTypeIDs\"]");
          if(pageTypeIDsNode!=null && pageTypeIDsNode.Attributes!=null && pageTypeIDsNode.Attributes["value"]!=null && pageTypeIDsNode.Attributes["value"].Value!=null)
          {
            string[] pageTypeIDs = pageTypeIDsNode.Attributes["value"].Value.Split(',');
            if(pageTypeIDs!=null && pageTypeIDs.Length>0)
            {
              _pageTypeIDs = new string[pageTypeIDs.Length];
              for(int i=0; i<pageTypeIDs.Length; i++)
              {
                _pageTypeIDs[i] = pageTypeIDs[i].Trim();
              }
            }
          }
        }
        return _pageTypeIDs;
      }
    }

    /// <summary>
    /// Read only once. It is true only when the value, trimmed, equals "true" ignoring case; a
    /// missing key or any other value gives false.
    /// </summary>
    private static bool SendBrokenLinkReportsToEditor
    {
      get
      {
        if(!sendBrokenLinkReportsToEditorChecked)
        {
          sendBrokenLinkReportsToEditorChecked=true;
          XmlNode pageTypeIDsNode = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"SendBrokenLinkReportsToEditor\"]");
          if(pageTypeIDsNode!=null && pageTypeIDsNode.Attributes!=null && pageTypeIDsNode.Attributes["value"]!=null && pageTypeIDsNode.Attributes["value"].Value!=null)
          {
            _sendBrokenLinkReportsToEditor = pageTypeIDsNode.Attributes["value"].Value!=null && pageTypeIDsNode.Attributes["value"].Value.Trim().ToLower().Equals("true");
          }
        }
        return _sendBrokenLinkReportsToEditor;
      }
    }

    private static string BrokenLinksResponsibleMailAddress
    {
      get
      {
        if(_brokenLinksResponsibleMailAddress==null)
        {
          XmlNode emailAddressNode = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"BrokenLinksResponsibleMailAddress\"]");
          if(emailAddressNode!=null && emailAddressNode.Attributes!=null && emailAddressNode.Attributes["value"]!=null && emailAddressNode.Attributes["value"].Value!=null)
          {
            _brokenLinksResponsibleMailAddress = emailAddressNode.Attributes["value"].Value;
          }
        }
        return _brokenLinksResponsibleMailAddress;
      }
    }

    private static string BrokenLinksFromMailAddress
    {
      get
      {
        if(_brokenLinksFromMailAddress==null)
        {
          XmlNode emailAddressNode = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"BrokenLinksFromMailAddress\"]");
          if(emailAddressNode!=null && emailAddressNode.Attributes!=null && emailAddressNode.Attributes["value"]!=null && emailAddressNode.Attributes["value"].Value!=null)
          {
            _brokenLinksFromMailAddress = emailAddressNode.Attributes["value"].Value;
          }
        }
        return _brokenLinksFromMailAddress;
      }
    }

    /// <summary>
    /// Throws when the key is absent, returns null when the key has no value attribute, and creates
    /// the directory if it does not exist yet.
    /// </summary>
    private static DirectoryInfo BrokenLinksOutputDirectory
    {
      get
      {
        if(_brokenLinksOutputDirectory==null)
        {
          XmlNode outputDirNode = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"BrokenLinksOutputDirectory\"]");
          if(outputDirNode!=null)
          {
            if(outputDirNode.Attributes!=null && outputDirNode.Attributes["value"]!=null && outputDirNode.Attributes["value"].Value!=null)
            {
              _brokenLinksOutputDirectory = new DirectoryInfo(outputDirNode.Attributes["value"].Value);
            }
          }
          else
          {
            throw new Exception("BrokenLinksOutputDirectory not set in Web.config");
          }
          if(_brokenLinksOutputDirectory!=null && !_brokenLinksOutputDirectory.Exists)
          {
            _brokenLinksOutputDirectory.Create();
          }
        }
        return _brokenLinksOutputDirectory;
      }
    }

    private static string BrokenLinksAdditionalMailRecieverProperty
    {
      get
      {
        if(_brokenLinksAdditionalMailRecieverProperty==null)
        {
          XmlNode mailReciverNode = Config.SelectSingleNode("/configuration/se.beldavia.epiServer.extensions/processMapExtension/add[@key=\"BrokenLinksAdditionalMailRecieverProperty\"]");
          if(mailReciverNode!=null && mailReciverNode.Attributes!=null && mailReciverNode.Attributes["value"]!=null && mailReciverNode.Attributes["value"].Value!=null)
          {
            _brokenLinksAdditionalMailRecieverProperty = mailReciverNode.Attributes["value"].Value;
          }
        }
        return _brokenLinksAdditionalMailRecieverProperty;
      }
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Queries pages of each configured type under the start page, parses each page's
    /// XmlDefinition, and checks all collected links. It then keeps only the broken ones, writes
    /// them to a timestamped HTML file, and mails them. The result string counts every page found,
    /// whether or not it had a definition or links.
    /// </summary>
    public static string Execute()
    {
      LinkList links = new LinkList();
      int pageCount = 0;
      // Without configured page type IDs nothing is searched and the job reports that no broken
      // links were found.
      if(XmlDirectory!=null && PageTypeIDs!=null && PageTypeIDs.Length>0)
      {
        for(int i=0; i<PageTypeIDs.Length; i++)
        {
          PropertyCriteriaCollection criterias = new PropertyCriteriaCollection();
          PropertyCriteria criteria = new PropertyCriteria();
          criteria.Condition = CompareCondition.Equal;
          criteria.Type = PropertyDataType.PageType;
          criteria.Value = PageTypeIDs[i];
          criteria.Name = "PageTypeID";
          criteria.Required = true;
          criterias.Add(criteria);

          PageDataCollection pages = DataFactory.Instance.FindPagesWithCriteria(config.StartPage(),criterias);
          if(pages!=null && pages.Count>0)
          {
            pageCount+=pages.Count;
            for(int j=0; j<pages.Count; j++)
            {
              PageData page = pages[j];
              if(page!=null)
              {
                // ParseXml uses only the part of this value before the first '|' as the diagram
                // file name.
                PropertyData data = page.Property["XmlDefinition"];
                if(data!=null && data.Value!=null)
                {
                  LinkList temp = ParseXml(data.Value.ToString(), page);
                  links.Add(temp);
                }
              }
            }
          }
        }
      }
      if(links.Count>0)
      {
        ParseLinks(links);
        links = links.BrokenLinks;
        if(links.Count>0)
        {
          string timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
          // Colons are replaced because Windows file names cannot hold them; a second run within
          // the same second overwrites the file, since the writer does not append.
          FileInfo outputFile= new FileInfo(BrokenLinksOutputDirectory.FullName+"\\"+timestamp.Replace(":","-")+".html");
          StreamWriter output = new StreamWriter(outputFile.FullName, false, System.Text.Encoding.UTF8);
          output.WriteLine(@"<html>
	<head>
		<title>Broken links "+timestamp+@"</title>
	</head>
	<body>
");
          // addHeader is false because the html, head and body opening was written just above;
          // GenerateMailBody closes body and html itself.
          output.WriteLine(GenerateMailBody(links, false, false));
          output.Flush();
          output.Close();
          output=null;
          // Mailing happens after the file is closed, so an exception while sending leaves the
          // report file in place but ends Execute with that exception.
          Send(links);
          return pageCount+" pages was checked. Found "+links.Count+" broken links found in "+links.Pages.Count+" pages";
        }
      }
      return "No broken links found";
    }

    private static LinkList ParseXml(string propertyData, PageData page)
    {
      LinkList links = new LinkList();
      if(propertyData!=null)
      {
        String[] arr =propertyData.Split('|');
        if(arr!=null && arr.Length>0)
        {
          String XmlDefinition = arr[0];
          try
          {
            FileInfo xmlFile = new FileInfo(XmlDirectory.FullName+"\\"+XmlDefinition);
            if(xmlFile.Exists)
            {
              XmlDocument xml = new XmlDocument();
              xml.XmlResolver = null;
              xml.Load(xmlFile.FullName);
              XmlNode boxes = xml.SelectSingleNode("Diagram/Boxes");
              if(boxes!=null)
              {
                foreach (XmlNode box in boxes.ChildNodes)
                {
                  XmlNode boxLinks = box.SelectSingleNode("Links");
                  if(boxLinks!=null && boxLinks.ChildNodes.Count>0)
                  {
                    // A box with links must have an integer Id attribute; otherwise the
                    // FormatException stops the rest of this file.
                    int  boxID = Int32.Parse(box.Attributes["Id"].Value);
                    foreach(XmlNode linkNode in boxLinks.ChildNodes)
                    {
                      if(linkNode.Attributes!=null && linkNode.Attributes["Data"]!=null && linkNode.Attributes["Data"].Value!=null)
                      {
                        string[] linkData = linkNode.Attributes["Data"].Value.Split('|');
                        if(linkData!=null && linkData.Length>0)
                        {
                          Link temp = new Link();
                          temp.URL = linkData[linkData.Length-1];
                          temp.Text = linkData[3];
                          temp.BoxID = boxID;
                          temp.OriginatingPage = page;
                          // Box text is looked up separately for every link, so boxes with several
                          // links repeat the same queries.
                          temp.BoxText = GetBoxText(xml, boxID);
                          links.Add(temp);
                        }
                      }
                    }
                  }
                }
              }
            }
          }
          catch(Exception)
          {
          }
        }
      }
      return links;
    }

    private static string GetBoxText(XmlDocument xmlDocument, int boxID)
    {
      StringList texts = new StringList();
      XmlNode box = xmlDocument.SelectSingleNode("/Diagram/Groups/Group/MainObject[@Id=\""+boxID+"\"]");
      if(box!=null)
      {
        XmlNodeList attachements = box.ParentNode.SelectNodes("Attachments/Attachment");
        if(attachements!=null)
        {
          for(int attachmentPos=0; attachmentPos<attachements.Count; attachmentPos++)
          {
            XmlNode attachment = attachements[attachmentPos];
            XmlNode attachmentObject = attachment.SelectSingleNode("Object");
            if(attachmentObject!=null)
            {
              // Non-numeric Object text becomes -1 and that attachment is skipped.
              int attachmentObjectID = ToInt(attachmentObject.InnerText, -1);
              if(attachmentObjectID>-1)
              {
                texts.Add(GetBoxTextValue(xmlDocument, attachmentObjectID));
              }
            }
          }
        }
      }
      string rtn = texts.ToString();
      if(rtn!=null)
      {
        return HttpUtility.HtmlEncode(rtn);
      }
      return "<i>no text found</i>";
    }

    /// <summary>
    /// Returns the Text of the box with the given Id, or null, which StringList.Add then ignores.
    /// </summary>
    private static string GetBoxTextValue(XmlDocument doc, int boxID)
    {
      XmlNode box = doc.SelectSingleNode("/Diagram/Boxes/Box[@Id=\""+boxID+"\"]/Text");
      if(box!=null)
      {
        string rtn = box.InnerText;
        return rtn;
      }
      return null;
    }

    private static int ToInt(string that, int defaultValue)
    {
      if(that!=null)
      {
        try
        {
          return Int32.Parse(that);
        }
        catch
        {}
      }
      return defaultValue;
    }

    /// <summary>
    /// Sets StatusCode and StatusMessage for every link. http and https URLs are requested over the
    /// web, and file URLs are checked on disk. Any other scheme gets only a message and keeps code
    /// 0. A URL with no scheme is first tried as an EPiServer page URL and otherwise requested
    /// relative to the host.
    /// </summary>
    private static void ParseLinks(LinkList links)
    {
      if(links==null || links.Count==0)
      {
        return;
      }
      string hostURL = config.HostUrl();
      if(!hostURL.EndsWith("/"))
      {
        hostURL += "/";
      }
      for(int i=0; i<links.Count; i++)
      {
        Link link = links[i];
        if(link.URL!=null)
        {
          string url = link.URL;
          FileInfo file = null;
          bool checkedAsHttp = false;
          if(url.ToLower().IndexOf("http://")==0 || url.ToLower().IndexOf("https://")==0)
          {
            checkedAsHttp=true;
          }
          else if(url.ToLower().IndexOf("file://")==0)
          {
            // The file's own path: "file:///C:/docs/a.pdf" names C:/docs/a.pdf, and
            // "file:///srv/docs/a.pdf" the absolute /srv/docs/a.pdf.
            file = new FileInfo(new Uri(url).LocalPath);
          }
          else if(url.IndexOf("://")>-1)
          {
            link.StatusMessage = "Protocol currently not supported ("+url.Substring(0,url.IndexOf("://")+3)+")";
            continue;
          }
          if(file==null)
          {
            try
            {
              if(!checkedAsHttp)
              {
                // A URL that resolves to a page is judged by whether GetPage succeeds, with
                // AccessLevel.NoAccess requested. On failure only the message is set and the code
                // stays 0. The continue skips the HTTP request either way.
                PageReference pageReference = PageReference.ParseUrl(url);
                if(!PageReference.IsNullOrEmpty(pageReference))
                {
                  try
                  {
                    DataFactory.Instance.GetPage(pageReference, AccessLevel.NoAccess);
                    link.StatusCode = (int)HttpStatusCode.OK;
                    link.StatusMessage = "OK";
                  }
                  catch(Exception exc)
                  {
                    link.StatusMessage = exc.Message;
                  }
                  continue;
                }
              }
              if(url.IndexOf("://")==-1)
              {
                if(url.StartsWith("/"))
                {
                  url=url.Substring(1);
                }
                url=hostURL+url;
              }
              WebRequest request = WebRequest.Create(url);
              // The timeout is in milliseconds: 10 seconds per link.
              request.Timeout = 10000;
              // HttpWebRequest throws a WebException for error status codes, so those codes are
              // set in the catch below.
              HttpWebResponse response = (HttpWebResponse)request.GetResponse();
              link.StatusMessage=""+response.StatusCode;
              link.StatusCode = (int)response.StatusCode;
              response.Close();
            }
            catch(WebException wexc)
            {
              // Only a WebException that carries a response has an HTTP status; timeouts and name
              // resolution failures leave the code at 0 with just the message.
              if(wexc.Response!=null)
              {
                link.StatusCode = (int)((HttpWebResponse)wexc.Response).StatusCode;
                link.StatusMessage = ((HttpWebResponse)wexc.Response).StatusDescription;
                wexc.Response.Close();
              }
              else
              {
                link.StatusMessage = wexc.Message;
              }
            }
            catch(Exception exc)
            {
              link.StatusMessage = exc.Message;
            }
          }
          else
          {
            try
            {
              // Refresh rereads the file's state on the server's file system before Exists is
              // tested.
              file.Refresh();
              if(file.Exists)
              {
                link.StatusCode =((int)HttpStatusCode.OK);
                link.StatusMessage = "File exists";
              }
              else
              {
                link.StatusCode = ((int)HttpStatusCode.NotFound);
                link.StatusMessage = "File not found";
              }
            }
            catch(Exception exc)
            {
              link.StatusMessage = exc.Message;
            }
          }
        }
      }
    }

    /// <summary>
    /// The responsible address always gets the full list. When enabled, each editor whose e-mail
    /// contains "@" gets only the links on pages they changed. When the receiver property is
    /// configured, each receiver gets the links from pages naming them.
    /// </summary>
    private static void Send(LinkList links)
    {
      Send(links, BrokenLinksResponsibleMailAddress, false);
      if(SendBrokenLinkReportsToEditor)
      {
        UserList editors = links.Editors;
        for(int position =0;position<editors.Count;position++)
        {
          User editor=editors[position];
          if(editor.Email!=null && editor.Email.IndexOf("@")>-1)
          {
            LinkList linksByEditor = links.GetByEditor(editor);
            if(linksByEditor.Count>0)
            {
              Send(linksByEditor, editor.Email, true);
            }
          }
        }
      }
      if(BrokenLinksAdditionalMailRecieverProperty!=null)
      {
        Hashtable structure = links.GetLinkListByAdditionalMailReciever();
        foreach(object user in structure.Keys)
        {
          User mailReciever = (User)user;
          if(mailReciever.Email!=null)
          {
            Send((LinkList)structure[user], mailReciever.Email, false);
          }
        }
      }
    }

    private static void Send(LinkList links, string emailAddress, bool isEditor)
    {
      //
      //  Recievers and sender
      //
      MailMessage message = new MailMessage();
      // Nothing is sent unless the address has "@" after its first character, so a null or missing
      // address is skipped silently.
      if(emailAddress!=null && emailAddress.IndexOf("@")>0)
      {
        message.From = BrokenLinksFromMailAddress;
        message.To = emailAddress;



        //
        //  Message
        //
        message.Subject="Broken ProcessMap links";
        // Lets mail clients resolve relative URLs in the HTML body against the site host.
        message.UrlContentBase = config.HostUrl();
        message.Headers["X-Mailer"]="EPiServer CMS";
        message.BodyFormat=MailFormat.Html;
        // SMTP lines end with CRLF; the body's line ends are those of this source file.
        message.Body= System.Text.RegularExpressions.Regex.Replace(GenerateMailBody(links, isEditor, true), "\r?\n", "\r\n");

        //
        //  Send
        //
        config.InitSmtpServer(message);
        System.Web.Mail.SmtpMail.Send(message);
      }
    }

    /// <summary>
    /// Builds one HTML table per page with links in the list. Each table gives the page name, Read
    /// and Edit links and the editor, then symbol text, link, code and message rows for each link.
    /// The editor is taken from the page's first link, falling back to the raw ChangedBy name.
    /// Closing body and html tags are appended whether or not addHeader added the opening ones.
    /// </summary>
    private static string GenerateMailBody(LinkList links, bool isEditor, bool addHeader)
    {
      StringBuilder body = new StringBuilder();
      if(addHeader)
      {
        AddMailHeader(body);
      }
      body.Append("Broken links found in process maps");
      body.Append("<br/>");
      if(isEditor)
      {
        body.Append("These broken links were found on pages that you have been editing.");
        body.Append("<br/>");
      }

      PageDataCollection pages = links.Pages;
      foreach(PageData page in pages)
      {
        LinkList pageLinks = links.GetByPageID(page.PageLink.ID);
        if(pageLinks.Count>0)
        {
          body.Append(@"<br/>
<table border=1 cellspacing=0 cellpadding=3>
	<tr>
		<td><h3>Page name</h3></td>
		<td><h3>"+HttpUtility.HtmlEncode(page.PageName)+@"</h3></td>
	</tr>
	<tr>
		<td><b>Number of broken links</b></td>
		<td>"+pageLinks.Count+@"</td>
	</tr>
	<tr>
		<td>
");
          body.Append(@"
			<a target=_blank href=""");
          // A page of external shortcut type has a LinkURL of its own, so the site host is not
          // prefixed.
          if((PageShortcutType)page["PageShortcutType"]!=PageShortcutType.External)
          {
            body.Append(config.HostUrl());
          }
          body.Append(HttpUtility.HtmlAttributeEncode(page.LinkURL));
          body.Append(@""">Read</a>
		</td>
		<td>
			<a target=_blank href="""+config.AbsoluteEditUrl()+@"default.aspx?id="+page.PageLink.ID+@"&mode=simpleeditmode"">Edit</a>
		</td>
	</tr>
	<tr>
		<td><b>Editor</b></td>
		<td>"+HttpUtility.HtmlEncode(pageLinks[0].Editor!=null ? pageLinks[0].Editor.Name : page.ChangedBy)+@"</td>
	</tr>
");
          foreach (Link link in pageLinks)
          {
            body.Append(@"
	<tr>
		<td><b>Symbol text</b></td>
		<td>
");
            // Appended without encoding because GetBoxText already encoded it or returned its own
            // markup.
            body.Append(link.BoxText);
            body.Append(@"
		</td>
	</tr>
");
            body.Append(@"
	<tr>
		<td><b>Link</b></td>
		<td>
");
            body.Append(@"<a target=""_blank"" href="""+HttpUtility.HtmlAttributeEncode(link.PublicURL)+@""">"+HttpUtility.HtmlEncode(link.PublicURL)+@"</a>");
            body.Append(@"
		</td>
	</tr>");
            // A code of 0 means no status was obtained, so only the message row is shown.
            if(link.StatusCode>0)
            {
          body.Append(@"
	<tr>
		<td><b>Error code</b></td>
		<td>"+link.StatusCode+@"</td>
	</tr>
");
            }
            body.Append(@"
	<tr>
		<td><b>Error message</b></td>
		<td>"+HttpUtility.HtmlEncode(link.StatusMessage)+@"</td>
	</tr>
	<tr>
		<td colspan=2 height=2>&nbsp;</td>
	</tr>
");
          }
          body.Append(@"
</table>");
        }
      }
      body.Append(@"
</body>
</html>");
      return body.ToString();
    }

    /// <summary>
    /// Opens the html and body elements that GenerateMailBody closes at its end.
    /// </summary>
    private static void AddMailHeader(StringBuilder body)
    {
      body.Append("<html>");
      body.Append("<head>");
      body.Append("<title>Broken ProcessMap links</title>");
      body.Append("</head>");
      body.Append("<body>");
    }
    #endregion
  }
}
