using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Eco.ModelLayer;
using Eco.Modlr.ModelEditor;
using Eco.Modlr.ModelEditor.Diagrams;
using Eco.Modlr.ModelEditor.NoUI;
using Eco.NamedActions;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using TelmeVan;

namespace Modlr.Logic
{
	/// <summary>
	/// GA's Functions and Extras menus: the editors and windows (view models, actions, access groups,
	/// styles, find, rename, documentation, process diagram), code generation, auto forms, the
	/// experimental JSON edits, and the cross reference, snippet and expression submenus.
	/// </summary>
	public partial class GA
	{
		/// <summary>The expression kinds that change what they name (action language), for "Changed by".</summary>
		private static readonly HashSet<CrossrefUnderstoodExpressionEnum> _changingExpressionKinds = new HashSet<CrossrefUnderstoodExpressionEnum>
		{
			CrossrefUnderstoodExpressionEnum.ViewModel_ServerSidePreEAL,
			CrossrefUnderstoodExpressionEnum.AbstractAction_ExecuteExpression,
			CrossrefUnderstoodExpressionEnum.AbstractAction_ViewModelExecuteExpressionAfterModalOk,
			CrossrefUnderstoodExpressionEnum.AbstractAction_ViewModelExecuteExpressionOnShow,
			CrossrefUnderstoodExpressionEnum.Method_Body,
			CrossrefUnderstoodExpressionEnum.Attribute_DerivedSet,
			CrossrefUnderstoodExpressionEnum.Association_DerivationSet,
			CrossrefUnderstoodExpressionEnum.State_EntryBody,
			CrossrefUnderstoodExpressionEnum.State_ExitBody,
			CrossrefUnderstoodExpressionEnum.Transition_EffectBody,
		};

		static void A_ShowEAInfoWindow(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.EditProcess(Singleton.GetCurrentEcoSpace());
		}

		static void A_EditDocumentation(NamedObjectAction nac)
		{
			Class c = nac.ObjectToPerformActionOn?.AsObject as Class;
			nac.Enabled = c != null;
			if (nac.InitPass)
				return;
			if (ModlrLogic.OnDocumentation != null)
				ModlrLogic.OnDocumentation(Singleton.GetCurrentEcoSpace(), c);
			else
				NoteEditorWin.UpdateForModelDocumentation_Untyped(c, false);
		}

		/// <summary>Runs the host's code generation (ModlrLogic.CodeGeneratorCallback, set by the IDE's editor pane).</summary>
		static void A_GenerateCode(NamedObjectAction nac)
		{
			nac.Enabled = ModlrLogic.CodeGeneratorCallback != null;
			if (!nac.InitPass)
				ModlrLogic.CodeGeneratorCallback();
		}

		static void A_SpansDialog(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.ShowViewModelEditor();
		}

		static void A_ShowActionDef(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.ShowActionEditor(Singleton.GetCurrentEcoSpace());
		}

		static void A_ShowAccessGroupsEditor(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.ShowAccessGroupsEditor(Singleton.GetCurrentEcoSpace());
		}

		static void A_CreateRefreshAutoForms(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			ModlrLogic.LoadingAnimation(true);
			try
			{
				ViewModelBasedAutoForms.CreateAutoFormsAndActions(Singleton.GetCurrentEcoSpace());
			}
			finally
			{
				ModlrLogic.LoadingAnimation(false);
			}
		}

		static void A_DropAutoForms(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ViewModelBasedAutoForms.CleanAwayExistingAutoForms(Singleton.GetCurrentEcoSpace());
		}

		/// <summary>Offered on generated (AutoForm tagged) view models only.</summary>
		static void A_AdoptAutoForm(NamedObjectAction nac)
		{
			Span span = nac.ObjectToPerformActionOn.AsObject as Span;
			nac.AddToMenu = span != null && span.GetTaggedValueBool("AutoForm");
			if (!nac.InitPass)
				ViewModelBasedAutoForms.AdoptViewModelAndDeAutoFormIt(Singleton.GetCurrentEcoSpace(), span);
		}

		/// <summary>"Show autoform...": the selected model object in 038's generic object form.</summary>
		static void A_Debug(NamedObjectAction nac)
		{
			nac.Enabled = nac.ObjectToPerformActionOn != null;
			if (!nac.InitPass)
				Eco.ViewModel.WPF.AutoFormWPF.FactoryShow(nac.ObjectToPerformActionOn);
		}

		static void A_ConvertVMToDefaultOptOut(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				_ = ModlrLogic.ConvertAllViewModelsToDefaultOptOutAsync(Singleton.GetCurrentEcoSpace());
		}

		/// <summary>The designer's ViewModelPlan view over the view model (its plan is updated by Span.DoViewModelPlanUpdate).</summary>
		static void A_ViewModelPlan(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				new GenericModalViewModel(Singleton.GetCurrentEcoSpace(), "ViewModelPlan", nac.ObjectToPerformActionOn.AsObject as Span).DoModalDialogWithTransaction();
		}

		static void A_ShowStylesInModelEditor(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.ShowStylesInModel(Singleton.GetCurrentEcoSpace());
		}

		/// <summary>The bookmarks are kept on the start panel (the model's NorviRenStartSingleton); it is shown.</summary>
		static void A_ShowBookmarks(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.ShowNorviRenStartPanel(true);
		}

		static void A_FindInModel(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				FindInModel.BringUp(nac.PopulateProvidedTag as FrameworkElement);
		}

		static void A_EditAsJson_Span(NamedObjectAction nac)
		{
			EditAsJson(nac, "TajsonInformationVibeForViewModel", false);
		}

		static void A_EditAsJson_Class(NamedObjectAction nac)
		{
			EditAsJson(nac, "TajsonInformationVibeForClass", false);
		}

		static void A_EditAsJson_StateMachine(NamedObjectAction nac)
		{
			EditAsJson(nac, "TajsonInformationVibeForStateMachine", false);
		}

		/// <summary>Everything on the diagram as JSON; what is edited or added is merged back.</summary>
		static void A_Diagram_JsonExportImport(NamedObjectAction nac)
		{
			EditAsJson(nac, "TajsonInformationVibe", true);
		}

		/// <summary>
		/// The object as JSON through the designer's view model (as VibeUIDesign sends it), shown for
		/// editing; on Ok the edited JSON is applied back to the object (merged when merge).
		/// </summary>
		private static void EditAsJson(NamedObjectAction nac, string viewModelName, bool merge)
		{
			if (nac.InitPass)
				return;
			var es = Singleton.GetCurrentEcoSpace();
			IEcoObject root = nac.ObjectToPerformActionOn.AsObject as IEcoObject;
			string json = JsonHierarchyImportExport.JsonHierarchyStringFromViewModelAndRootObject(viewModelName, root, es, false);
			string edited = EditText("Edit as Json - " + viewModelName, json);
			if (edited != null && edited != json)
				JsonHierarchyImportExport.ApplyOneObjectRecurse(edited, nac.ObjectToPerformActionOn, viewModelName, merge);
		}

		/// <summary>A text window over text; the edited text on Ok, null on Cancel.</summary>
		private static string EditText(string title, string text)
		{
			using (var form = new System.Windows.Forms.Form { Text = title, Width = 800, Height = 600 })
			{
				var textBox = new System.Windows.Forms.TextBox { Multiline = true, ScrollBars = System.Windows.Forms.ScrollBars.Both, Dock = System.Windows.Forms.DockStyle.Fill, Text = text };
				var ok = new System.Windows.Forms.Button { Text = "Ok", DialogResult = System.Windows.Forms.DialogResult.OK, Dock = System.Windows.Forms.DockStyle.Bottom };
				form.Controls.Add(textBox);
				form.Controls.Add(ok);
				form.AcceptButton = ok;
				return form.ShowDialog() == System.Windows.Forms.DialogResult.OK ? textBox.Text : null;
			}
		}

		/// <summary>
		/// The view model run in a prototype of the model: its query plan is executed and what it
		/// fetched (ViewModel.QueryPlanFeedback) is shown.
		/// </summary>
		static void A_QueryPlan(NamedObjectAction nac)
		{
			if (nac.InitPass)
				return;
			Span span = nac.ObjectToPerformActionOn.AsObject as Span;
			var running = Eco.Modlr.ModelEditor.Logic.ModlrRunStuff.PrototypeRunGetNewRunningModelEcoSpace(Singleton.GetCurrentEcoSpace(), ModlrLogic.GetLoadedFilePath(), false);
			if (running == null)
				return;
			try
			{
				running.Active = true;
				running.Init();
				var vm = ViewModelHelper.CreateFromViewModel(span.RuntimeName, running, null, false).ViewModelClass.ViewModel;
				vm.ExecuteQueryPlan();
				EditText("QueryPlan - " + span.Name, vm.DebugInfoAboutQueryPlans());
			}
			finally
			{
				running.Active = false;
			}
		}

		static void A_UsedByCrossRef(NamedObjectAction nac)
		{
			CrossRefSubMenu(nac, u => true);
		}

		static void A_ChangedByCrossRef(NamedObjectAction nac)
		{
			CrossRefSubMenu(nac, u => _changingExpressionKinds.Contains(u.CrossrefUnderstoodExpression));
		}

		/// <summary>
		/// The users (from the cross reference index of the last indexing run) of the selected
		/// element that pass filter, as a submenu; picking one shows the user where it is drawn.
		/// </summary>
		private static void CrossRefSubMenu(NamedObjectAction nac, Func<CrossRefUser, bool> filter)
		{
			if (!nac.InitPass)
				return;
			string id = ModlrLogic.ResolveToIdFromModelElement(nac.ObjectToPerformActionOn);
			List<CrossRefUser> users = (id == "" ? null : ModlrLogicCrossRef.GetCrossRefUsersFromIdEvenIfOldIndex(id)) ?? new List<CrossRefUser>();
			nac.InitSubMenuList();
			int i = 0;
			foreach (CrossRefUser u in users.Where(filter))
			{
				IObject user = ModlrLogic.ResolveToModelElementFromId(u.UsingObjectId);
				if (user != null)
					nac.SubMenuActions.Add(SubAction(u.MessageContext ?? user.DefaultStringRepresentation, user, (i++).ToString("0000"), A_ShowObjectWhereDrawn));
			}
			nac.Enabled = nac.SubMenuActions.Count > 0;
		}

		private static void A_ShowObjectWhereDrawn(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				ModlrLogic.HandleStandardNavigationForObject(Singleton.GetCurrentEcoSpace(), nac.ObjectToPerformActionOn.AsObject as MdrSuper, "");
		}

		static void A_Rename(NamedObjectAction nac)
		{
			nac.Enabled = nac.ObjectToPerformActionOn?.AsObject is ModelElement;
			if (!nac.InitPass)
				ModlrLogicCrossRef.BringUpUIAndManageRename(nac.ObjectToPerformActionOn.AsObject, nac.PopulateProvidedTag as FrameworkElement);
		}

		/// <summary>The model's snippets as a submenu; picking one applies it (Snippet.ApplySnippet).</summary>
		static void A_Snippets(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				return;
			nac.InitSubMenuList();
			int i = 0;
			foreach (Snippet s in Singleton.GetCurrentEcoSpace().AllInstances<Snippet>())
				nac.SubMenuActions.Add(SubAction(s.Name, s.AsIObject(), (i++).ToString("0000"), A_ApplySnippet));
			nac.Enabled = nac.SubMenuActions.Count > 0;
		}

		private static void A_ApplySnippet(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				(nac.ObjectToPerformActionOn.AsObject as Snippet).ApplySnippet();
		}

		/// <summary>
		/// The expressions the selected element holds (from the cross reference registry), one
		/// submenu entry each with its kind and cost; picking one shows the element where it is drawn.
		/// </summary>
		static void A_Expressions(NamedObjectAction nac)
		{
			if (!nac.InitPass)
				return;
			string id = ModlrLogic.ResolveToIdFromModelElement(nac.ObjectToPerformActionOn);
			var registry = id == "" ? null : ModlrLogicCrossRef.GetCrossRegistryFromIdEvenIfOldIndex(id);
			nac.InitSubMenuList();
			int i = 0;
			if (registry != null)
				foreach (CrossRefUser u in registry.Values)
					nac.SubMenuActions.Add(SubAction(u.GetRegistryPresentation() + ": " + u.OriginalexpressionIfAvailable, nac.ObjectToPerformActionOn, (i++).ToString("0000"), A_ShowObjectWhereDrawn));
			nac.Enabled = nac.SubMenuActions.Count > 0;
		}
	}
}
