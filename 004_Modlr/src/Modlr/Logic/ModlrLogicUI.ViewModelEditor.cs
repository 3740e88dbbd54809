using System;
using System.Collections.Generic;
using Eco.ModelLayer;
using Modlr.Logic;
using Modlr.ModelEditor;
using TelmeVan;

/// <summary>
/// ModlrLogic's view model editor: creating a view model, the open SpanEditor windows (one shown
/// for a view model, more as duplicates) and the action editor request, which the editor host
/// answers through OnShowActionEditor.
/// </summary>
public static partial class ModlrLogicUI
{
	private static readonly List<SpanEditor> _viewModelEditors = new List<SpanEditor>();
	private static Action<EcoModelLayerSpace, Span, AbstractAction> _onShowActionEditor;

	extension(ModlrLogic)
	{
		public static Action<EcoModelLayerSpace, Span, AbstractAction> OnShowActionEditor { get { return _onShowActionEditor; } set { _onShowActionEditor = value; } }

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

		/// <summary>Asks the editor host to show the action editor, on action or on the actions of span.</summary>
		public static void ShowActionEditor(EcoModelLayerSpace es, Span span = null, AbstractAction action = null)
		{
			_onShowActionEditor?.Invoke(es, span, action);
		}
	}
}
