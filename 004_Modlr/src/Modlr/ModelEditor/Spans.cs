// Plain stand-in for the view-model editor surface hosted by SpanEditor (whose source is not here): it
// holds the handle of the view model definition under edit, the SpansTree beside 004's SpanEditorControls
// (the property panels), and answers its callers; it draws nothing of its own.
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Media;
using Eco.Handles;
using Eco.Modlr.ModelEditor.Diagrams;
using Eco.Modlr.ModelEditor.Logic;
using Eco.ViewModel.Runtime;
using TelmeVan;

namespace Modlr.ModelEditor
{
	public class Spans : UserControl
	{
		public readonly SpansTree treeViewUC = new SpansTree();
		private readonly SpanEditorControls _controls = new SpanEditorControls();
		private ReferenceHandle _rhSpan;
		private string _hilite = "";

		public Spans(ReferenceHandle rhSpan)
		{
			_rhSpan = rhSpan;
			Grid grid = new Grid();
			grid.ColumnDefinitions.Add(new ColumnDefinition());
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new System.Windows.GridLength(360) });
			Grid.SetColumn(_controls, 1);
			grid.Children.Add(treeViewUC);
			grid.Children.Add(_controls);
			Content = grid;
			treeViewUC.SetItemSourcePrepareForPlacedViewModelDraw(rhSpan);
			_controls.Init(rhSpan.EcoSpace, rhSpan, this, treeViewUC);
		}

		private Span CurrentSpan
		{
			get { return _rhSpan != null && _rhSpan.Element != null ? _rhSpan.Element.AsObject as Span : null; }
		}

		/// <summary>The handle now points at another view model: the tree and the panels show that one.</summary>
		public void ContentChangedRoot()
		{
			treeViewUC.SetItemSourcePrepareForPlacedViewModelDraw(_rhSpan);
			_controls.ContentChangedRoot();
			object span = CurrentSpan;
			if (span != null)
			{
				_controls.UpdateView(ref span, ref span);
				global::Modlr.Logic.ModlrLogic.ViewModelUnderEditChanged(((Span)span).Name);
			}
		}

		/// <summary>A setting that changes the drawing (label on top) changed: the view is built again.</summary>
		public void InvalidateView()
		{
			ContentChangedRoot();
		}

		/// <summary>Marks the text searched for; an empty text clears the mark.</summary>
		public void HiliteSearch(string text)
		{
			_hilite = text ?? "";
		}

		/// <summary>
		/// The definition of the view model under edit when it is the one named, so a running prototype
		/// uses the edited version; null for any other name.
		/// </summary>
		public ViewModelRTCreator ReturnLatestViewModelDefinitionIfUnderEdit(string viewModelName)
		{
			Span span = CurrentSpan;
			if (span == null || span.Name != viewModelName) return null;
			string xml = null;
			return ModlrRunStuff.SpanToViewModelRTCreator(span, ref xml);
		}

		public Brush GetPlacingContainerArrowBrush(PlacingContainer placingContainer)
		{
			return Brushes.DimGray;
		}

		/// <summary>Makes the view model under edit list its actions opt-out (all shown unless opted out).</summary>
		public Task ConvertVMToDefaultOptOutAsync()
		{
			Span span = CurrentSpan;
			if (span != null && span.ActionsAreOptInNotOptOut) span.ActionsAreOptInNotOptOut = false;
			return Task.CompletedTask;
		}

		/// <summary>Lets go of the tree; the shared handle is left to its owner.</summary>
		public void TearDown()
		{
			_controls.TearDown();
			Content = null;
			_rhSpan = null;
		}
	}
}
