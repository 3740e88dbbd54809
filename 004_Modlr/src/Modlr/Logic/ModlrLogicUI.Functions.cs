using System;
using System.Linq;
using Eco.ModelLayer;
using Modlr.Logic;
using Modlr.ModelEditor;
using TelmeVan;

/// <summary>
/// ModlrLogic's members behind GA's Functions menu and the editor's tool buttons: the view model
/// editor without a given view model, the process (enterprise architecture) diagram and the
/// conversion of every view model to opt-out actions.
/// </summary>
public static partial class ModlrLogicUI
{
	extension(ModlrLogic)
	{
		/// <summary>Shows the open view model editor; else opens one on the first view model (a new one when the model has none).</summary>
		public static void ShowViewModelEditor()
		{
			if (_viewModelEditors.Count > 0)
			{
				SpanEditor editor = _viewModelEditors[_viewModelEditors.Count - 1];
				editor.Show();
				editor.BringToFront();
				return;
			}
			var es = GA.Singleton.GetCurrentEcoSpace();
			Span span = es.AllInstances<Span>().FirstOrDefault() ?? ModlrLogic.CreateViewModel(es);
			ShowViewModelEditorDuplicate(span);
		}

		/// <summary>Shows the model's process (VAC) diagram, made when the model has none.</summary>
		public static void EditProcess(EcoModelLayerSpace es)
		{
			VACDiagram diagram = es.AllInstances<VACDiagram>().FirstOrDefault() ?? new VACDiagram(es) { Name = "Processes" };
			_onShowVACDiagram?.Invoke(es, diagram);
		}

		/// <summary>Each view model whose actions are opt-in is opened in the view model editor and converted there to opt-out.</summary>
		public static async System.Threading.Tasks.Task ConvertAllViewModelsToDefaultOptOutAsync(EcoModelLayerSpace es)
		{
			foreach (Span span in es.AllInstances<Span>().Where(s => s.ActionsAreOptInNotOptOut).ToList())
			{
				ShowViewModelEditor(span, "");
				await _viewModelEditors[_viewModelEditors.Count - 1].ConvertVMToDefaultOptOutAsync();
			}
		}
	}
}
