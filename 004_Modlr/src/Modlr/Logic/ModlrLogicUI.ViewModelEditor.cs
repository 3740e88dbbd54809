using System;
using System.Collections.Generic;
using Eco.ModelLayer;
using Modlr.Logic;
using Modlr.ModelEditor;
using TelmeVan;

/// <summary>
/// ModlrLogic's view model editor: creating a view model, the open SpanEditor windows (one shown
/// for a view model, more as duplicates), the action editor, the styles and icon pickers; the style
/// picker and the tagged-value editor are in no file, so the editor host answers those requests
/// through OnShowPickStyle and OnShowTaggedValueEditor.
/// </summary>
public static partial class ModlrLogicUI
{
	private static readonly List<SpanEditor> _viewModelEditors = new List<SpanEditor>();
	private static Action<Column> _onShowPickStyle;
	private static Action<ModelElement> _onShowTaggedValueEditor;

	extension(ModlrLogic)
	{
		public static Action<Column> OnShowPickStyle { get { return _onShowPickStyle; } set { _onShowPickStyle = value; } }
		public static Action<ModelElement> OnShowTaggedValueEditor { get { return _onShowTaggedValueEditor; } set { _onShowTaggedValueEditor = value; } }

		/// <summary>A new view model in the space, named NewViewModel (with a number when taken).</summary>
		public static Span CreateViewModel(Eco.Handles.EcoSpace es)
		{
			HashSet<string> names = new HashSet<string>();
			foreach (Span s in es.GetEcoService<Eco.Services.IExtentService>().AllInstances<Span>())
				names.Add(s.Name);
			string name = "NewViewModel";
			for (int i = 2; names.Contains(name); i++)
				name = "NewViewModel" + i;
			return new Span(es) { Name = name };
		}

		/// <summary>Shows span in the open view model editor (a new one when none is open), optionalHilite marked.</summary>
		public static void ShowViewModelEditor(Span span, string optionalHilite)
		{
			if (_viewModelEditors.Count == 0)
				ShowViewModelEditorDuplicate(span);
			SpanEditor editor = _viewModelEditors[_viewModelEditors.Count - 1];
			editor.Show();
			editor.BringToFront();
			editor.FocusSpan(span, optionalHilite);
		}

		/// <summary>Opens another view model editor on span, beside those already open.</summary>
		public static void ShowViewModelEditorDuplicate(Span span)
		{
			SpanEditor editor = new SpanEditor();
			_viewModelEditors.Add(editor);
			editor.SetEcoSpace(span.AsIObject().ServiceProvider as EcoModelLayerSpace);
			editor.Show();
			editor.FocusSpan(span);
		}

		public static void ViewModelEditorWasClosed(SpanEditor editor)
		{
			_viewModelEditors.Remove(editor);
		}

		/// <summary>The edited definition of the named view model from an open editor; null when none edits it.</summary>
		public static Eco.ViewModel.Runtime.ViewModelRTCreator ReturnLatestViewModelDefinitionIfUnderEdit(string viewModelName)
		{
			foreach (SpanEditor editor in _viewModelEditors)
			{
				Eco.ViewModel.Runtime.ViewModelRTCreator result = editor.ReturnLatestViewModelDefinitionIfUnderEdit(viewModelName);
				if (result != null)
					return result;
			}
			return null;
		}

		public static void ShowActionEditorForAction(Eco.Handles.EcoSpace es, AbstractAction action)
		{
			ShowActionEditor(es as EcoModelLayerSpace, null, action);
		}

		/// <summary>The style picker for a column (the host's StylesInModel editor).</summary>
		public static void ShowPickStyle(Column column)
		{
			_onShowPickStyle?.Invoke(column);
		}

		public static void ShowTaggedValueEditor(ModelElement element)
		{
			_onShowTaggedValueEditor?.Invoke(element);
		}

		public static void ShowStylesInModel(Eco.Handles.EcoSpace es)
		{
			ModlrLogic.ShowStylesInModelForm(es);
		}

		/// <summary>The icon picker for a column, placed at the button that asked.</summary>
		public static void BringUpPickMaterialDesignIcon(System.Windows.FrameworkElement placementTarget, Column column)
		{
			Eco.Modlr.ModelEditor.Diagrams.PickMaterialDesignIcon.BringUp(placementTarget, column);
		}

		/// <summary>The class of the model with that name; null when there is none.</summary>
		public static Class FindClassFromName(EcoModelLayerSpace es, string name)
		{
			foreach (Class c in es.GetEcoService<Eco.Services.IExtentService>().AllInstances<Class>())
				if (c.Name == name)
					return c;
			return null;
		}

		/// <summary>
		/// name, or name with a number added, so that no instance of className (a of them, further
		/// restricted by the OCL in extraCondition) has that Name.
		/// </summary>
		public static string UniqifyName(Eco.Handles.EcoSpace es, string className, string name, string extraCondition)
		{
			Eco.Services.IOclService ocl = es.GetEcoService<Eco.Services.IOclService>();
			string result = name;
			for (int i = 2; (bool)ocl.Evaluate(className + ".allInstances->select(a|(a.Name='" + result + "')" + extraCondition + ")->notEmpty").AsObject; i++)
				result = name + i;
			return result;
		}

		/// <summary>
		/// The OCL context of the named class in the converted model; ok turns false when the model does
		/// not convert (said in a message box when showErrors).
		/// </summary>
		public static Modlr.ModelEditor.Wrappers.StaticContextProviderForClass CheckModelAndReturnContext(string className, ref bool ok, bool showErrors)
		{
			try
			{
				return new Modlr.ModelEditor.Wrappers.StaticContextProviderForClass(className, null);
			}
			catch (Exception e)
			{
				ok = false;
				if (showErrors)
					System.Windows.Forms.MessageBox.Show(e.Message, "The model does not convert");
				return null;
			}
		}

		/// <summary>
		/// The action editor window: the tab of span's actions, else of the class action's class, else
		/// the global actions; action is selected in it.
		/// </summary>
		public static void ShowActionEditor(EcoModelLayerSpace es, Span span = null, AbstractAction action = null)
		{
			Eco.ModelLayer.ModelElement owner = span ?? (Eco.ModelLayer.ModelElement)(action as ClassAction)?.ClassToPerformActionOn ?? (action as ContextAction)?.ViewModelContext;
			Eco.Modlr.ModelEditor.Diagrams.NewActionHandling.BringUpNewActionDialog(owner, action);
		}
	}
}
