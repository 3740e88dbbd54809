using Eco.Services;
using Eco.Support;
using Eco.Modlr.ModelEditor.Logic;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Property-sheet adapter for an action: the settings all action kinds share, the expressions
	/// edited in the OCL editor with the action's own context, tagged values and tag extensions.
	/// </summary>
	public class ActionWrapper : EcoObjectWrapper, IHasStaticContext
	{
		private readonly AbstractAction _action;

		public ActionWrapper(AbstractAction act, NotifyChangedObject notifyChanged)
			: base(act, notifyChanged)
		{
			_action = act;
			AddDefaultPropertyDescriptor("Name", "Misc", act);
			AddDefaultPropertyDescriptor("Presentation", "Misc", act);
			AddDefaultPropertyDescriptor("MenuGroup", "Misc", "self.MenuGroup.Name", act);
			AddDefaultPropertyDescriptor("ViewModel", "Misc", "self.BringUpViewModel.Name", act);
			AddDefaultPropertyDescriptor("ViewModelIsModal", "Misc", act);
			AddDefaultPropertyDescriptor("ViewModelIsPopUp", "Misc", act);
			AddPropertyDescriptor(new EcoDefaultPropertyDescriptor("EnableExpression", "Expressions", "self.EnableExpression", act, new NotifyChanged(NotifyChanged)) { Editor = new OclEditorWakeup_Modlr_bool() });
			AddDefaultPropertyDescriptor("ExecuteExpression", "Expressions", "self.ExecuteExpression", act);
			AddPropertyDescriptor(new TaggedValuesDescriptor(act, "Misc", new NotifyChanged(NotifyChanged), TaggableEnum.Action));
			AddTagExtensionWrappers(act, new NotifyChanged(NotifyChanged));
		}

		/// <summary>The context the action's expressions run in (its class, view model or none) with their variables.</summary>
		IStaticContext IHasStaticContext.GetStaticContext()
		{
			var details = ActionDefHelper.GetDetailsForOCLEvaluation(_action, OclEditorKind.action, false, false, false, null, false, false);
			if (details == null)
				return new StaticContextProviderForClass("");
			details.Context.SetVariableList(details.Variables);
			return details.Context;
		}
	}
}
