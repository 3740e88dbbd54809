/*
 * Declares the members that IViewModelReferenceService inherits: REST calls named per HTTP verb, a
 * SOAP call, conversion of JSON or XML text into objects under a given root class, view-model
 * output as JSON, and a group of remote session calls. Every member takes a ViewModelReferenceType
 * first. All members return a string or a byte array except the two conversion calls, which return
 * an IElement.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
namespace Eco.Services
{
	public interface IViewModelReferenceService_net45Part
	{
		/// <summary>
		/// All seven Rest methods share this parameter list, and only RestDownload differs,
		/// returning bytes instead of a string.
		/// </summary>
		string RestGet(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		string RestHead(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		string RestPost(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		string RestPut(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		string RestPatch(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		string RestDelete(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		byte[] RestDownload(ViewModelReferenceType vmref, string endpoint, string user, string pwd, string nestingWithParams);
		IElement JSonToObjects(ViewModelReferenceType vmref, IClass resultJsonRootType, string jsondata);
		IElement XmlToObjects(ViewModelReferenceType vmref, IClass resultXmlRootType, string xmldata);
		/// <summary>
		/// Compared with the Rest calls, this adds an action, its namespace, a passwordDigest flag
		/// and a SOAPAction string.
		/// </summary>
		string SoapCall(ViewModelReferenceType vmref, string url, string action, string actionnamespace, string user, string pwd, string nestingWithParams, bool passwordDigest, string SOAPAction);
		string ViewModelAsJSon(ViewModelReferenceType vmref, string viewModelName, IObject root);
		/// <summary>
		/// Returns the session key string that every other RemoteTurnkey member takes as its
		/// sessionKey argument, including the close call.
		/// </summary>
		string RemoteTurnkeyConnectGetSessionKey(ViewModelReferenceType vmref, string url, string user, string pwd);
		string RemoteTurnkeyExecuteAction(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string actionName);
		string RemoteTurnkeyGetStringValue(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName);
		byte[] RemoteTurnkeyGetByteArray(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName);
		string RemoteTurnkeySetStringValue(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName, string value);
		string RemoteTurnkeySetByteArray(ViewModelReferenceType vmref, string sessionKey, string vmclassid, string columnName, byte[] value);
		string RemoteTurnkeyCloseSession(ViewModelReferenceType vmref, string sessionKey);
		string GetGridAsTabSepData(ViewModelReferenceType vmref, string columnName);
	}
}
