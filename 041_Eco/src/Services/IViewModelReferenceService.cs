/*
 * Declares the view-model reference service. It extends IViewModelReferenceService_net45Part, so
 * an implementer must supply both member sets. Except for ViewModels and
 * ViewModelAsDictionaryHierarcy, every member takes a ViewModelReferenceType as its first
 * argument. Unlike the other service interfaces here, it carries no Guid or ComVisible attribute.
 */
using System.Collections.Generic;

using Eco.ObjectRepresentation;
using Eco.UmlRt;
using Eco.Subscription;
namespace Eco.Services
{
	public interface IViewModelReferenceService : IViewModelReferenceService_net45Part
	{
		void ExecuteFetchHints(ViewModelReferenceType vmref, ObjectRepresentation.IObjectList list);
		void ExecuteQueryPlan(ViewModelReferenceType vmref);
		void Save(ViewModelReferenceType vmref);
		void ExecuteAction(ViewModelReferenceType vmref, string viewModelClassName,string actioname);
		/// <summary>
		/// CanExecuteAction, IsDirty, GetDirtyList, AccessGroupsEnable and ListActions are the
		/// members that take a SubscriberPair, which each passes after its other arguments.
		/// </summary>
		bool CanExecuteAction(ViewModelReferenceType vmref, string viewModelClassName, string actioname, SubscriberPair subscriberBlock);
		void Navigate(ViewModelReferenceType vmref, ObjectRepresentation.IObject root, string viewmodel);
		void Search(ViewModelReferenceType vmref);
		void ReQuery(ViewModelReferenceType vmref);
		void ImportTabSepData(ViewModelReferenceType vmref);
		void Refresh(ViewModelReferenceType vmref);
		Eco.ObjectRepresentation.IElement ExecutePS(ViewModelReferenceType vmref, string viewModelClassName, string columnName);
		void PSExpression_Refresh(ViewModelReferenceType vmref);
		bool IsDirty(ViewModelReferenceType vmref, SubscriberPair SubscriberBlock);
		IObjectList GetDirtyList(ViewModelReferenceType vmref, SubscriberPair SubscriberBlock);
		string ViewModelAsXml(ViewModelReferenceType vmref, string viewModelName, ObjectRepresentation.IObject root);
		string XsltTransformXml(ViewModelReferenceType vmref, string xslt, string xml);
		List<string> XmlValidateWithSchemas(ViewModelReferenceType vmref, string xml, IEnumerable<string> listofstringswithSchemaurls);
		/// <summary>
		/// Reports its outcome as a bool rather than throwing through the signature, so callers
		/// should check the return value.
		/// </summary>
		bool SaveToFile(ViewModelReferenceType vmref, string filepathandname, byte[] data);
		List<string> ViewModels(IClass theclass);
		
		/// <summary>
		/// Takes a view-model name and an object instead of a ViewModelReferenceType, and returns a
		/// string-keyed dictionary of untyped values.
		/// </summary>
		Dictionary<string, object> ViewModelAsDictionaryHierarcy(string vmname, IObject io);

		void SuspectExternalUpdateInvalidate(ViewModelReferenceType vmref, IObjectList list);
		void RunServerSideViewModelNow(ViewModelReferenceType vmref, string serversideviewmodelname);

		IObject GetRootObject(ViewModelReferenceType vmref);
		bool AccessGroupsEnable(ViewModelReferenceType vmref, string commasepofags, SubscriberPair subscriberBlock);

		string ViewModelName(ViewModelReferenceType vmref);
		bool ShowActionMenuForCurrentInNesting(ViewModelReferenceType vmref, string nameofNesting);
		/// <summary>
		/// Returns nothing: its results go into the caller-supplied listToFillWithTuples, so the
		/// caller provides the collection.
		/// </summary>
		void ListActions(ViewModelReferenceType vmref, string nameofNesting, IElementCollection listToFillWithTuples, SubscriberPair subscriberBlock);
		/// <summary>
		/// The default of true for opennewtab is compiled into each calling site, so changing it
		/// affects only callers that are rebuilt.
		/// </summary>
		void NavigateUrl(ViewModelReferenceType vmref, string url, bool opennewtab = true);
		void ExecuteCurrentActionAgainOnce(ViewModelReferenceType vmref);
		List<string> GetStylesInModel(ViewModelReferenceType vmref);
		byte[] SysDocBatchZip(ViewModelReferenceType vmref, IObject sysdocbatch);

		/// <summary>
		/// Download a file to the browser
		/// </summary>
		/// <param name="vmref"></param>
		/// <param name="filename"></param>
		/// <param name="bytes"></param>
		void Download(ViewModelReferenceType vmref, string filename, byte[] bytes);
	}
}
