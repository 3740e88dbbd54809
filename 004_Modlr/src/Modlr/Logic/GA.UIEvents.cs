using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.ModelLayer;
using Eco.Support;
using Eco.UmlRt;
using TelmeVan;

namespace Modlr.Logic
{
	/// <summary>
	/// GA answers the model's requests for UI (TelmeVan.IModlrUIEvents, registered in the space by
	/// InstallEcoSpace): the expression editors, the view model, action and style editors, the
	/// diagrams, pickers for fonts and colours.
	/// </summary>
	public partial class GA
	{
		/// <summary>
		/// Opens the OCL editor on an expression in the context of the named class ("" or null for
		/// none) and sets the edited expression when it changed.
		/// </summary>
		private static void EditExpression(string header, string className, OclEditorKind kind, string exp, Span vmContext, IClassifier expectedType, Action<string> setExp)
		{
			bool ok = true;
			var ctx = ModlrLogic.CheckModelAndReturnContext(className ?? "", ref ok, true);
			if (!ok || ctx == null)
				return;
			string result = ModlrLogic.BringUpOCLEditor(header, kind, exp ?? "", ctx, ctx.VariableList, expectedType, ctx.Classifier, vmContext, null);
			if (result != (exp ?? ""))
				setExp(result);
		}

		/// <summary>The class an action's own expressions run on: the acted-on class, or the root class of its view model.</summary>
		private static string ActionContextClassName(AbstractAction aa)
		{
			if (aa is ClassAction ca)
				return ca.ClassToPerformActionOn?.Name;
			if (aa is ContextAction cx)
				return cx.ViewModelContext?.Class?.Name;
			return null;
		}

		/// <summary>The class of the view model the action brings up: the context of its modal expressions.</summary>
		private static string BroughtUpClassName(AbstractAction aa)
		{
			return aa.BringUpViewModel?.Class?.Name;
		}

		public void BringUpOCLEditorForEnableExpression(AbstractAction aa)
		{
			EditExpression("Enable expression of " + aa.Name, ActionContextClassName(aa), OclEditorKind.ocl, aa.EnableExpression, (aa as ContextAction)?.ViewModelContext, null, v => aa.EnableExpression = v);
		}

		public void BringUpOCLEditorForExecuteExpression(AbstractAction aa)
		{
			EditExpression("Execute expression of " + aa.Name, ActionContextClassName(aa), OclEditorKind.action, aa.ExecuteExpression, (aa as ContextAction)?.ViewModelContext, null, v => aa.ExecuteExpression = v);
		}

		public void BringUpOCLEditorForExecuteRootObjectViewModel(AbstractAction aa)
		{
			EditExpression("Root object of the brought up view model", ActionContextClassName(aa), OclEditorKind.ocl, aa.ViewModelRootObjectExpression, (aa as ContextAction)?.ViewModelContext, null, v => aa.ViewModelRootObjectExpression = v);
		}

		public void BringUpOCLEditorForExecuteAfterModalOk(AbstractAction aa)
		{
			EditExpression("Execute after modal Ok", BroughtUpClassName(aa), OclEditorKind.action, aa.ViewModelExecuteExpressionAfterModalOk, aa.BringUpViewModel, null, v => aa.ViewModelExecuteExpressionAfterModalOk = v);
		}

		public void BringUpOCLEditorForOnShow(AbstractAction aa)
		{
			EditExpression("Execute when the view model is shown", BroughtUpClassName(aa), OclEditorKind.action, aa.ViewModelExecuteExpressionOnShow, aa.BringUpViewModel, null, v => aa.ViewModelExecuteExpressionOnShow = v);
		}

		public void BringUpOclEditorForViewModelOkEnableExpression(AbstractAction aa)
		{
			EditExpression("Modal Ok enable expression", BroughtUpClassName(aa), OclEditorKind.ocl, aa.ViewModelModalOkEnableExpression, aa.BringUpViewModel, null, v => aa.ViewModelModalOkEnableExpression = v);
		}

		/// <summary>The menu groups are edited in the action editor, on this action.</summary>
		public void BringUpEditMenuGroups(AbstractAction aa)
		{
			ModlrLogic.ShowActionEditor(GetCurrentEcoSpace(), null, aa);
		}

		public void BringUpActionsEditor(AbstractAction aa)
		{
			ModlrLogic.ShowActionEditorForAction(GetCurrentEcoSpace(), aa);
		}

		public void BringUpOCLEditorForEnableExpression(AccessGroup ag)
		{
			EditExpression("Enable expression of access group " + ag.Name, null, OclEditorKind.ocl, ag.EnableExpression, null, null, v => ag.EnableExpression = v);
		}

		public void BringUpOCLEditorForVisibleExpression(AccessGroup ag)
		{
			EditExpression("Visible expression of access group " + ag.Name, null, OclEditorKind.ocl, ag.VisibleExpression, null, null, v => ag.VisibleExpression = v);
		}

		public void BringUpOCLEditorForViewEnableExpression(AccessGroup ag)
		{
			EditExpression("View enable expression of access group " + ag.Name, null, OclEditorKind.ocl, ag.ViewEnableExpression, null, null, v => ag.ViewEnableExpression = v);
		}

		public void BringUpAccessGroupsEditorForAction(AbstractAction aa)
		{
			ModlrLogic.ShowAccessGroupsEditor(GetCurrentEcoSpace());
		}

		public void BringUpMainAccessGroupEditor()
		{
			ModlrLogic.ShowAccessGroupsEditor(GetCurrentEcoSpace());
		}

		public void ShowViewModelContext(AbstractAction aa)
		{
			Span span = (aa as ContextAction)?.ViewModelContext;
			if (span != null)
				ModlrLogic.ShowViewModelEditor(span, "");
		}

		public void ShowViewModelBringUp(AbstractAction aa)
		{
			if (aa.BringUpViewModel != null)
				ModlrLogic.ShowViewModelEditor(aa.BringUpViewModel, "");
		}

		public void ShowActionUsage(AbstractAction aa)
		{
			ModlrLogic.OnShowActionUsage?.Invoke(GetCurrentEcoSpace(), aa);
		}

		/// <summary>
		/// The snippet's parts, with each replacer's Match replaced by its UserValue, go to the
		/// clipboard (as Modlr data and as text): pasting them puts them into the model.
		/// </summary>
		public void ApplySnippetApplyButtonPressed(Snippet snippet)
		{
			StringBuilder sb = new StringBuilder();
			foreach (SnippetPart part in snippet.SnippetParts)
			{
				string content = part.Content ?? "";
				foreach (Replacer r in snippet.Replacers)
					if (!string.IsNullOrEmpty(r.Match))
						content = content.Replace(r.Match, r.UserValue ?? "");
				sb.Append(content);
			}
			System.Windows.Forms.DataObject data = new System.Windows.Forms.DataObject();
			data.SetData(SnippetPart.ModlrClipContent, sb.ToString());
			data.SetText(sb.ToString());
			System.Windows.Forms.Clipboard.SetDataObject(data, true);
		}

		public void BringUpOCLPSEdit(CriteriaForServerSideExecute crit)
		{
			EditExpression("Persistent storage OCL", crit.Span?.Class?.Name, OclEditorKind.ps, crit.PSOcl, crit.Span, null, v => crit.PSOcl = v);
		}

		public void BringUpPreEALEdit(CriteriaForServerSideExecute crit)
		{
			EditExpression("Execute before", crit.Span?.Class?.Name, OclEditorKind.action, crit.PreEAL, crit.Span, null, v => crit.PreEAL = v);
		}

		public void ShowViewModelEditor(Span span)
		{
			ModlrLogic.ShowViewModelEditor(span, "");
		}

		/// <summary>
		/// Brings up the expression editor for the action's expression named typetocheck (the name of
		/// its property, e.g. EnableExpression); false when the action has no such expression.
		/// </summary>
		public bool CheckExp(AbstractAction act, string typetocheck)
		{
			var prop = typeof(AbstractAction).GetProperty(typetocheck ?? "");
			if (prop == null || prop.PropertyType != typeof(string) || !prop.CanWrite)
				return false;
			bool modal = typetocheck.StartsWith("ViewModelExecuteExpression") || typetocheck == "ViewModelModalOkEnableExpression";
			EditExpression(typetocheck + " of " + act.Name, modal ? BroughtUpClassName(act) : ActionContextClassName(act),
				typetocheck.Contains("Execute") ? OclEditorKind.action : OclEditorKind.ocl, (string)prop.GetValue(act), modal ? act.BringUpViewModel : (act as ContextAction)?.ViewModelContext, null, v => prop.SetValue(act, v));
			return true;
		}

		public void BringUpOCLEditorForViewModelColumnMainExp(Column col)
		{
			Span span = col.Span ?? col.OwningNesting?.Span;
			string className = col.OwningNesting != null ? col.OwningNesting.Class?.Name : span?.Class?.Name;
			EditExpression("Expression of column " + col.Name, className, OclEditorKind.ocl, col.Expression, span, null, v => col.Expression = v);
		}

		public void BringUpFontDefinition(StyleFontProperties aStyleFontProperties)
		{
			var style = System.Drawing.FontStyle.Regular;
			if (aStyleFontProperties.Bold) style |= System.Drawing.FontStyle.Bold;
			if (aStyleFontProperties.Italic) style |= System.Drawing.FontStyle.Italic;
			if (aStyleFontProperties.Underline) style |= System.Drawing.FontStyle.Underline;
			if (aStyleFontProperties.Strikethrough) style |= System.Drawing.FontStyle.Strikeout;
			using (var dialog = new System.Windows.Forms.FontDialog())
			{
				dialog.Font = new System.Drawing.Font(string.IsNullOrEmpty(aStyleFontProperties.FontFamily) ? "Segoe UI" : aStyleFontProperties.FontFamily, aStyleFontProperties.Size > 0 ? (float)aStyleFontProperties.Size : 12f, style);
				if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
					return;
				aStyleFontProperties.FontFamily = dialog.Font.FontFamily.Name;
				aStyleFontProperties.Size = dialog.Font.Size;
				aStyleFontProperties.Bold = dialog.Font.Bold;
				aStyleFontProperties.Italic = dialog.Font.Italic;
				aStyleFontProperties.Underline = dialog.Font.Underline;
				aStyleFontProperties.Strikethrough = dialog.Font.Strikeout;
			}
		}

		public void BringUpColorDefinition(object sender, StyleColorProperties aStyleColorProperties)
		{
			int? current = (aStyleColorProperties.A << 24) | (aStyleColorProperties.R << 16) | (aStyleColorProperties.G << 8) | aStyleColorProperties.B;
			int? picked;
			ThemeColorPick(current, out picked);
			if (picked == null || picked == current)
				return;
			System.Drawing.Color c = System.Drawing.Color.FromArgb(picked.Value);
			aStyleColorProperties.A = c.A;
			aStyleColorProperties.R = c.R;
			aStyleColorProperties.G = c.G;
			aStyleColorProperties.B = c.B;
		}

		/// <summary>The colour dialog on the current colour (ARGB); updatedColor is the picked one, or the current one when cancelled.</summary>
		public void ThemeColorPick(int? theCurrentColor, out int? updatedColor)
		{
			updatedColor = theCurrentColor;
			using (var dialog = new System.Windows.Forms.ColorDialog { FullOpen = true })
			{
				if (theCurrentColor != null)
					dialog.Color = System.Drawing.Color.FromArgb(theCurrentColor.Value);
				if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					updatedColor = dialog.Color.ToArgb();
			}
		}

		public void ShowModlrAutoClassDiagram(Class c)
		{
			ModlrLogic.ShowAutoClassDiagram(GetCurrentEcoSpace(), c, null, "");
		}

		public void SelectInObjectInspectorAndTree(object me)
		{
			ModlrLogic.OnSelectedElementChanged?.Invoke(me);
		}

		/// <summary>Makes the AutoForms (view models and actions from the classes) again, or drops them.</summary>
		public void AutoFormsRefresh(bool updateNotDrop)
		{
			var es = GetCurrentEcoSpace();
			Eco.Modlr.ModelEditor.NoUI.ViewModelBasedAutoForms.CleanAwayExistingAutoForms(es);
			if (updateNotDrop)
				Eco.Modlr.ModelEditor.NoUI.ViewModelBasedAutoForms.CreateAutoFormsAndActions(es);
		}

		public void ShowAbstractDiagram(AbstractDiagram diag)
		{
			var es = GetCurrentEcoSpace();
			if (diag is AttributeStateDiagram sd)
				ModlrLogic.OnShowStateDiagram?.Invoke(es, sd.StateMachine, sd.Attribute, "");
			else if (diag is MdrSuper m)
				ModlrLogic.HandleStandardNavigationForObject(es, m, "");
		}

		public PlacedClass PlaceClassOnDiagram(Diagram diagram, Class theclass, int x, int y)
		{
			PlacedClass pc = new PlacedClass(GetCurrentEcoSpace());
			pc.Class = theclass;
			pc.x = x;
			pc.y = y;
			pc.Diagram = diagram;
			return pc;
		}

		/// <summary>A new String attribute named State (numbered when taken) on the class, for a state machine.</summary>
		public Eco.ModelLayer.Attribute AddStateAttribute(Class onclass)
		{
			var es = GetCurrentEcoSpace();
			var a = new Eco.ModelLayer.Attribute(es);
			string name = "State";
			for (int i = 2; onclass.Feature.OfType<Feature>().Any(f => f.Name == name); i++)
				name = "State" + i;
			a.Name = name;
			a.AttributeType = "String";
			a.Owner = onclass;
			return a;
		}

		/// <summary>The AutoForm becomes a view model of its own (no longer remade with the AutoForms); it is the one returned.</summary>
		public Span AdoptViewModelToWorkOn(Span autoform)
		{
			Eco.Modlr.ModelEditor.NoUI.ViewModelBasedAutoForms.AdoptViewModelAndDeAutoFormIt(GetCurrentEcoSpace(), autoform);
			return autoform;
		}

		/// <summary>The action's icon is picked in the action editor.</summary>
		public void BringUpPickMaterialDesignIconForAction(AbstractAction aa)
		{
			ModlrLogic.ShowActionEditorForAction(GetCurrentEcoSpace(), aa);
		}

		public void ShowStylesInModel(Span span)
		{
			ModlrLogic.ShowStylesInModel(GetCurrentEcoSpace());
		}

		public void ShowPickStyle(Column c)
		{
			ModlrLogic.ShowPickStyle(c);
		}

		/// <summary>A placing container's design style is one of the styles in the model.</summary>
		public void ShowPickDesignStyle(PlacingContainer pc)
		{
			ModlrLogic.ShowStylesInModel(GetCurrentEcoSpace());
		}

		public void BringUpOCLEditorForSpanValidationRule(SpanValidationRule spanValidationRuleToWorkOn)
		{
			var rule = spanValidationRuleToWorkOn;
			EditExpression("Validation rule " + rule.Name, rule.Span?.Class?.Name, OclEditorKind.ocl, rule.Expression, rule.Span, null, v => rule.Expression = v);
		}

		/// <summary>
		/// The OCL editor on an expression of a view model, in the context of aClassName; the result
		/// goes back through currentExpression and to onOkAction.
		/// </summary>
		public void BringUpMultiPurpViewModelEditExpression(Span CurrentSpan, String header, String aClassName, List<String> expressionToGetContext, OclEditorKind oclEditorKind, ref String currentExpression, Boolean boolexpected, Boolean stringexpected, Boolean singleModelObjectExpected, Boolean isSpanExpressionWithNoRoot, Action<string> onOkAction)
		{
			bool ok = true;
			var ctx = ModlrLogic.CheckModelAndReturnContext(isSpanExpressionWithNoRoot ? "" : aClassName ?? "", ref ok, true);
			if (!ok || ctx == null)
				return;
			IClassifier expected = boolexpected ? ctx.TypeSystem.GetClassifierByName("Boolean") : stringexpected ? ctx.TypeSystem.GetClassifierByName("String") : null;
			currentExpression = ModlrLogic.BringUpOCLEditor(header, oclEditorKind, currentExpression ?? "", ctx, ctx.VariableList, expected, ctx.Classifier, CurrentSpan, onOkAction);
		}

		public void BringUpEditVariable(SpanVariable spanVariableToWorkOn)
		{
			string typeName = Microsoft.VisualBasic.Interaction.InputBox("Type of variable " + spanVariableToWorkOn.Name, "Variable", spanVariableToWorkOn.TypeName ?? "");
			if (!string.IsNullOrEmpty(typeName))
				spanVariableToWorkOn.TypeName = typeName;
		}

		public void BringUpOneSpanValidationDialog(SpanValidationRule sv)
		{
			string message = Microsoft.VisualBasic.Interaction.InputBox("Message when the rule fails", "Validation rule " + sv.Name, sv.Message ?? "");
			if (!string.IsNullOrEmpty(message))
				sv.Message = message;
			BringUpOCLEditorForSpanValidationRule(sv);
		}

		public void OpenBestEditor(MdrSuper super, string optionalFilter)
		{
			if (super is Span span)
				ModlrLogic.ShowViewModelEditor(span, optionalFilter);
			else if (super is AbstractAction aa)
				ModlrLogic.ShowActionEditorForAction(GetCurrentEcoSpace(), aa);
			else
				ModlrLogic.HandleStandardNavigationForObject(GetCurrentEcoSpace(), super, optionalFilter);
		}
	}
}
