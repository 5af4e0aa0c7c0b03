/*
 * A Windows Forms tree node for one page served by the process map service, which loads its page
 * lazily and its children on demand. A node is built either from page and work ids, in which case
 * the page is fetched on first access, or from an already fetched RawPage. Initialize reads the
 * name and document type immediately, so construction itself may call the service. It also adds a
 * placeholder child that Populate later replaces with one node per child page. Name, document
 * data, the process map check and the document type are each cached once computed.
 */
namespace ProcessMapEditor.Data
{
	using System;
	using System.Windows.Forms;
	using System.Text.RegularExpressions;

	public class PageTreeNode : TreeNode
	{
		private int _pageId = -1;
		private int _workPageId = -1;
		private string _name;

		private WebServices.RawPage _page;
		/// <summary>
		/// Set before the fetch, so a failed fetch is not retried.
		/// </summary>
		private bool _pageRequested;

		private WebServices.PageReference _pageReference;

		//Remembers if this node has been populated
		private bool IsPopulated;

		private bool _containsProcessMap;
		private bool _containsProcessMapChecked;

		private string _documentManagmentData;
		private DocumentTypes _documentType = DocumentTypes.None;

		public int PageId
		{
			get
			{
				return _pageId;
			}
		}

		public int WorkPageId
		{
			get
			{
				return _workPageId;
			}
		}

		private string Name
		{
			get
			{
				if ( _name == null )
				{
					_name = GetPropertyByName("PageName");
					if ( _name == null )
						_name = "No name found";
				}

				return _name;
			}
		}

		private WebServices.RawPage Page
		{
			get
			{
				if ( !_pageRequested )
				{
					// The flag is set before the service call, so the first failing read throws
					// ApplicationException and later reads return null.
					_pageRequested = true;
					try
					{
						_page = DataFactory.Instance.ProcessMapService.GetPage(PageReference);
					}
					catch (Exception e)
					{
						throw new ApplicationException(e.Message);
					}
				}
				return _page;
			}
			set
			{
				_page = value;
				_pageRequested = true;

				// The page must have a PageLink property holding an integer, otherwise int.Parse
				// throws from the constructor.
				_pageId = int.Parse(GetPropertyByName("PageLink"));
			}
		}

		private WebServices.PageReference PageReference
		{
			get
			{
				// Built once on first use; WorkID is set only when a work id other than -1 was
				// given.
				if ( _pageReference == null )
				{
					_pageReference = new WebServices.PageReference();
					_pageReference.ID = _pageId;
					if ( _workPageId != -1 )
					{
						_pageReference.WorkID = _workPageId;
					}
				}
				return _pageReference;
			}
			set
			{
				_pageReference = value;
				_pageId = _pageReference.ID;
				_workPageId = _pageReference.WorkID;
			}
		}

		public bool ContainsProcessMap
		{
			get
			{
				try
				{
					// A page counts as a process map when it has an XMLDefinition property,
					// whatever its value. If Page throws, the catch leaves the check flag unset
					// and the property returns false. The next call then sees a null page and
					// settles on false.
					if ( _containsProcessMapChecked == false && Page != null && Page.Property != null && GetPropertyByName("XMLDefinition") != null )
					{
						_containsProcessMap = true;
					}
					_containsProcessMapChecked = true;
				}
				catch (ApplicationException)
				{
				}

				return _containsProcessMap;
			}
		}

		public string DocumentManagementData
		{
			get
			{
				// Falls back to an empty string when the page, its properties or its Document
				// property are missing, so the value is cached from then on.
				if ( _documentManagmentData == null )
				{
					if ( Page != null && Page.Property != null )
					{
						_documentManagmentData = GetPropertyByName("Document");
					}
					
					if ( _documentManagmentData == null )
					{
						_documentManagmentData = "";
					}
				}
				return _documentManagmentData;
			}
		}

		public DocumentTypes DocumentType
		{
			get
			{
				// None marks the value as not yet computed. A process map takes precedence over
				// document data. Document data with an originalFilename attribute is typed by that
				// file name, other document data becomes Other, and a page without document data
				// becomes EPiPage.
				if ( _documentType == DocumentTypes.None )
				{
					if ( ContainsProcessMap == true )
					{
						_documentType = DocumentTypes.ProcessMap;
					}
					else if ( DocumentManagementData != null && DocumentManagementData.Length > 0 )
					{
						// Matching ignores case and allows spaces around the equals sign; for
						// originalFilename = "plan.pdf", group 1 is plan.pdf.
						Match m = Regex.Match(DocumentManagementData, "originalFilename\\s*=\\s*\"([^\"]+)\"", RegexOptions.IgnoreCase);
						if (m.Success == true)
						{
							// match begynner efter 'originalFileName="', slutter före '"'
							_documentType = DocumentLink.GetDocumentTypeByFilename( m.Groups[1].Value );
						}
						else
						{
							_documentType = DocumentTypes.Other;
						}
					}
					else
					{
						_documentType = DocumentTypes.EPiPage;
					}
				}

				return _documentType;
			}
		}
		

		public PageTreeNode(int pageId, int workPageId)
		{
			_pageId = pageId;
			_workPageId = workPageId;
			Initialize();
		}

		public PageTreeNode(WebServices.RawPage page)
		{
			Page = page;

			Initialize();
		}

		private void Initialize()
		{
			// Name falls back either to GetPropertyByName's error text or to "No name found", so
			// the node always gets a caption even when the page cannot be loaded.
			this.Text = Name;
			// Add a dummy node
			this.Nodes.Add(new TreeNode("Not populated"));

			// The DocumentTypes value is used directly as the image index, so the tree's image
			// list order has to match that enum.
			this.ImageIndex = (Int32)DocumentType;
			this.SelectedImageIndex = (Int32)DocumentType;
		}

		/// <summary>
		/// Never throws. A missing page, a page without properties or any exception is turned into
		/// a descriptive string, which callers receive as if it were the property value. Only an
		/// absent property yields null.
		/// </summary>
		private string GetPropertyByName(string name)
		{
			try
			{
				if ( Page == null )
				{
					return "Page (" + PageId + "," + WorkPageId + ") not found " + DataFactory.Instance.ProcessMapService.Url;
				}

				if ( Page.Property == null )
				{
					return "Page (" + PageId + "," + WorkPageId + ") has no name" ;
				}

				return GetPropertyByName(name, Page);
			}
			catch (Exception exc)
			{
				return "An exception occured while trying to get the Page from EPiServer:" + exc.Message;
			}
		}

		private string GetPropertyByName(string name, WebServices.RawPage page)
		{
			name = name.ToLower();
			for (int i = 0; i < page.Property.Length; i++)
			{
				if ( page.Property[i].Name.ToLower() == name )
				{
					return page.Property[i].Value;
				}
			}
			return null;
		}

		public void Populate()
		{
			// Runs once per node. IsPopulated is set even when fetching children fails, which
			// leaves the node empty after the error box because the placeholder was already
			// cleared.
			if(!IsPopulated)
			{
				Nodes.Clear();

				try
				{
					WebServices.RawPage[] pages = DataFactory.Instance.ProcessMapService.GetChildren(PageReference);
					foreach (WebServices.RawPage page in pages)
					{
						PageTreeNode pageTreeNode = new PageTreeNode(page);
						Nodes.Add(pageTreeNode);
					}
				}
				catch (Exception exc)
				{
					MessageBox.Show("Error getting children from page " + PageId +  "\n" + exc.Message + "\n" + exc.StackTrace);
				}

				IsPopulated = true;
			}
		}

		/// <summary>
		/// Checks this node first, then nodes already loaded below it. Otherwise it fetches the
		/// page, reads its parent link, resolves the parent recursively from this node, and
		/// populates and searches that parent. For example, when looking for 42 with parent 7, node
		/// 7 is found or resolved first and then returns its child 42. Returns null when the page
		/// or its parent link cannot be fetched or parsed, because every exception here is
		/// swallowed.
		/// </summary>
		public PageTreeNode GetPageTreeNode(int pageId)
		{
			// recursively find page tree node

			// is this the one?
			if ( PageId == pageId )
			{
				return this;
			}

			// Loads this node's children so the search sees at least one level; deeper levels are
			// searched only where they were already loaded.
			Populate();
			PageTreeNode ptn = SearchForExistingPageTreeNode(pageId);
			if ( ptn != null )
			{
				return ptn;
			}

			// not found, do a getpage and find parent

			try
			{
				WebServices.PageReference pr = new WebServices.PageReference();
				pr.ID = pageId;
				WebServices.RawPage page = DataFactory.Instance.ProcessMapService.GetPage(pr);
				string pageParentLink = GetPropertyByName("PageParentLink", page);
				int parentPageId = int.Parse(pageParentLink);
				PageTreeNode parentTreeNode = GetPageTreeNode(parentPageId);
				if ( parentTreeNode == null )
				{
					return null;
				}
				parentTreeNode.Populate();
				return parentTreeNode.GetPageTreeNode(pageId);
			}
			catch (Exception)
			{
			}

			return null;
		}

		private PageTreeNode SearchForExistingPageTreeNode(int pageId)
		{
			// search for existing page tree node
			if ( this.IsPopulated == true)
			{
				for (int i = 0; i < Nodes.Count; i++)
				{
					PageTreeNode ptn = (PageTreeNode) this.Nodes[i];
					if ( ptn.PageId == pageId )
					{
						return ptn;
					}
					PageTreeNode ptn2 = ptn.SearchForExistingPageTreeNode(pageId);
					if ( ptn2 != null )
					{
						return ptn2;
					}
				}
			}
			return null;
		}
	}
}
