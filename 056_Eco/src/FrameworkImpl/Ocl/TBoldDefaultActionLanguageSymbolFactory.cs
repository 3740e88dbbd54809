/*
 * Builds an action-language symbol set on top of the plain OCL symbol set. It first delegates the
 * base install, then registers a fixed list of operation objects with the supplied installer, and
 * finally passes the type service and type system to a second installer for non-query methods. The
 * static method holds no state of its own, so everything it registers ends up in the objects the
 * caller passes in. Calling it twice repeats every registration, and how duplicates are treated is
 * up to those objects.
 */
using Eco.Ocl.Support;
using Eco.Ocl;
using Eco.UmlRt;
using Eco.Services;

namespace Eco.FrameworkImpl.Ocl
{
  /// <summary>
  /// Has no fields and only a static method, so callers never need an instance.
  /// </summary>
  public class TBoldDefaultActionLanguageSymbolFactory
  {
    /// <summary>
    /// The same MethodInstaller receives both the base symbols and the 63 operations below, so
    /// afterwards it holds both sets. A null MethodInstaller fails with a NullReferenceException at
    /// the first InstallOperation call at the latest.
    /// </summary>
    public static void InstallSymbols(ITypeService typeService, IEcoTypeSystem typeSystem, OclTypeMethodInstaller MethodInstaller)
    {
      // Runs before any operation below is registered, so these operations are added to whatever
      // the base factory has already put into the installer.
      TBoldDefaultOclSymbolFactory.InstallSymbols(typeService, typeSystem, MethodInstaller);
      // Each operation is created anew on every call, so two installers set up by separate calls
      // never share an operation object.
      MethodInstaller.InstallOperation(new Ocl_Create());
      MethodInstaller.InstallOperation(new Ocl_Delete());
      MethodInstaller.InstallOperation(new Ocl_DiscardChanges());
      MethodInstaller.InstallOperation(new Ocl_StatementSequence());
      MethodInstaller.InstallOperation(new Ocl_ListAdd());
      MethodInstaller.InstallOperation(new Ocl_ListClear());
      MethodInstaller.InstallOperation(new Ocl_ListRemove());
      MethodInstaller.InstallOperation(new Ocl_ListRemoveAt());
      // OclAssign and OclSetToNull drop the underscore used by most neighbouring classes; the
      // names must match the class names exactly as they are declared.
      MethodInstaller.InstallOperation(new OclAssign());
      MethodInstaller.InstallOperation(new OclSetToNull());
      MethodInstaller.InstallOperation(new Ocl_Base());
      MethodInstaller.InstallOperation(new Ocl_DeepClone());
      MethodInstaller.InstallOperation(new Ocl_Transform());
      MethodInstaller.InstallOperation(new Ocl_ApplyTaJson());
      MethodInstaller.InstallOperation(new Ocl_MergeTaJson());
      MethodInstaller.InstallOperation(new Ocl_ListInsertAt());
      MethodInstaller.InstallOperation(new Ocl_OpenDocumentReportShow());
      // From here through the Download entry, 41 consecutive registrations share the
      // Ocl_OnViewModelReference_ prefix.
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ExecuteFetchHints());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ExecuteQueryPlan());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_SuspectExternalUpdateInvalidate());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RunServerSideViewModelNow());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_Save());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ExecuteAction());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_Navigate());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_NavigateUrl());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_NavigateUrloverload());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ExecutePS());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_Search());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ReQuery());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ImportTabSepData());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_PSExpression_Refresh());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_Refresh());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ViewModelAsXml());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_XsltTransformXml());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_XmlValidateWithSchema());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_SaveToFile());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RestGet());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RestDelete());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RestPost());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RestPut());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RestPatch());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RestDownload());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_JSonToObjects());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_XmlToObjects());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_SoapCall());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ViewModelAsJSon());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeyConnectGetSessionKey());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeyExecuteAction());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeyGetStringValue());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeyGetByteArray());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeySetStringValue());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeySetByteArray());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_RemoteTurnkeyCloseSession());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_GetGridAsTabSepData());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ShowActionMenuForCurrentInNesting());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_ExecuteCurrentActionAgainOnce());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_SysDocBatchZip());
      MethodInstaller.InstallOperation(new Ocl_OnViewModelReference_Download());
      // The remaining operations fall outside that prefixed group but go through the same
      // InstallOperation call.
      MethodInstaller.InstallOperation(new OclNewGuid());
      MethodInstaller.InstallOperation(new OclEnterStateMachineAdminMode());
      MethodInstaller.InstallOperation(new OclStateMachineTrigger());
      MethodInstaller.InstallOperation(new Ocl_ListAddReturnIndexOf0());
      MethodInstaller.InstallOperation(new Ocl_ChangePoints());
      // Runs after every InstallOperation call and takes the type service and type system instead
      // of MethodInstaller. Whatever it adds therefore goes through a different route from the
      // operations registered above.
      OclMethodInstaller.InstallNonQueryMethods(typeService, typeSystem);
    }

  }

}
