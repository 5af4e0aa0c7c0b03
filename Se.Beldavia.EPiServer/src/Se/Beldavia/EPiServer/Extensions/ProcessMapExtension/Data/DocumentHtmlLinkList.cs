/*
 * Holds an ordered list of DocumentHtmlLink objects and raises CollectionChanged after each change
 * made through CollectionBase. Add, Insert, Remove, RemoveAt, the indexer setter and Clear first
 * pass the type checks in the On hooks. The matching Complete hook then raises the event once per
 * changed item. AddRange writes straight to InnerList, so it neither checks item types nor raises
 * the event.
 */
namespace Se.Beldavia.EPiServer.Extensions.ProcessMapExtension.Data {
    using System;
    using System.Collections;

    public class DocumentHtmlLinkList : CollectionBase {
        #region Properties

        public DocumentHtmlLink this[int i] {
            get {
                return (DocumentHtmlLink) base.List[i];
            }

            set {
                base.List[i] = value;
            }
        }

        #endregion Properties

        #region Constructors

        public DocumentHtmlLinkList() : base() {
        }

        #endregion Constructors

        #region Methods

        public int Add(DocumentHtmlLink documentHtmlLink) {
            return base.List.Add(documentHtmlLink);
        }
        public void AddRange(DocumentHtmlLinkList documentHtmlLinkList) {
            this.InnerList.AddRange(documentHtmlLinkList);
        }
        /// <summary>
        /// Removes the first item that Equals matches. CollectionBase throws ArgumentException when
        /// the item is not in the list.
        /// </summary>
        public void Remove(DocumentHtmlLink documentHtmlLink) {
            base.List.Remove(documentHtmlLink);
        }
        /// <summary>
        /// Compares references only, so an equal but distinct instance yields -1, unlike Contains
        /// and Remove, which use Equals. An empty list also returns -1.
        /// </summary>
        public int GetIndex(DocumentHtmlLink documentHtmlLink) {
            for (int i = 0; i < base.Count; ++i) {
                if ((object)this[i] == (object)documentHtmlLink) {
                    return i;
                }
            }
            return -1;
        }
        public void Insert(int index, DocumentHtmlLink documentHtmlLink) {
            base.List.Insert(index, documentHtmlLink);
        }
        public bool Contains(DocumentHtmlLink documentHtmlLink) {
            return base.List.Contains(documentHtmlLink);
        }
        protected override void OnInsert(int index, object value) {
            if (!(value is DocumentHtmlLink)) {
                throw new ArgumentException("value must be of type DocumentHtmlLink.", "value");
            }
        }
        protected override void OnRemove(int index, object value) {
            if (!(value is DocumentHtmlLink)) {
                throw new ArgumentException("value must be of type DocumentHtmlLink.", "value");
            }
        }
        protected override void OnSet(int index, object oldValue, object newValue) {
            if (!(newValue is DocumentHtmlLink)) {
                throw new ArgumentException("newValue must be of type DocumentHtmlLink.", "newValue");
            }
        }
        protected override void OnValidate(object value) {
            if (!(value is DocumentHtmlLink)) {
                throw new ArgumentException("value must be of type DocumentHtmlLink.");
            }
        }
        /// <summary>
        /// Runs after Clear has emptied the list, so handlers see Count as 0. Clearing an already
        /// empty list still raises the event.
        /// </summary>
        protected override void OnClearComplete() {
            base.OnClearComplete();
            OnCollectionChanged(EventArgs.Empty);
        }
        /// <summary>
        /// Raised only after the item is in place, so handlers can already read the new item at
        /// index.
        /// </summary>
        protected override void OnInsertComplete(int index, object value) {
            base.OnInsertComplete(index, value);
            OnCollectionChanged(EventArgs.Empty);
        }
        protected override void OnRemoveComplete(int index, object value) {
            base.OnRemoveComplete(index, value);
            OnCollectionChanged(EventArgs.Empty);
        }
        protected override void OnSetComplete(int index, object oldValue, object newValue) {
            base.OnSetComplete(index, oldValue, newValue);
            OnCollectionChanged(EventArgs.Empty);
        }

        #endregion Methods

        #region Events

        public event EventHandler CollectionChanged;
        /// <summary>
        /// With no subscribers nothing happens. Handlers receive this list as sender and
        /// EventArgs.Empty from every hook here.
        /// </summary>
        protected virtual void OnCollectionChanged(EventArgs e) {
            if (CollectionChanged != null) {
                this.CollectionChanged(this, e);
            }
        }

        #endregion Events
    }
}
