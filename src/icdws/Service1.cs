/*
 * A client-side SOAP proxy for the term-lookup web service, together with the plain data classes
 * that responses are read into. Each remote operation has a synchronous method that calls Invoke
 * with the operation name and an argument array. It also has a Begin/End pair that does the same
 * through BeginInvoke and EndInvoke. In every case element zero of the returned object array is
 * cast to the declared type. The attributes on each method set the SOAP action, namespaces and
 * literal wrapped encoding, and every call goes to the Url property. WORD, WEBPAGE and ITEM are
 * public-field classes that XmlSerializer fills from the response XML.
 */
using System.Xml.Serialization;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace WinICD.icdws {
    [WebServiceBindingAttribute(Name="ICDSoap", Namespace="http://www.icd-service.example")]
    public class ICD : SoapHttpClientProtocol {
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public ICD() {
            // Default endpoint used by every later call. Url can be reassigned between calls, as
            // the form does from its configuration.
            this.Url = "http://www.icd-service.example/icd1.0/icd.asmx";
        }
        
        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [SoapDocumentMethodAttribute("http://www.icd-service.example/FullTextSearch", RequestNamespace="http://www.icd-service.example", ResponseNamespace="http://www.icd-service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlArrayItemAttribute("WORD", IsNullable=true)]
        public WORD[] FullTextSearch(string query) {
            // Invoke matches these values by position to this method's parameters, so the array
            // order must follow the signature.
            object[] results = this.Invoke("FullTextSearch", new object[] {
                        query});
            // Element zero holds the return value. The form's caller treats a null array as no
            // match.
            return ((WORD[])(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginFullTextSearch(string query, System.AsyncCallback callback, object asyncState) {
            // Returns at once; the IAsyncResult must later go to EndFullTextSearch, which yields
            // the array or rethrows the call's failure.
            return this.BeginInvoke("FullTextSearch", new object[] {
                        query}, callback, asyncState);
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public WORD[] EndFullTextSearch(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WORD[])(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [SoapDocumentMethodAttribute("http://www.icd-service.example/SearchWord", RequestNamespace="http://www.icd-service.example", ResponseNamespace="http://www.icd-service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlArrayItemAttribute("WORD", IsNullable=true)]
        public WORD[] SearchWord(string query, bool partial) {
            // partial goes as the second element; the form always passes true.
            object[] results = this.Invoke("SearchWord", new object[] {
                        query,
                        partial});
            return ((WORD[])(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginSearchWord(string query, bool partial, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("SearchWord", new object[] {
                        query,
                        partial}, callback, asyncState);
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public WORD[] EndSearchWord(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WORD[])(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [SoapDocumentMethodAttribute("http://www.icd-service.example/GetItemById", RequestNamespace="http://www.icd-service.example", ResponseNamespace="http://www.icd-service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        public ITEM GetItemById(string id) {
            // Returns a single ITEM. The form reads its meaning, word, links and refs directly.
            object[] results = this.Invoke("GetItemById", new object[] {
                        id});
            return ((ITEM)(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginGetItemById(string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetItemById", new object[] {
                        id}, callback, asyncState);
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public ITEM EndGetItemById(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((ITEM)(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        [SoapDocumentMethodAttribute("http://www.icd-service.example/EnumWords", RequestNamespace="http://www.icd-service.example", ResponseNamespace="http://www.icd-service.example", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
        [return: XmlArrayItemAttribute("WORD", IsNullable=true)]
        public WORD[] EnumWords() {
            // The operation takes no parameters, so an empty argument array is sent.
            object[] results = this.Invoke("EnumWords", new object[0]);
            return ((WORD[])(results[0]));
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public System.IAsyncResult BeginEnumWords(System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("EnumWords", new object[0], callback, asyncState);
        }

        [System.Diagnostics.DebuggerStepThroughAttribute()]
        public WORD[] EndEnumWords(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((WORD[])(results[0]));
        }
    }
    
    /// <summary>
    /// One search hit. id is the key passed to GetItemById, and title and english make up the list
    /// text.
    /// </summary>
    public class WORD {
        
        public string title;
        
        public string id;
        
        public string english;
        
        public string japanese;
    }
    
    /// <summary>
    /// A related page. The form shows title as the menu text and opens url only if it is http or
    /// https.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd-service.example")]
    public class WEBPAGE {
        
        public string title;
        
        public string url;
    }
    
    /// <summary>
    /// A full entry. word is its heading, and any array can come back null, which the form checks
    /// for links and refs.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.icd-service.example")]
    public class ITEM {
        
        public WORD word;
        
        /// <summary>
        /// Each child element is named WORD, and IsNullable lets individual entries be nil, so
        /// array slots may be null.
        /// </summary>
        [XmlArrayItemAttribute("WORD", IsNullable=true)]
        public WORD[] aliases;
        
        public string meaning;
        
        [XmlArrayItemAttribute("WEBPAGE", IsNullable=true)]
        public WEBPAGE[] links;
        
        [XmlArrayItemAttribute("WORD", IsNullable=true)]
        public WORD[] refs;
        
        /// <summary>
        /// The address opened from the ICD context menu item.
        /// </summary>
        public string url;
    }
}
