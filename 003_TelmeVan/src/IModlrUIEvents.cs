namespace TelmeVan
{
	using System;
	using System.Collections.Generic;
	using Eco.ModelLayer;
	using Eco.Support;

	/// <summary>
	/// act as callback from business logic layer to presentation layer 
	/// </summary>
	public interface IModlrUIEvents
	{
		void BringUpOCLEditorForEnableExpression(AbstractAction aa);

		void BringUpOCLEditorForExecuteExpression(AbstractAction aa);

		void BringUpOCLEditorForExecuteRootObjectViewModel(AbstractAction aa);

		void BringUpOCLEditorForExecuteAfterModalOk(AbstractAction aa);

		void BringUpOCLEditorForOnShow(AbstractAction aa);

		void BringUpEditMenuGroups(AbstractAction aa);

		void BringUpOclEditorForViewModelOkEnableExpression(AbstractAction aa);

		/// <summary>
		/// Overloads of the AbstractAction version that take an AccessGroup instead.
		/// </summary>
		void BringUpOCLEditorForEnableExpression(AccessGroup ag);

		void BringUpOCLEditorForVisibleExpression(AccessGroup ag);

		void BringUpOCLEditorForViewEnableExpression(AccessGroup ag);

		void BringUpAccessGroupsEditorForAction(AbstractAction aa);

		void BringUpMainAccessGroupEditor();

		void ShowViewModelContext(AbstractAction aa);

		void ShowViewModelBringUp(AbstractAction aa);

		void ShowActionUsage(AbstractAction aa);

		void ApplySnippetApplyButtonPressed(Snippet snippet);

		void BringUpOCLPSEdit(CriteriaForServerSideExecute crit);

		void BringUpPreEALEdit(CriteriaForServerSideExecute crit);

		/// <summary>
		/// This is the point of showing and editing viewmodels
		/// </summary>
		void ShowViewModelEditor(Span span);

		/// <summary>
		/// This is the point of deciding which parent and expression editor to bring up for the action
		/// Role note: hidden method responsibility: has UI role to ask for which const to add. looks for playing const to add to ViewModel expression.
		/// </summary>
		bool CheckExp(AbstractAction act, string typetocheck);

		void BringUpOCLEditorForViewModelColumnMainExp(Column col);

		void BringUpFontDefinition(StyleFontProperties aStyleFontProperties);

		void BringUpColorDefinition(object sender, StyleColorProperties aStyleColorProperties);

		void ShowModlrAutoClassDiagram(Class c);

		void SelectInObjectInspectorAndTree(object me);

		void AutoFormsRefresh(bool updateNotDrop);

		void ShowAbstractDiagram(AbstractDiagram diag);

		/// <summary>
		/// The implementation creates the placement and gives it back, so the caller can keep
		/// working with it.
		/// </summary>
		PlacedClass PlaceClassOnDiagram(Diagram diagram, Class theclass, int x, int y);

		Eco.ModelLayer.Attribute AddStateAttribute(Class onclass);

		/// <summary>
		/// The returned Span may not be the one passed in, so callers should carry on with the
		/// return value.
		/// </summary>
		Span AdoptViewModelToWorkOn(Span autoform);

		void BringUpPickMaterialDesignIconForAction(AbstractAction aa);

		void BringUpActionsEditor(AbstractAction aa);

		void ShowStylesInModel(Span span);

		void ShowPickStyle(Column c);

		void ShowPickDesignStyle(PlacingContainer pc);

		/// <summary>
		/// The colour is passed in and handed back separately; null is allowed both ways.
		/// </summary>
		void ThemeColorPick(int? theCurrentColor, out int? updatedColor);

		void BringUpOCLEditorForSpanValidationRule(SpanValidationRule spanValidationRuleToWorkOn);

		/// <summary>
		/// The expression is passed by ref so the editor can change it in place; onOkAction gives a
		/// second way to hand back the chosen text.
		/// </summary>
		void BringUpMultiPurpViewModelEditExpression(Span CurrentSpan, String header, String aClassName, List<String> expressionToGetContext, OclEditorKind oclEditorKind, ref String currentExpression, Boolean boolexpected, Boolean stringexpected, Boolean singleModelObjectExpected, Boolean isSpanExpressionWithNoRoot,Action<string> onOkAction);

		void BringUpEditVariable(SpanVariable spanVariableToWorkOn);

		void BringUpOneSpanValidationDialog(SpanValidationRule sv);

		void OpenBestEditor(Eco.ModelLayer.MdrSuper super, string optionalFilter);

	}
}
