using System;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;

namespace Eco.Actions.Runtime
{
    public class ActionOnShowHelper
    {
        /// <summary>
        /// Returns a new list sharing the given variables by reference; null input gives an empty
        /// list.
        /// </summary>
        public static IModifiableVariableList CopyVarRefsToNewModifiableList(EcoSpace es,
                                                                             IExternalVariableList variablestoref)
        {
            IModifiableVariableList vars =
                EcoServiceHelper.GetVariableFactoryService(es).CreateVariableList(); // Two limitations here
            // 1 - cannot use nummeric names
            // 2 - cannot use . in names
            if (variablestoref != null)
            {
                foreach (IExternalVariable item in variablestoref)
                {
                    vars.Add(item); // Reference variable by refcopy, not interim variable copy
                }
            }

            return vars;
        }

        /// <summary>
        /// Performs On-Show based on given input variables and attaches the elements to the new viewmodel root
        /// </summary>
        /// <param name="aa">the actionruntime we are working with</param>
        /// <param name="variablesinNewWindow">the VariableList to pass to the new viewmodel</param>
        /// <param name="variablesCurrentWindow">We need the root element of the current viewmodel when we perform a CONTEXTACTION.</param>
        /// <param name="objectToPerformActionOn">EcoObject we are performing the action on.</param>
        /// <param name="newVMRoot">attaches the vclass to the new viewmodelclass with the variable name _self to this element. Used in combination with EcoService.</param>
        public static void CheckAndPerformOnShow(EcoSpace es, AbstractActionRuntime aa, IExternalVariableList variablesinNewWindow, 
                                                 IExternalVariableList variablesCurrentWindow, IElement objectToPerformActionOn, IElement newVMRoot)
        {
            // Nothing is done, not even variable copying, when there is no on-show expression.
            if (!String.IsNullOrEmpty(aa.ViewModelExecuteExpressionOnShow))
            {
                IModifiableVariableList vars = CopyVarRefsToNewModifiableList(es, variablesinNewWindow);
                // Context actions get each typed variable of the calling window copied as
                // vSender_Name; untyped ones are skipped.
                if (aa is ContextActionRuntime && variablesCurrentWindow != null)
                {
                    //Add variables from FromWindow "rootobject_" and "rootclass_" so we can reference them from the OnShow-action
                    foreach (IExternalVariable item in variablesCurrentWindow)
                    {
                        if (item.StaticUmlType != null)
                        {
                            //Create a new instance with the correct static type(to comply with assignrules)
                            IElement el = EcoServiceHelper.GetVariableFactoryService(es).CreateVariable(item.StaticUmlType);

                            //add it
                            vars.Add("vSender_" + item.Name, el);

                            //assign it
                            try
                            {
                                el.Assign(item.Element);
                            }
                            catch (Exception e)
                            {
                                throw new Exception("Currently we have a limitation on Tuple types Assign implementation " + e.Message);
                            }
                        }
                    }
                }
                else
                if (aa is ClassActionRuntime)
                {
                    //Need to pass in the object we are performing the action on
                    IElement el = EcoServiceHelper.GetVariableFactoryService(es).CreateVariable(
                            (aa as ClassActionRuntime).ClassToPerformActionOnIClass(es.TypeSystem)
                        );
                    // Class actions get the target object as vSender_self, typed by the class the
                    // action runs on.
                    el.SetValue(objectToPerformActionOn);

                    vars.Add("vSender_self", el);
                }
                // The expression runs within PotentialAutoSave using the action's AutoSave
                // setting, and newVMRoot is self.
                using (new PotentialAutoSave(es, aa.AutoSave))
                    EcoServiceHelper.GetActionLanguageService(es).Evaluate(
                        newVMRoot, //Attach the new viewmodelclass to self using this instance
                        aa.ViewModelExecuteExpressionOnShow,
                        vars
                        );
            }
        }

    }
}
