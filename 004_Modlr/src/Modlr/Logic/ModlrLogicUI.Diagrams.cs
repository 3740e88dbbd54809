using System;
using System.Windows.Media;
using Eco.ModelLayer;
using Modlr.Logic;
using Modlr.ModelEditor;
using TelmeVan;

/// <summary>
/// ModlrLogic's diagram requests: the model logic and the editor's panels ask for a diagram (or a
/// diagram's picture) here, and the ModelEditor, which subscribes to the On* members, shows it on
/// its diagram surface.
/// </summary>
public static partial class ModlrLogicUI
{
	private static Action<EcoModelLayerSpace, Diagram> _onShowClassDiagram;
	private static Action<EcoModelLayerSpace, StateMachine, Eco.ModelLayer.Attribute, string> _onShowStateDiagram;
	private static Action<EcoModelLayerSpace> _onShowDiagramOverview;
	private static Action<EcoModelLayerSpace, VACDiagram> _onShowVACDiagram;
	private static Action<EcoModelLayerSpace, Span> _onShowActionCrossRef;
	private static Action<EcoModelLayerSpace, AbstractAction> _onShowActionUsage;
	private static Action<EcoModelLayerSpace, bool> _onShowNorviRenStart;
	private static EventHandler _onCleanBeforeModelClose;
	private static OutParamDelegate<AbstractDiagram, ImageBrush> _onGetImageBrushForDiagram;
	private static OutParamDelegate<VACStep, VisualBrush> _onGetVisualBrushForCompleteStep;
	private static OutParamDelegate<VACDefinition, VisualBrush> _onGetVisualBrushForCompleteProcess;
	private static OutParamDelegate<Span, ImageBrush> _onGetVisualBrushForViewModel;

	extension(ModlrLogic)
	{
		public static Action<EcoModelLayerSpace, Diagram> OnShowClassDiagram { get { return _onShowClassDiagram; } set { _onShowClassDiagram = value; } }
		public static Action<EcoModelLayerSpace, StateMachine, Eco.ModelLayer.Attribute, string> OnShowStateDiagram { get { return _onShowStateDiagram; } set { _onShowStateDiagram = value; } }
		public static Action<EcoModelLayerSpace> OnShowDiagramOverview { get { return _onShowDiagramOverview; } set { _onShowDiagramOverview = value; } }
		public static Action<EcoModelLayerSpace, VACDiagram> OnShowVACDiagram { get { return _onShowVACDiagram; } set { _onShowVACDiagram = value; } }
		public static Action<EcoModelLayerSpace, Span> OnShowActionCrossRef { get { return _onShowActionCrossRef; } set { _onShowActionCrossRef = value; } }
		public static Action<EcoModelLayerSpace, AbstractAction> OnShowActionUsage { get { return _onShowActionUsage; } set { _onShowActionUsage = value; } }
		public static Action<EcoModelLayerSpace, bool> OnShowNorviRenStart { get { return _onShowNorviRenStart; } set { _onShowNorviRenStart = value; } }
		/// <summary>Raised before the model is closed; the editor lets go of what it shows.</summary>
		public static EventHandler OnCleanBeforeModelClose { get { return _onCleanBeforeModelClose; } set { _onCleanBeforeModelClose = value; } }
		public static OutParamDelegate<AbstractDiagram, ImageBrush> OnGetImageBrushForDiagram { get { return _onGetImageBrushForDiagram; } set { _onGetImageBrushForDiagram = value; } }
		public static OutParamDelegate<VACStep, VisualBrush> OnGetVisualBrushForCompleteStep { get { return _onGetVisualBrushForCompleteStep; } set { _onGetVisualBrushForCompleteStep = value; } }
		public static OutParamDelegate<VACDefinition, VisualBrush> OnGetVisualBrushForCompleteProcess { get { return _onGetVisualBrushForCompleteProcess; } set { _onGetVisualBrushForCompleteProcess = value; } }
		public static OutParamDelegate<Span, ImageBrush> OnGetVisualBrushForViewModel { get { return _onGetVisualBrushForViewModel; } set { _onGetVisualBrushForViewModel = value; } }

		public static void ShowAutoClassDiagram(EcoModelLayerSpace es, Class cls, PlacedClass pc, string optionalHilite)
		{
			_onShowAutoClassDiagram?.Invoke(es, cls, pc, optionalHilite);
		}

		public static void ShowDiagramOverview(EcoModelLayerSpace es)
		{
			_onShowDiagramOverview?.Invoke(es);
		}

		public static void ShowActionCrossRef(EcoModelLayerSpace es, Span span)
		{
			_onShowActionCrossRef?.Invoke(es, span);
		}

		/// <summary>Shows (true) or hides the start panel in the editor of the current model.</summary>
		public static void ShowNorviRenStartPanel(bool yes)
		{
			_onShowNorviRenStart?.Invoke(GA.Singleton.GetCurrentEcoSpace(), yes);
		}

		/// <summary>
		/// Shows a found element where it is drawn: a class (or a feature's class) in its auto
		/// diagram with the sought text hilited, a diagram as itself, a view model in its action
		/// cross reference.
		/// </summary>
		public static void HandleStandardNavigationForObject(EcoModelLayerSpace es, MdrSuper obj, string seekParam)
		{
			if (obj is Feature f)
				obj = f.Owner;
			if (obj is Class c)
				_onShowAutoClassDiagram?.Invoke(es, c, null, seekParam);
			else if (obj is Diagram d)
				_onShowClassDiagram?.Invoke(es, d);
			else if (obj is VACDiagram v)
				_onShowVACDiagram?.Invoke(es, v);
			else if (obj is Span s)
				_onShowActionCrossRef?.Invoke(es, s);
		}

		/// <summary>The diagram's picture from the editor's surface; null without an editor.</summary>
		public static ImageBrush GetImageBrushForDiagram(AbstractDiagram diag)
		{
			ImageBrush vb = null;
			_onGetImageBrushForDiagram?.Invoke(diag, out vb);
			return vb;
		}
	}
}
