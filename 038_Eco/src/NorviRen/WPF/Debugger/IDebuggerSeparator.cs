/*
 * Declares the services a debugger needs from its host. These cover rereading the model when that
 * is allowed, and creating and destroying temporary EcoSpaces for a cache invalidation manifest
 * check. The host also supplies the saved expression and variable settings and an OCL editor that
 * reports its result through an OK callback. It fetches fresh view model definitions and registers
 * change callbacks for them by subscriber Guid, and it lists diagrams or creates demo data from
 * one.
 */
using Eco.Handles;
using Eco.Support;
using Eco.UmlRt;
using Eco.ObjectRepresentation;
using System;
using Eco.ViewModel.Runtime;
using System.Collections.Generic;

namespace NorviRen.WPF.Debugger
{
    public interface IDebuggerSeparator
    {
        bool AllowReReadModelFromDebugger { get; }
        void ReReadModelFromDebugger();
        DefaultEcoSpace CreateNewTempEcoSpaceForCacheInvalidationManifestCheck();
        void TempEcoSpaceForCacheInvalidationManifestCheck_Destroy(DefaultEcoSpace es);
        string GetSavedSetting_Expression();
        string GetSavedSetting_Variables();
        string BringUpEditorReturnUpdatesExpression(IClassifier context, OclEditorKind oclEditorKind, string exp, OCLExecuteAndDebugUC oCLExecuteAndDebugUC, IExternalVariableList externalVariableList, Action<string> onOkAction);
        ViewModelRTCreator GetFreshViewModelDefinition(string ViewModelName);
        void GetFreshViewModelDefinitionHotReloadCallbackOnChange(Guid subscriberid, Action<string> callbackOnViewModelChange);
        string CurrentPSPres();
        List<string> ListDiagrams();
        void CreateDemoDataThroughVibingDiagram(string diagram, DefaultEcoSpace es);
    }
}
