/*
 * Declares the user-interface callbacks that other code calls with a model element to open an
 * editor, dialog or view for it. Most members return nothing and take the element they act on. A
 * few hand back a result instead: a bool, a newly placed or adopted element, an out color, or a
 * ref expression together with a callback.
 */
using Eco.ModelLayer;
using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace TelmeVan
{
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
		/// This overload shares its name with the AbstractAction version above, so the compiler
		/// picks between them by argument type. A null literal argument is ambiguous without a
		/// cast.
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
		void ShowViewModelEditor(Span span);
		bool CheckExp(AbstractAction act, String typetocheck);

		void BringUpOCLEditorForViewModelColumnMainExp(Eco.ModelLayer.Column col);

		void BringUpFontDefinition(StyleFontProperties aStyleFontProperties);
		void BringUpColorDefinition(object sender, StyleColorProperties aStyleColorProperties);

		void ShowModlrAutoClassDiagram(Eco.ModelLayer.Class c);

		void SelectInObjectInspectorAndTree(Object me);
		void AutoFormsRefresh(Boolean updateNotDrop);
		void ShowAbstractDiagram(AbstractDiagram diag);
		/// <summary>
		/// The caller gets the placement object back rather than just the class, and x and y are
		/// plain ints with no range enforced here.
		/// </summary>
		PlacedClass PlaceClassOnDiagram(Diagram diagram, Eco.ModelLayer.Class theclass, int x, int y);
		Eco.ModelLayer.Attribute AddStateAttribute(Eco.ModelLayer.Class onclass);
		TelmeVan.Span AdoptViewModelToWorkOn(Span autoform);
		void BringUpPickMaterialDesignIconForAction(AbstractAction aa);
		void BringUpActionsEditor(AbstractAction aa);
		void ShowStylesInModel(Span span);
		void ShowPickStyle(Column c);
		/// <summary>
		/// An implementer must assign updatedColor on every return path because it is an out
		/// parameter. Both values are nullable, so null is a legal "no color" in and out.
		/// </summary>
		void ThemeColorPick(int? theCurrentColor, out int? updatedColor);
		void BringUpOCLEditorForSpanValidationRule(SpanValidationRule spanValidationRuleToWorkOn);
		/// <summary>
		/// The result can come back two ways: through the ref string once the call returns, and
		/// through onOkAction, which an implementer may invoke at any time. The caller must pass an
		/// assigned variable for currentExpression.
		/// </summary>
		void BringUpMultiPurpViewModelEditExpression(
				Span CurrentSpan, String header,
				String aClassName,
				List<String> expressionToGetContext,
				Eco.Support.OclEditorKind oclEditorKind, ref string currentExpression,
				bool boolexpected, bool stringexpected, bool singleModelObjectExpected,
				bool isSpanExpressionWithNoRoot,
				Action<string> onOkAction);
		void BringUpEditVariable(SpanVariable spanVariableToWorkOn);
		void BringUpOneSpanValidationDialog(SpanValidationRule sv);

	}
}
