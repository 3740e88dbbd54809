/*
 * Works out how the OCL editor is set up for an action's expressions and checks actions for
 * warnings of one kind. GetDetailsForOCLEvaluation picks a type-system context, a variable list,
 * an expected result type and a self classifier, based on the action's subtype and on which flag
 * names the expression being edited. HandleOCLEditorForAllActions passes those details to the
 * editor and writes the edited text back. CheckExp runs the action warning check and looks for one
 * filter tag.
 */
using System;
using System.Collections.Generic;

using Eco.Modlr.ModelEditor.Logic;
using Eco.Services;
using Eco.ObjectRepresentation;
using Modlr.Logic;
using Modlr.ModelEditor.Wrappers;
using Eco.UmlRt;
using TelmeVan;
using Eco.Support;
using Eco.ModelLayer;
using System.Windows;

namespace Eco.Modlr.ModelEditor.Logic {
  public class ActionDefHelper {
    public static void HandleOCLEditorForAllActions(AbstractAction aa, ref string currentExpression, OclEditorKind oclEditorKind, bool boolexpected, bool isViewModelRootObjectExpression,
    bool isExpressionAfterModalOk, bool isOnShowExpression, bool isModalOkEnableExp,
    Action<String> onOkAction) {

      // A null result means the model could not be checked; the editor is then not shown and
      // currentExpression keeps its old text.
      var details = GetDetailsForOCLEvaluation(aa, oclEditorKind, boolexpected, isViewModelRootObjectExpression, isExpressionAfterModalOk, null, isOnShowExpression, isModalOkEnableExp);
      Span optionalVmContext = null;
      if(aa is ContextAction)
        optionalVmContext = (aa as ContextAction).ViewModelContext;
      if(details != null) {
        // The editor's return value replaces the caller's expression through the ref parameter.
        currentExpression = ModlrLogic.BringUpOCLEditor(aa.Presentation, details.OclEditorKind, currentExpression, details.Context, details.Variables, details.ExpectedType, details.Contextclassifier, optionalVmContext, onOkAction);
      }
    }
    public static DetailsForOCLEvalution GetDetailsForOCLEvaluation(AbstractAction aa, OclEditorKind oclEditorKind, bool boolexpected, bool isViewModelRootObjectExpression,
      bool isExpressionAfterModalOk,ITypeSystemService optionaltss,bool isOnShowExpression, bool isModalOkEnableExp) 
      {
      string contextObjectClassName = "";
      IModifiableVariableList vars = null;
      IModifiableVariableList vmMR = null;
      IModifiableVariableList currentVars = null;
      bool ok = true;
      StaticContextProviderForClass cp = null;
      StaticContextProviderForClass cpofMR = null;
      IClassifier expectedtype = null;
      bool isstaticContext = false;
      // A context with no class name is fetched first, so a type system service exists for the
      // class-specific lookups below.
      cp = ModlrLogic.CheckModelAndReturnContext_Efficient("", optionaltss, ref ok);
      if (optionaltss == null) {
        if (ok) {
          optionaltss = cp.TypeSystemService;
        } else return null;

      }



      // These three flags edit expressions that relate to the view model the action brings up, so
      // that view model's class becomes a second context.
      if (isViewModelRootObjectExpression | isExpressionAfterModalOk|isOnShowExpression) {
        if (aa.BringUpViewModel != null && aa.BringUpViewModel.Class!=null) {
          contextObjectClassName = aa.BringUpViewModel.Class.Name;
          cpofMR = ModlrLogic.CheckModelAndReturnContext_Efficient(contextObjectClassName, optionaltss, ref ok);

          if (isViewModelRootObjectExpression) {
            // A root-object expression must yield an instance of the brought-up view model's
            // class.
            expectedtype = cpofMR.Classifier;
          }
          else if(isExpressionAfterModalOk) {
            vmMR = SpanDefErrorHelper.FillVariables(cpofMR, aa.BringUpViewModel, null);
          }
          else if (isOnShowExpression) {
            // For an on-show expression both sides are needed: the brought-up view model's
            // variables and the sender's, either the context action's view model or the class
            // action's class as self.
            vmMR = SpanDefErrorHelper.FillVariables(cpofMR, aa.BringUpViewModel, null);
            if (aa is ContextAction && (aa as ContextAction).ViewModelContext != null)
              currentVars = SpanDefErrorHelper.FillVariables(cpofMR, (aa as ContextAction).ViewModelContext, null);
            else if (aa is ClassAction && (aa as ClassAction).ClassToPerformActionOn != null) {
              currentVars = SpanDefErrorHelper.AddSenderSelfVariable(cpofMR, (aa as ClassAction).ClassToPerformActionOn);
            }
          }

        }
      }

      // Except for the modal-OK enable expression, the main context follows the action's subtype.
      if(!isModalOkEnableExp) {
        if(aa is ClassAction) {
          if((aa as ClassAction).ClassToPerformActionOn != null) {
            contextObjectClassName = (aa as ClassAction).ClassToPerformActionOn.Name;
            cp = ModlrLogic.CheckModelAndReturnContext_Efficient(contextObjectClassName, optionaltss, ref ok);

            if((aa as ClassAction).IsDragAction && (aa as ClassAction).DraggedArgumentClass != null) {
              vars = SpanDefErrorHelper.AddDragVariable(cp, (aa as ClassAction).DraggedArgumentClass);
            }
          }
        }
        else if(aa is ContextAction) {
          if((aa as ContextAction).ViewModelContext != null && (aa as ContextAction).ViewModelContext.Class != null) {
            contextObjectClassName = (aa as ContextAction).ViewModelContext.Class.Name;
            // The variables come from the context view model, but cp is still the classless
            // context from the first lookup.
            vars = SpanDefErrorHelper.FillVariables(cp, (aa as ContextAction).ViewModelContext, null);

            if(isViewModelRootObjectExpression | isExpressionAfterModalOk) {




              // A view model that needs no root object gives a static context, so no self
              // classifier is passed later.
              isstaticContext = !(aa as ContextAction).ViewModelContext.RequiresRootObject;
            }
          }
        }
        else if(aa is GlobalAction) {
        }
      }
      // Because && binds tighter than |, this reads as BringUpViewModel != null &&
      // (isOnShowExpression | isModalOkEnableExp).
      if(aa.BringUpViewModel != null && isOnShowExpression | isModalOkEnableExp) {
        isstaticContext = !aa.BringUpViewModel.RequiresRootObject;
      }
      if(isViewModelRootObjectExpression && aa is GlobalAction) {
        isstaticContext = true;
      }
      // Falls back to the classless context when no class context was set above.
      if(cp == null) {
        cp = ModlrLogic.CheckModelAndReturnContext_Efficient("", optionaltss, ref ok);
      }

      if(!ok) return null;

      if(isModalOkEnableExp && aa.BringUpViewModel != null) {
        vars = SpanDefErrorHelper.FillVariables(cp, aa.BringUpViewModel, null);
      }

      // If a root-object expression also expects a Boolean, this overrides the classifier set
      // earlier.
      if(boolexpected && cp != null)
        expectedtype = cp.TypeSystem.GetClassifierByType(typeof(Boolean));

      IClassifier contextclassifier = null;

      StaticContextProviderForClass cpmr = null;
      // An on-show expression is evaluated against the brought-up view model's class, so its
      // context replaces the action's.
      if(isOnShowExpression && cpofMR != null) {
        cpmr = cp;
        cp = cpofMR;
      }

      if(cp != null && !isstaticContext)
        contextclassifier = cp.StaticUmlType;

      //add vModalResult_ variables
      if(isExpressionAfterModalOk && vmMR != null) {
        if(vars == null)
          vars = cp.VariableFactoryService.CreateVariableList();

        foreach(IExternalVariable var in vmMR) {
          if(var.Name == "selfVM")//ignore selfVM
            continue;
          vars.Add("vModalResult_" + var.Name, cp.VariableFactoryService.CreateVariable(var.StaticUmlType));
        }
        //add selfVM for class actions
        if(aa is ClassAction) {
          // Class actions get selfVM typed as a view model reference, in place of the one skipped
          // above.
          vars.Add("selfVM", cp.VariableFactoryService.CreateVariable(typeof(ViewModelReferenceType)));
        }
      }

      //add currentVars variables as vSender_ variables
      if(isOnShowExpression && vmMR != null) {
        // For on-show expressions the list is replaced, so any drag or context variables gathered
        // earlier are dropped, and sender variables are added to the brought-up list itself.
        vars =vmMR;
        if(vars != null && currentVars != null) {


          foreach(IExternalVariable var in currentVars) {
            vars.Add("vSender_" + var.Name, cp.VariableFactoryService.CreateVariable(var.StaticUmlType));
          }
        }
      }





      return new DetailsForOCLEvalution() { OclEditorKind = oclEditorKind, Context = cp, Variables = vars, ExpectedType = expectedtype, Contextclassifier = contextclassifier };
    }

    /// <summary>
    /// Returns false as soon as one warning carries the given filter tag, and true when none does,
    /// including when there are no warnings.
    /// </summary>
    public static bool CheckExp(AbstractAction abs,string typeofaction) {
      ITypeSystemService tss;
      IEcoTypeSystem ts = ModlrLogic.ModelToTypeSystem(out tss);
      List<ActionDefError> warnings = ActionErrorHelper.UpdateWarnings(abs, tss, null);

      foreach(var source in warnings) {
        if(source.FilterTag == typeofaction)
          return false;
      }
      return true;
    }
  }
}
