/*
 * Client proxy for the process map SOAP web service, plus the data types its messages carry. Every
 * operation goes through SoapHttpClientProtocol.Invoke, or through BeginInvoke and EndInvoke, with
 * the operation name and an argument array ordered like the request's parameters. The first
 * element of the returned array is cast to the operation's return type. ProcessMapService also
 * implements IProcessMapService; its explicit GetTemplate parses the service's XML text into a
 * ProcessMapItemTemplate. The Raw classes and PageReference are plain field holders that
 * XmlSerializer maps to elements in the service namespace.
 */
namespace ProcessMapEditor.Data.WebServices {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// DebuggerStepThrough makes the debugger step over these members. DesignerCategory("code")
    /// opens the class in the code view. XmlInclude registers ProcessMapObject as a known type for
    /// the message serializer.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ProcessMapServiceSoap", Namespace="http://www.processmap.example/ProcessMap/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ProcessMapObject))]
    public class ProcessMapService : System.Web.Services.Protocols.SoapHttpClientProtocol, ProcessMapEditor.Data.IProcessMapService {
        /// <summary>
        /// Points the proxy at a fixed endpoint on the local host. Assign Url before a call to
        /// reach a different server.
        /// </summary>
        public ProcessMapService() {
            this.Url = "http://localhost/Extensions/ProcessMapExtension/ProcessMapService.asmx";
        }
        
        /// <summary>
        /// Document/literal wrapped: the parameters and the result travel inside an element named
        /// after the operation in the service namespace. The attribute's first argument is the
        /// SOAPAction value sent with each request.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/LoadProcessMap", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string LoadProcessMap(string filename) {
            // Blocks until the response arrives. A SOAP fault returned by the server surfaces here
            // as a SoapException.
            object[] results = this.Invoke("LoadProcessMap", new object[] {
                        filename});
            // results[0] is the single return value read from the response element.
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts the same request without blocking. The callback runs when it completes, and
        /// asyncState is handed back through the IAsyncResult.
        /// </summary>
        public System.IAsyncResult BeginLoadProcessMap(string filename, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("LoadProcessMap", new object[] {
                        filename}, callback, asyncState);
        }
        
        /// <summary>
        /// Needs the IAsyncResult from BeginLoadProcessMap. It waits if the call is still running
        /// and rethrows any failure from it.
        /// </summary>
        public string EndLoadProcessMap(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Sends three parameters in this order: file name, map XML text and the overwrite flag.
        /// The response carries one string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/SaveProcessMap", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string SaveProcessMap(string filename, string xmlDefinition, bool overwrite) {
            // The array order must match the method's parameter list, because Invoke pairs the
            // values with those parameters by position.
            object[] results = this.Invoke("SaveProcessMap", new object[] {
                        filename,
                        xmlDefinition,
                        overwrite});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Arguments follow the synchronous order, with the callback and the state object last.
        /// </summary>
        public System.IAsyncResult BeginSaveProcessMap(string filename, string xmlDefinition, bool overwrite, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SaveProcessMap", new object[] {
                        filename,
                        xmlDefinition,
                        overwrite}, callback, asyncState);
        }
        
        /// <summary>
        /// Completes a BeginSaveProcessMap call and returns the same string the synchronous call
        /// would.
        /// </summary>
        public string EndSaveProcessMap(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Takes no arguments, so an empty array is passed. The response element is deserialized
        /// into a ProcessMapConfiguration object, not returned as text.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetConfiguration", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessMapEditor.Data.Configuration.ProcessMapConfiguration GetConfiguration() {
            object[] results = this.Invoke("GetConfiguration", new object[0]);
            // Invoke builds results[0] from the method's declared return type, so the cast only
            // unwraps an object that is already a ProcessMapConfiguration.
            return ((ProcessMapEditor.Data.Configuration.ProcessMapConfiguration)(results[0]));
        }
        
        /// <summary>
        /// Asynchronous start of GetConfiguration; no request parameters are needed.
        /// </summary>
        public System.IAsyncResult BeginGetConfiguration(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetConfiguration", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Returns the deserialized configuration once the asynchronous call finishes.
        /// </summary>
        public ProcessMapEditor.Data.Configuration.ProcessMapConfiguration EndGetConfiguration(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessMapEditor.Data.Configuration.ProcessMapConfiguration)(results[0]));
        }

        /// <summary>
        /// Like GetConfiguration, this returns an object deserialized from the response, here a
        /// SymbolTranslation.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetSymbolTranslation", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public ProcessMapEditor.Data.V2.Conversion.SymbolTranslation GetSymbolTranslation() {
            object[] results = this.Invoke("GetSymbolTranslation", new object[0]);
            return ((ProcessMapEditor.Data.V2.Conversion.SymbolTranslation)(results[0]));
        }
        
        /// <summary>
        /// Starts GetSymbolTranslation without blocking; finish it with EndGetSymbolTranslation.
        /// </summary>
        public System.IAsyncResult BeginGetSymbolTranslation(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetSymbolTranslation", new object[0], callback, asyncState);
        }
        
        public ProcessMapEditor.Data.V2.Conversion.SymbolTranslation EndGetSymbolTranslation(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ProcessMapEditor.Data.V2.Conversion.SymbolTranslation)(results[0]));
        }

        /// <summary>
        /// This public form returns the template as raw text. The explicit
        /// IProcessMapService.GetTemplate below calls it and parses the text.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetTemplate", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetTemplate(int templateId) {
            // The int id is sent as the only request parameter.
            object[] results = this.Invoke("GetTemplate", new object[] {
                        templateId});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetTemplate asynchronously. The text result is fetched with EndGetTemplate.
        /// </summary>
        public System.IAsyncResult BeginGetTemplate(int templateId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetTemplate", new object[] {
                        templateId}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the template text. Unlike the interface form, it does no parsing.
        /// </summary>
        public string EndGetTemplate(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// The template read from the XML the service returns; null when it returns none.
        /// </summary>
        ProcessMapEditor.Data.ProcessMapItemTemplate ProcessMapEditor.Data.IProcessMapService.GetTemplate(int templateId) {
            // Calls the public string-returning GetTemplate on the same proxy, so it blocks and
            // can throw just as that call does.
            string xml = this.GetTemplate(templateId);
            // A null or empty response means there is no template and returns null without
            // parsing.
            if (xml == null || xml.Length == 0) {
                return null;
            }
            System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(new System.IO.StringReader(xml));
            // With no resolver, external DTDs and entities referenced in the returned text are not
            // fetched while reading.
            reader.XmlResolver = null;
            // ProcessMapItemTemplate.Load reads the template from this reader, which wraps a
            // StringReader over the response text.
            return ProcessMapEditor.Data.ProcessMapItemTemplate.Load(reader);
        }

        /// <summary>
        /// Sends the language string as the only parameter and returns the text of the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetLanguageData", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLanguageData(string language) {
            object[] results = this.Invoke("GetLanguageData", new object[] {
                        language});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetLanguageData asynchronously with the same language argument.
        /// </summary>
        public System.IAsyncResult BeginGetLanguageData(string language, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLanguageData", new object[] {
                        language}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the language data text from the finished call.
        /// </summary>
        public string EndGetLanguageData(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// No parameters; returns one string from the server.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetContextLanguage", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetContextLanguage() {
            object[] results = this.Invoke("GetContextLanguage", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetContextLanguage without blocking.
        /// </summary>
        public System.IAsyncResult BeginGetContextLanguage(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetContextLanguage", new object[0], callback, asyncState);
        }
        
        public string EndGetContextLanguage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// PageReference is written into the request from its public fields. The RawPage in the
        /// response is rebuilt the same way from its elements.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetPage", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RawPage GetPage(PageReference pageLink) {
            object[] results = this.Invoke("GetPage", new object[] {
                        pageLink});
            return ((RawPage)(results[0]));
        }
        
        /// <summary>
        /// Starts GetPage asynchronously; EndGetPage returns the rebuilt RawPage.
        /// </summary>
        public System.IAsyncResult BeginGetPage(PageReference pageLink, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetPage", new object[] {
                        pageLink}, callback, asyncState);
        }
        
        public RawPage EndGetPage(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RawPage)(results[0]));
        }

        /// <summary>
        /// Takes the same PageReference as GetPage but returns only a string.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetLinkURL", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLinkURL(PageReference pageLink) {
            object[] results = this.Invoke("GetLinkURL", new object[] {
                        pageLink});
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetLinkURL asynchronously for the given page reference.
        /// </summary>
        public System.IAsyncResult BeginGetLinkURL(PageReference pageLink, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLinkURL", new object[] {
                        pageLink}, callback, asyncState);
        }
        
        public string EndGetLinkURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Parameterless; the string result comes straight from results[0].
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetEditURL", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetEditURL() {
            object[] results = this.Invoke("GetEditURL", new object[0]);
            return ((string)(results[0]));
        }
        
        public System.IAsyncResult BeginGetEditURL(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetEditURL", new object[0], callback, asyncState);
        }
        
        public string EndGetEditURL(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        /// <summary>
        /// Returns an array of RawPage deserialized from the response element.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetChildren", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public RawPage[] GetChildren(PageReference pageLink) {
            object[] results = this.Invoke("GetChildren", new object[] {
                        pageLink});
            return ((RawPage[])(results[0]));
        }
        
        /// <summary>
        /// Starts GetChildren asynchronously; EndGetChildren returns the array.
        /// </summary>
        public System.IAsyncResult BeginGetChildren(PageReference pageLink, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetChildren", new object[] {
                        pageLink}, callback, asyncState);
        }
        
        public RawPage[] EndGetChildren(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((RawPage[])(results[0]));
        }

        /// <summary>
        /// Sends a RawPage and a SaveAction value, in that order, and returns the PageReference
        /// read from the response.
        /// </summary>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/Save", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public PageReference Save(RawPage page, ProcessMapEditor.Data.WebServices.SaveAction action) {
            object[] results = this.Invoke("Save", new object[] {
                        page,
                        action});
            return ((PageReference)(results[0]));
        }
        
        /// <summary>
        /// Same arguments as Save, with the callback and state appended.
        /// </summary>
        public System.IAsyncResult BeginSave(RawPage page, ProcessMapEditor.Data.WebServices.SaveAction action, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("Save", new object[] {
                        page,
                        action}, callback, asyncState);
        }
        
        /// <summary>
        /// Returns the PageReference from the finished asynchronous Save.
        /// </summary>
        public PageReference EndSave(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((PageReference)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/IsCurrentUserAuthenticated", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool IsCurrentUserAuthenticated() {
            // Parameterless call; the answer depends on the server side of the request.
            object[] results = this.Invoke("IsCurrentUserAuthenticated", new object[0]);
            // results[0] holds the boxed bool read from the response, and the cast unboxes it.
            return ((bool)(results[0]));
        }
        
        /// <summary>
        /// Starts IsCurrentUserAuthenticated without blocking.
        /// </summary>
        public System.IAsyncResult BeginIsCurrentUserAuthenticated(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("IsCurrentUserAuthenticated", new object[0], callback, asyncState);
        }
        
        /// <summary>
        /// Unboxes the bool from the finished asynchronous call.
        /// </summary>
        public bool EndIsCurrentUserAuthenticated(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((bool)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetCurrentUserName", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetCurrentUserName() {
            // Parameterless; the name comes back as a string in results[0].
            object[] results = this.Invoke("GetCurrentUserName", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetCurrentUserName asynchronously.
        /// </summary>
        public System.IAsyncResult BeginGetCurrentUserName(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetCurrentUserName", new object[0], callback, asyncState);
        }
        
        public string EndGetCurrentUserName(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }

        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://www.processmap.example/ProcessMap/GetAuthenticationType", RequestNamespace="http://www.processmap.example/ProcessMap/", ResponseNamespace="http://www.processmap.example/ProcessMap/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetAuthenticationType() {
            // Parameterless; returns one string from the server.
            object[] results = this.Invoke("GetAuthenticationType", new object[0]);
            return ((string)(results[0]));
        }
        
        /// <summary>
        /// Starts GetAuthenticationType asynchronously; EndGetAuthenticationType returns the
        /// string.
        /// </summary>
        public System.IAsyncResult BeginGetAuthenticationType(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetAuthenticationType", new object[0], callback, asyncState);
        }
        
        public string EndGetAuthenticationType(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
    }
    
    /// <summary>
    /// XmlType places this type's elements in the service namespace. Each public field is written
    /// as a child element named after the field.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.processmap.example/ProcessMap/")]
    public class RawACE {
        
        public string Name;
        
        public int SID;
        
        /// <summary>
        /// XmlSerializer writes this AccessLevel value as its enum member name.
        /// </summary>
        public ProcessMapEditor.Data.WebServices.AccessLevel Access;
    }
    
    /// <summary>
    /// Pairs a name with a block of XML held in a string, so the markup is escaped on the wire
    /// rather than nested as elements.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.processmap.example/ProcessMap/")]
    public class RawNameAndXml {
        
        public string Name;
        
        public string Xml;
    }
    
    /// <summary>
    /// Carries one property's flags, type details and value. The value travels as a string no
    /// matter what the Type field says.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.processmap.example/ProcessMap/")]
    public class RawProperty {
        
        public int PageDefinitionID;
        
        public int OwnerTab;
        
        public bool IsModified;
        
        public bool IsNull;
        
        public bool IsRequired;
        
        public bool IsPropertyData;
        
        public bool IsDynamicProperty;
        
        public bool IsPersonalized;
        
        /// <summary>
        /// Written as the name of a PropertyDataType member.
        /// </summary>
        public ProcessMapEditor.Data.WebServices.PropertyDataType Type;
        
        public string Name;
        
        public string DisplayName;
        
        public string Description;
        
        public string LanguageKey;
        
        public string TypeName;
        
        public string AssemblyName;
        
        public string Value;
        
        /// <summary>
        /// Serialized as a wrapper element holding one RawNameAndXml element per entry. A null
        /// array is left out of the message.
        /// </summary>
        public RawNameAndXml[] CustomData;
    }
    
    /// <summary>
    /// A page is carried as an array of RawProperty entries plus an ACL array of RawACE entries.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.processmap.example/ProcessMap/")]
    public class RawPage {
        
        public RawProperty[] Property;
        
        public RawACE[] ACL;
    }
    
    /// <summary>
    /// Identifies a page in GetPage, GetLinkURL and GetChildren requests, and Save returns one for
    /// the saved page.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.processmap.example/ProcessMap/")]
    public class PageReference {
        
        public int ID;
        
        public int WorkID;
        
        public string RemoteSite;
        
        public bool LoadRawPageData;
    }
}
