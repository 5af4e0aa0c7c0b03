/*
 * Base for every object on a process map, holding its owning map, its linked documents and a
 * child-process reference. Replacing the document list, a CollectionChanged from that list, and a
 * change of ChildProcessId all surface as one ContentsChanged event. The document list is created
 * on first read and always carries the forwarding handler.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ProcessMapEditor.Data
{
    /// <summary>
    /// ProcessMapObject class.
    /// </summary>
    public abstract class ProcessMapObject
    {
        #region Private Fields

        private ProcessMap _processMap;
        private DocumentLinkList _documents;
        /// <summary>
        /// Cached child-process name; cleared whenever ChildProcessId changes.
        /// </summary>
        private string _name = null;
        private int _childProcessId = -1;
        private string _childProcessTarget;

        #endregion

        #region Public Properties

        /// <summary>
        /// Not serialized; after deserialization it stays null until assigned.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public virtual ProcessMap ProcessMap
        {
            get
            {
                return _processMap;
            }
            set
            {
                _processMap = value;
            }
        }



        [Browsable(false)]
        public DocumentLinkList Documents
        {
            get
            {
                // Created lazily with the change handler attached, so reading never returns null.
                if (_documents == null)
                {
                    _documents = new DocumentLinkList();
                    _documents.CollectionChanged += _documents_CollectionChanged;
                }
                return _documents;
            }
            set
            {
                // Unhooks the old list before the swap so its later changes no longer raise
                // ContentsChanged for this object; the event is raised before the new list is
                // hooked.
                if (_documents != value)
                {
                    if (_documents != null)
                    {
                        _documents.CollectionChanged -= _documents_CollectionChanged;
                    }
                    _documents = value;
                    OnContentsChanged(System.EventArgs.Empty);
                    if (_documents != null)
                    {
                        _documents.CollectionChanged += _documents_CollectionChanged;
                    }
                }
            }
        }



        [Browsable(false)]
        [XmlIgnore]
        public String ChildProcessName
        {
            get
            {
                return _name;
            }
        }



        [DefaultValue(-1)]
        [XmlAttribute("childProcessId")]
        [Browsable(false)]
        public int ChildProcessId
        {
            get
            {
                return _childProcessId;
            }
            set
            {
                // Only a real change clears the cached name and raises ContentsChanged.
                if (_childProcessId != value)
                {
                    _childProcessId = value;
                    _name = null;
                    OnContentsChanged(System.EventArgs.Empty);
                }
            }
        }



        /// <summary>
        /// value to help specify a child attachment in Web mode, since the process is responsible for adding/deleting child processes
        /// </summary>
        [XmlAttribute("childProcessTarget")]
        public string ChildProcessTarget
        {
            get
            {
                return _childProcessTarget;
            }
            // Raises no ContentsChanged, unlike ChildProcessId.
            set
            {
                _childProcessTarget = value;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// This constructor is only used by serialization
        /// </summary>
        [Obsolete("This constructor is only used by serialization")]
        public ProcessMapObject()
        { }

        public ProcessMapObject(ProcessMap map)
        {
            _processMap = map;
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the contents of this object change.
        /// </summary>
        public event EventHandler ContentsChanged;

        #endregion

        #region Protected Methods

        protected virtual void OnContentsChanged(System.EventArgs e)
        {
            if (ContentsChanged != null)
            {
                ContentsChanged(this, e);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Forwards the collection's event args unchanged as ContentsChanged.
        /// </summary>
        void _documents_CollectionChanged(object sender, EventArgs e)
        {
            OnContentsChanged(e);
        }

        #endregion



    }
}
