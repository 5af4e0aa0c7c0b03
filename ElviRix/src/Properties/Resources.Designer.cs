namespace ElviRix.Properties {
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElviRix.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string ButtonCancel {
            get {
                return ResourceManager.GetString("ButtonCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        internal static string ButtonDelete {
            get {
                return ResourceManager.GetString("ButtonDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert link.
        /// </summary>
        internal static string ButtonInsertLink {
            get {
                return ResourceManager.GetString("ButtonInsertLink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Insert, change or remove link.
        /// </summary>
        internal static string ButtonToolTip {
            get {
                return ResourceManager.GetString("ButtonToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to EDIT.
        /// </summary>
        internal static string EditButtonText {
            get {
                return ResourceManager.GetString("EditButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Click to upload image.
        /// </summary>
        internal static string EPiUploadButtonImageAltText {
            get {
                return ResourceManager.GetString("EPiUploadButtonImageAltText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Information.
        /// </summary>
        internal static string HeadingInformation {
            get {
                return ResourceManager.GetString("HeadingInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target.
        /// </summary>
        internal static string HeadingTarget {
            get {
                return ResourceManager.GetString("HeadingTarget", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link preview icon.
        /// </summary>
        internal static string LinkIconPreviewImageAltText {
            get {
                return ResourceManager.GetString("LinkIconPreviewImageAltText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter text for the text link.
        /// </summary>
        internal static string MustEnterTextForTextLinkMessage {
            get {
                return ResourceManager.GetString("MustEnterTextForTextLinkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must select an image for the image link.
        /// </summary>
        internal static string MustSelectImageForImageLinkMessage {
            get {
                return ResourceManager.GetString("MustSelectImageForImageLinkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must select a target for the link.
        /// </summary>
        internal static string MustSelectTargetForLinkMessage {
            get {
                return ResourceManager.GetString("MustSelectTargetForLinkMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        internal static string TabFile {
            get {
                return ResourceManager.GetString("TabFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E-mail.
        /// </summary>
        internal static string TabMailTo {
            get {
                return ResourceManager.GetString("TabMailTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Page.
        /// </summary>
        internal static string TabWebPage {
            get {
                return ResourceManager.GetString("TabWebPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (example: name@yourdomain.com)
        ///E-mail address:.
        /// </summary>
        internal static string TargetEmailAddress {
            get {
                return ResourceManager.GetString("TargetEmailAddress", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document on Network.
        /// </summary>
        internal static string TargetFileDocumentOnNetwork {
            get {
                return ResourceManager.GetString("TargetFileDocumentOnNetwork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document on this Web Site.
        /// </summary>
        internal static string TargetFileDocumentOnThisWebSite {
            get {
                return ResourceManager.GetString("TargetFileDocumentOnThisWebSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Blank Window).
        /// </summary>
        internal static string TargetOptionBlank {
            get {
                return ResourceManager.GetString("TargetOptionBlank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (Top Window).
        /// </summary>
        internal static string TargetOptionTop {
            get {
                return ResourceManager.GetString("TargetOptionTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bookmark on this Page.
        /// </summary>
        internal static string TargetWebPageBookmarkOnThisPage {
            get {
                return ResourceManager.GetString("TargetWebPageBookmarkOnThisPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page on another Web Site.
        /// </summary>
        internal static string TargetWebPagePageOnOtherSite {
            get {
                return ResourceManager.GetString("TargetWebPagePageOnOtherSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page on this Web Site.
        /// </summary>
        internal static string TargetWebPagePageOnThisSite {
            get {
                return ResourceManager.GetString("TargetWebPagePageOnThisSite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clickable image.
        /// </summary>
        internal static string TextClickableImage {
            get {
                return ResourceManager.GetString("TextClickableImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Alternative picture text:.
        /// </summary>
        internal static string TextClickableImageAltText {
            get {
                return ResourceManager.GetString("TextClickableImageAltText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clickable Text:.
        /// </summary>
        internal static string TextClickableText {
            get {
                return ResourceManager.GetString("TextClickableText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stylesheet class to use for a text link:.
        /// </summary>
        internal static string TextLinkCssClass {
            get {
                return ResourceManager.GetString("TextLinkCssClass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Link Icon:.
        /// </summary>
        internal static string TextLinkIcon {
            get {
                return ResourceManager.GetString("TextLinkIcon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value for the &quot;title&quot; parameter for links:.
        /// </summary>
        internal static string TextLinkTitle {
            get {
                return ResourceManager.GetString("TextLinkTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Target frame:.
        /// </summary>
        internal static string TextTargetFrame {
            get {
                return ResourceManager.GetString("TextTargetFrame", resourceCulture);
            }
        }
    }
}
