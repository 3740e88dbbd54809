// A plain stand-in for the diagram surface ModlrWPFDisplay (a renderer: the class diagrams, state
// diagrams, view models and the overview are drawn by it). It holds the model space, the diagram
// shown and its renderer stand-in (the context of the diagram's actions: copy, paste, context menu),
// raises the editor's diagram events and answers the editor's commands (prototype run, code
// generation, diagram back/next); it draws nothing of its own and hands out no brushes.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Modlr.Logic;
using Modlr.ModelEditor;
using ModlrExtendedModelLayer;

namespace TelmeVan
{
	public delegate void ModlrWPFDisplayDiagramChanged(ModlrWPFDisplay sender);
	public delegate void ModlrWPFDisplayDiagramTypeChanged(ModlrWPFDisplay sender, DiagramType value);
	public delegate void ModlrWPFDisplayUpdatePropertyGrid(object sender, object selection);

	public class ModlrWPFDisplay : UserControl
	{
		private EcoModelLayerSpace_WithDiagrams _es;
		private readonly List<IElement> _shown = new List<IElement>();
		private int _shownIndex = -1;
		private Action _reloadAction;
		private ModlrDiagramRender _render;

		public event ModlrWPFDisplayDiagramChanged OnDiagramChanged;
		public event ModlrWPFDisplayDiagramTypeChanged OnDiagramTypeChanged;
		public event ModlrWPFDisplayUpdatePropertyGrid OnUpdatePropertyGrid;

		public IElement CurrentDiagram { get { return _shownIndex < 0 ? null : _shown[_shownIndex]; } }
		public DiagramType CurrentDiagramType { get; private set; }
		public bool NorviRenStartShown { get; private set; }
		public bool IsMockotype { get; private set; }

		/// <summary>The element selected on the shown diagram (nothing is drawn to click on: the host sets it).</summary>
		public IElement SelectedElement
		{
			get { return _render?.Selection; }
			set { if (_render != null) _render.Selection = value as IObject; }
		}

		public void SetEcoSpace(EcoModelLayerSpace_WithDiagrams es)
		{
			_es = es;
			// the diagrams' smart-tag actions join GA's named actions (once)
			DiagramActions.AddDiagramActions();
			_shown.Clear();
			_shownIndex = -1;
			Show(null, DiagramType.NoDiagram);
		}

		/// <summary>
		/// Shows a class (its auto diagram), a diagram, a state diagram, a VAC diagram or a view
		/// model; null shows the overview. A reload flagged before runs first.
		/// </summary>
		public void ShowDiagram(IElement diagramOrElement, string optionalHilite)
		{
			var reload = _reloadAction;
			_reloadAction = null;
			reload?.Invoke();
			if (diagramOrElement != null)
			{
				_shown.RemoveRange(_shownIndex + 1, _shown.Count - _shownIndex - 1);
				_shown.Add(diagramOrElement);
				_shownIndex = _shown.Count - 1;
			}
			Show(diagramOrElement, TypeOf(diagramOrElement));
		}

		private static DiagramType TypeOf(IElement diagramOrElement)
		{
			object o = diagramOrElement?.AsObject;
			return o == null ? DiagramType.DiagramOverview
				: o is Class ? DiagramType.AutoClass
				: o is AttributeStateDiagram ? DiagramType.StateDiagram
				: o is VACDiagram ? DiagramType.VACDiagram
				: DiagramType.ClassDiagram;
		}

		public void ShowDiagramStateOverview(IElement owner)
		{
			Show(owner, DiagramType.StateDiagram);
		}

		public void ShowInitialDiagram()
		{
			var diagrams = _es == null ? null : _es.Extents.AllInstances<Diagram>();
			ShowDiagram(diagrams != null && diagrams.Count > 0 ? diagrams[0].AsIObject() : null, "");
		}

		public void ShowActionUsage(EcoModelLayerSpace es, AbstractAction aa)
		{
			OnUpdatePropertyGrid?.Invoke(this, aa);
		}

		private void Show(IElement shown, DiagramType type)
		{
			_render = shown?.AsObject is AbstractDiagram diagram ? new ModlrDiagramRender(_es, diagram) : null;
			bool typeChanged = type != CurrentDiagramType;
			CurrentDiagramType = type;
			if (typeChanged)
				OnDiagramTypeChanged?.Invoke(this, type);
			OnDiagramChanged?.Invoke(this);
			if (shown != null)
				OnUpdatePropertyGrid?.Invoke(this, shown.AsObject);
		}

		public bool CommandEnabled(int command)
		{
			switch (command)
			{
				case 8224: /* ModelEditor.com_PrototypeRun */ return _es != null;
				case 8225: /* ModelEditor.com_GenerateCode */ return ModlrLogic.CodeGeneratorCallback != null;
				case 8227: /* ModelEditor.com_ForceGenerateCode */ return ModlrLogic.ForceCodeGeneratorCallback != null;
				case 8216: /* ModelEditor.com_DiagramButtonBack */ return _shownIndex > 0;
				case 8217: /* ModelEditor.com_DiagramButtonNext */ return _shownIndex < _shown.Count - 1;
			}
			return false;
		}

		public void CommandExecute(int command)
		{
			if (!CommandEnabled(command))
				return;
			switch (command)
			{
				case 8224: // ModelEditor.com_PrototypeRun
					ModlrRunStuff.PrototypeRun(_es, ModlrLogic.GetLoadedFilePath(), true, false);
					break;
				case 8225: // ModelEditor.com_GenerateCode
					ModlrLogic.CodeGeneratorCallback();
					break;
				case 8227: // ModelEditor.com_ForceGenerateCode
					ModlrLogic.ForceCodeGeneratorCallback();
					break;
				case 8216: // ModelEditor.com_DiagramButtonBack
					_shownIndex--;
					Show(_shown[_shownIndex], TypeOf(_shown[_shownIndex]));
					break;
				case 8217: // ModelEditor.com_DiagramButtonNext
					_shownIndex++;
					Show(_shown[_shownIndex], TypeOf(_shown[_shownIndex]));
					break;
			}
		}

		public void TurnOnNorviRenStart(bool yes) { NorviRenStartShown = yes; }
		public void CleanBeforeModelClose() { _shown.Clear(); _shownIndex = -1; }
		public void LoadingAnimation(bool start) { IsEnabled = !start; }
		public ImageBrush GetImageBrushForDiagram(AbstractDiagram diag) { return null; }
		public VisualBrush GetVisualBrushForDiagram(AbstractDiagram diag) { return null; }
		public VisualBrush GetVisualBrushForCompleteProcess(VACDefinition vacdef) { return null; }
		public ImageBrush GetImageBrushForPlacedViewModel(Span span) { return null; }
		public VisualBrush GetVisualBrushForCompleteStep(VACStep step) { return null; }
		public void Resize() { }
		public void CopySelectedContent() { _render?.CopySelectedContent(); }
		public void PasteClipBoardContent() { _render?.PasteClipboardContent(); }

		/// <summary>The diagram's actions (GA's smart-tag menu) for the selected element, or the diagram, with the renderer as their context.</summary>
		public void ShowContextMenu()
		{
			if (_render == null)
				return;
			ContextMenu cm = new ContextMenu { PlacementTarget = this };
			GA.Singleton.PopulateContextMenu(cm, _render.Selection ?? _render.AbstractDiagram.AsIObject(), 0, 0, _render, true, _es, "SMARTTAG", null, this);
			cm.IsOpen = true;
		}
		public void Eval(bool eval) { }
		public void UpdateToolButtonsBasedOnMockotype(bool isMockotype) { IsMockotype = isMockotype; }
		public void FlagCurrentModelAsMustReload(Action reloadAction) { _reloadAction = reloadAction; }
		public void CleanForFree() { _es = null; CleanBeforeModelClose(); }

		/// <summary>The drawing of a view model placed on a diagram (the model info export draws each one).</summary>
		public static class StuffToRememberForPlacedViewModel
		{
			/// <summary>
			/// The view model as its definition is saved, built over the model's type system without
			/// objects and without UI (runtimevm); the brush gets a blank surface of its default size,
			/// the renderer drawing nothing.
			/// </summary>
			public static void DrawSpanInVisualBrush(EcoModelLayerSpace_WithDiagrams es, Span span, VisualBrush vb, out Eco.ViewModel.Runtime.ViewModel runtimevm, object hilite)
			{
				var sw = new System.IO.StringWriter();
				new SpanXmlWriter().WriteSpan(span, sw);
				Eco.Services.ITypeSystemService tss;
				ModlrRunStuff.ModelToTypeSystem(es, ModlrLogic.GetLoadedFilePath(), out tss);
				runtimevm = Eco.ViewModel.Runtime.ViewModelRTCreator.LoadFromXmlString(sw.ToString()).Iterate(null, null, null, null, null, null, ModlrRunStuff.WrapTypeSystemServiceInSP(tss), false);
				vb.Visual = new Border { Width = 100, Height = 100, Background = Brushes.White };
			}
		}
	}
}
