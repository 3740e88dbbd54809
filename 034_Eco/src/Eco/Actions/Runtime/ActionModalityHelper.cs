/*
 * Runs the follow-up action-language expression after a modal view model is closed with OK. Each
 * modal variable is copied into a new variable of the same static type, the calling view model's
 * variables are added by reference, and the originating action's expression is evaluated with the
 * OK receiver as root.
 */
using System;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;

namespace Eco.Actions.Runtime
{

    public class ActionModalityHelper
    {
        public static void CheckAndPerformActionAfterOk(EcoSpace es, IExternalVariableList modalViewModelVars, IEcoObject recieverOnOk_Root, AbstractActionRuntime actionThatStartedModality, IExternalVariableList viewModelThatStartedModalityVars)
        {
            IExternalVariableList p = modalViewModelVars;
            IModifiableVariableList vars = EcoServiceHelper.GetVariableFactoryService(es).CreateVariableList();
            foreach (IExternalVariable item in p)
            {
                IElement el = EcoServiceHelper.GetVariableFactoryService(es).CreateVariable(item.StaticUmlType);
                // The vModalResult_ prefix keeps modal values apart from the caller's variables
                // added below, so a modal variable Selected is read as vModalResult_Selected.
                vars.Add("vModalResult_" + item.Name, el);
                try
                {
                    el.Assign(item.Element);
                }
                catch (Exception e)
                {
                    throw new Exception("Currently we have a limitation on Tuple types Assign implementation " +
                                        e.Message);
                }
            }

            if (viewModelThatStartedModalityVars != null)
            {
                //we need to add all variable no matter the reference to root class and root element
                foreach (IExternalVariable v in viewModelThatStartedModalityVars)
                {
                    vars.Add(v);
                }
            }

            if (!String.IsNullOrEmpty(actionThatStartedModality.ViewModelExecuteExpressionAfterModalOk))
                EcoServiceHelper.GetActionLanguageService(es).Evaluate(
                    recieverOnOk_Root,
                    actionThatStartedModality.ViewModelExecuteExpressionAfterModalOk,
                    vars);

        }
    }
}
