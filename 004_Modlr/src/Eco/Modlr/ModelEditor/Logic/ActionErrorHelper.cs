/*
 * Checks the six expressions of an action by asking the model's type services for each one's type.
 * UpdateWarnings runs Check once per expression, with that expression's editor kind and flags.
 * Check turns a missing evaluation context, a typing exception, or a non-bool result where bool is
 * needed into an ActionDefError. Warnings accumulate in the caller's list, so the result lists
 * problems from every expression at once.
 */
using System;
using System.Collections.Generic;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using TelmeVan;

namespace Eco.Modlr.ModelEditor.Logic
{
    /// <summary>
    /// Checks an action's expressions against the model as its OCL editor would: each non-empty
    /// expression is typed in the context and with the variables ActionDefHelper gives it; one
    /// that cannot be typed, or that must be bool and is not, gives a warning tagged with the
    /// expression's name.
    /// </summary>
    public class ActionErrorHelper
    {
        /// <summary>
        /// Appends to the given list rather than clearing it, so calling twice with the same list
        /// repeats each warning. A null list starts a new one.
        /// </summary>
        public static List<ActionDefError> UpdateWarnings(AbstractAction action, ITypeSystemService tss, List<ActionDefError> warnings)
        {
            if (warnings == null)
                warnings = new List<ActionDefError>();
            // Only the two enable expressions pass boolExpected true. The trailing flags mark
            // which one expression is the root, after-modal-ok, on-show or modal-ok-enable
            // expression.
            Check(action, tss, warnings, "EnableExpression", action.EnableExpression, OclEditorKind.ocl, true, false, false, false, false);
            Check(action, tss, warnings, "ExecuteExpression", action.ExecuteExpression, OclEditorKind.action, false, false, false, false, false);
            Check(action, tss, warnings, "ViewModelRootObjectExpression", action.ViewModelRootObjectExpression, OclEditorKind.ocl, false, true, false, false, false);
            Check(action, tss, warnings, "ViewModelExecuteExpressionAfterModalOk", action.ViewModelExecuteExpressionAfterModalOk, OclEditorKind.action, false, false, true, false, false);
            Check(action, tss, warnings, "ViewModelExecuteExpressionOnShow", action.ViewModelExecuteExpressionOnShow, OclEditorKind.action, false, false, false, true, false);
            Check(action, tss, warnings, "ViewModelModalOkEnableExpression", action.ViewModelModalOkEnableExpression, OclEditorKind.ocl, true, false, false, false, true);
            return warnings;
        }

        private static void Check(AbstractAction action, ITypeSystemService tss, List<ActionDefError> warnings, string filterTag, string expression,
            OclEditorKind kind, bool boolExpected, bool isRoot, bool isAfterModalOk, bool isOnShow, bool isModalOkEnable)
        {
            if (string.IsNullOrWhiteSpace(expression))
                return;
            var details = ActionDefHelper.GetDetailsForOCLEvaluation(action, kind, boolExpected, isRoot, isAfterModalOk, tss, isOnShow, isModalOkEnable);
            if (details == null)
            {
                warnings.Add(new ActionDefError { FilterTag = filterTag, error = "Model issue: " + filterTag + " of " + action.Name + " cannot be checked", offender = action });
                return;
            }
            try
            {
                // Action-kind expressions are typed by the action-language service and all others
                // by the OCL service, in the context classifier and with the variables that
                // ActionDefHelper supplied.
                ITypeService typeService = kind == OclEditorKind.action ? details.Context.ActionLanguageTypeService : details.Context.OclTypeService;
                IClassifier type = typeService.ExpressionType(expression, details.Contextclassifier, true, details.Variables);
                // A null type counts as not bool, so an expression whose type cannot be found also
                // gives a warning.
                if (boolExpected && (type == null || type.ObjectType != typeof(bool)))
                    warnings.Add(new ActionDefError { FilterTag = filterTag, error = "The " + filterTag + " of " + action.Name + " does not evaluate to bool", offender = action });
            }
            catch (Exception ex)
            {
                warnings.Add(new ActionDefError { FilterTag = filterTag, error = "Invalid " + filterTag + " of " + action.Name + " " + ex.Message, offender = action });
            }
        }
    }
}
