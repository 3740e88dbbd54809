// A plain stand-in for the diagram renderer ModlrDiagramRender (it draws one class or state
// diagram on its MainCanvas and is the Context of the diagram's named actions). It holds the model
// space and the diagram, the drawing mode the actions put it in and the last layout run; it draws
// no diagram and no tag-extension symbols (TagExtensionSymbolDrawing is out of the build), copies
// its canvas as a bitmap and its selected class as JSON, and pastes JSON into it.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Eco.ModelLayer;
using Modlr.Logic;
using ModlrExtendedModelLayer;

namespace TelmeVan
{
	public class ModlrDiagramRender
	{
		private readonly EcoModelLayerSpace_WithDiagrams _eml;
		private readonly AbstractDiagram _abstractDiagram;
		private readonly Canvas _mainCanvas = new Canvas();

		public ModlrDiagramRender(EcoModelLayerSpace_WithDiagrams eml, AbstractDiagram abstractDiagram)
		{
			_eml = eml;
			_abstractDiagram = abstractDiagram;
		}

		public EcoModelLayerSpace_WithDiagrams Eml { get { return _eml; } }
		public AbstractDiagram AbstractDiagram { get { return _abstractDiagram; } }
		/// <summary>The diagram when it is a class diagram, else null.</summary>
		public Diagram Diagram { get { return _abstractDiagram as Diagram; } }
		/// <summary>The diagram when it is an attribute's state diagram, else null.</summary>
		public AttributeStateDiagram AttribStateDiagram { get { return _abstractDiagram as AttributeStateDiagram; } }
		public Canvas MainCanvas { get { return _mainCanvas; } }

		/// <summary>The drawing mode an action started, the element it starts from and the point of the click.</summary>
		public PlacedClassOpState OpState { get; private set; }
		public object OpStartObject { get; private set; }
		public Point OpStartPoint { get; private set; }

		/// <summary>The last layout run on the diagram and the last pain levels asked for, shown over the diagram.</summary>
		public Modlr.Logic.ComplexLayoutBase LastLayout { get; private set; }
		public LineCrossingLayoutContender LastLineCrossingPain { get; private set; }

		public void EnterAddAssociationState(object from, double x, double y)
		{
			EnterState(PlacedClassOpState.linkcreate, from, x, y);
		}

		public void EnterAddInheritanceState(object from, double x, double y)
		{
			EnterState(PlacedClassOpState.inheritancecreate, from, x, y);
		}

		public void EnterAddAssociationClassState(object from, double x, double y)
		{
			EnterState(PlacedClassOpState.associationconnection, from, x, y);
		}

		public void EnterAddTransistionState(object from, double x, double y)
		{
			EnterState(PlacedClassOpState.transitionconnection, from, x, y);
		}

		private void EnterState(PlacedClassOpState state, object from, double x, double y)
		{
			OpState = state;
			OpStartObject = from;
			OpStartPoint = new Point(x, y);
		}

		public void DoLayoutDebug(Modlr.Logic.ComplexLayoutBase layout)
		{
			LastLayout = layout;
		}

		public void DoLayoutLineCrossingPain(LineCrossingLayoutContender layout)
		{
			LastLineCrossingPain = layout;
		}

		/// <summary>The tooltip of an association end: its name over its documentation.</summary>
		public ToolTip GetWPFToolTip(AssociationEnd ae)
		{
			return ModlrLogic.GetWPFToolTip(ae, ae.EffectiveName, ae.GetTaggedValue(Eco.UmlRt.UmlTaggedValues.Documentation.Tag));
		}

		/// <summary>The element's tag-extension symbols, into the panel: the stand-in draws none.</summary>
		public void DrawExtensionSymbols(Eco.ObjectRepresentation.IEcoObject ecoobj, StackPanel panelforreficons, double size)
		{
		}

		/// <summary>The canvas at three times the screen resolution, as a bitmap on the clipboard.</summary>
		public void CopyHiResolution()
		{
			const double scale = 3;
			_mainCanvas.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
			Size size = _mainCanvas.DesiredSize;
			if (size.Width <= 0 || size.Height <= 0)
				return;
			var bitmap = new RenderTargetBitmap((int)Math.Ceiling(size.Width * scale), (int)Math.Ceiling(size.Height * scale), 96 * scale, 96 * scale, PixelFormats.Pbgra32);
			bitmap.Render(_mainCanvas);
			Clipboard.SetImage(bitmap);
		}

		/// <summary>The placed element selected on the diagram (the stand-in draws nothing to click: the display sets it).</summary>
		public Eco.ObjectRepresentation.IObject Selection { get; set; }

		/// <summary>The selected class, as the JSON text that a paste builds from, to the clipboard.</summary>
		public void CopySelectedContent()
		{
			if (Selection?.AsObject is PlacedClass pc && pc.Class != null)
				Clipboard.SetText(DiagramActions.ClassAsClipboardJson(pc.Class).ToString());
		}

		/// <summary>The clipboard's JSON into the selected class: its attributes, associations and new classes.</summary>
		public void PasteClipboardContent()
		{
			if (Selection?.AsObject is PlacedClass pc && Diagram != null && Clipboard.ContainsText())
				DiagramActions.AddFromClipboardJson(Clipboard.GetText(), pc, OpStartPoint, Diagram);
		}
	}
}
