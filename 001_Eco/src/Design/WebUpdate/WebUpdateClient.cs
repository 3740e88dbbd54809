/*
 * Client proxy for the update service's SOAP operations. Each method packs its arguments into an
 * object array and passes it to Invoke under the operation name; the attributes set
 * document/literal wrapped style and the SOAP action and namespaces. The first result is returned
 * as a string. The endpoint is fixed per instance by the constructor, which lets UpdateManager
 * pass a URL read from the registry.
 */
namespace Eco.Design.WebUpdate {
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    [System.Web.Services.WebServiceBindingAttribute(Name="WebUpdate", Namespace="http://rallevex.com/")]
    public class WebUpdateClient : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        public WebUpdateClient(string url) {
            // Every call on this instance goes to this endpoint.
            this.Url = url;
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://rallevex.com/GetLatestUpdate", RequestNamespace="http://rallevex.com/", ResponseNamespace="http://rallevex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLatestUpdate(string key, string currentVersion) {
            // Array order must match the service's parameter order.
            object[] results = this.Invoke("GetLatestUpdate", new object[] {
                        key,
                        currentVersion});
            // The reply's first element, cast to string.
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://rallevex.com/GetLatestUpdate2", RequestNamespace="http://rallevex.com/", ResponseNamespace="http://rallevex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLatestUpdate2(string key, string currentVersion, string ide, string additionalData) {
            // UpdateManager calls only this operation.
            object[] results = this.Invoke("GetLatestUpdate2", new object[] {
                        key,
                        currentVersion,
                        ide,
                        additionalData});
            return ((string)(results[0]));
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://rallevex.com/GetLatestFieldTest2", RequestNamespace="http://rallevex.com/", ResponseNamespace="http://rallevex.com/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string GetLatestFieldTest2(string key, string currentVersion, string ide, string additionalData) {
            // Takes the same four arguments as GetLatestUpdate2 under a separate operation name.
            object[] results = this.Invoke("GetLatestFieldTest2", new object[] {
                        key,
                        currentVersion,
                        ide,
                        additionalData});
            return ((string)(results[0]));
        }
    }
}
