using System;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// Document link that is attached to processmap object (eg. mapitem or subprocessmap), or to the ProcessMap object.
    /// </summary>
    public class DocumentLink: ProcessMapObject
    {
        private string _name;

        

        /// <summary>
        /// Name of the document
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get
            {
                // A null name is replaced on first read and stored, so after a get the field is
                // never null. A value the serializer reads as null still shows the placeholder.
                if (_name == null)
                {
                    _name = "[No PageName set]";
                }
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        /// <summary>
        /// Linkage to processmap object (eg. subprocessmap, mapitem, processmap)
        /// </summary>
        /// 
        [XmlAttribute("urlLink")]
        public string UrlLink; 

        /// <summary>
        /// The value -1 marks a link with no content page until a constructor or the serializer
        /// sets one.
        /// </summary>
        private int _pageid = -1;

        /// <summary>
        /// ID of the content page for the linked document.
        /// </summary>
        [XmlAttribute("pageId")]
        public int PageID
        {
            get
            {
                return _pageid;
            }
            set
            {
                _pageid = value;
            }
        }

        /// <summary>
        /// Type of the linked document (Word/Excel/Pdf/Powerpoint/Other)
        /// </summary>
        [XmlAttribute("documentType")] 
        public DocumentTypes DocumentType = DocumentTypes.Other;

        /// <summary>
        /// Indicates whether the document is linked to the content page or whether it is 
        /// Url link. (This flag is not true even if url contains link to content page)
        /// </summary>
        [XmlAttribute("isContentLink")]
        public bool IsContentLink = false;


        private string _target;
        /// <summary>
        /// Target frame name
        /// </summary>
        /// 
        [XmlAttribute("target")]
        public string Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        /// <summary>
        /// Constructor for serialization!
        /// </summary>
        [Obsolete("This constructor is only used by serialization")]
        public DocumentLink() { }

        /// <summary>
        /// This passes a null name, so Name shows its placeholder text until it is set.
        /// </summary>
        public DocumentLink(int pageId, ProcessMapItem mapItem)
            : this(pageId, null, mapItem)
        {


        }


        /// <summary>
        /// The new link registers itself in mapObject.Documents, so constructing it twice adds it
        /// twice. A null mapObject throws before the base call completes.
        /// </summary>
        public DocumentLink(int pageId, string name, ProcessMapObject mapObject)
            : base(mapObject.ProcessMap)
        { 
            _pageid = pageId;
            _name = name;

            mapObject.Documents.Add(this);
        }

        /// <summary>
        /// This link is not added to any Documents list, unlike links created for a map object.
        /// </summary>
        public DocumentLink(int pageId, ProcessMap map)
            : base (map)
        {
            _pageid = pageId;
        }

        /// <summary>
        /// The display falls back from Name to UrlLink to PageID. Because Name's getter never
        /// returns null, the UrlLink branch is reached only when Name is empty or whitespace.
        /// </summary>
        public override string ToString()
        {
            if (Name != null && Name.Trim().Length > 0)
            {
                return Name;
            }
            else if (UrlLink != null && UrlLink.Trim().Length > 0)
            {
                return UrlLink;
            }
            
            return PageID.ToString();
        }


        /// <summary>
        /// Get DocumentType indicator by filename extension
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static DocumentTypes GetDocumentTypeByFilename(string filename)
        {
            // Only the text after the last dot is used, so "report.v2.PDF" gives "PDF". A name
            // with no dot yields the whole name, and null throws.
            string filenameExtension = filename.Substring(filename.LastIndexOf(".") + 1);

            // Matching ignores case. Only these short extensions are recognized, and anything
            // else, including "xlsx" or "docx", maps to Other.
            switch (filenameExtension.ToLower())
            {
                case "xls":
                    return DocumentTypes.Excel;
                case "doc":
                case "dot":
                    return DocumentTypes.Word;
                case "pdf":
                    return DocumentTypes.Pdf;
                case "ppt":
                case "pps":
                    return DocumentTypes.Powerpoint;
                default: 
                    return DocumentTypes.Other;
            }
        }
    }
}
