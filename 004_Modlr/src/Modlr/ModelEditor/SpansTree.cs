// Plain stand-in for the view-model editor's tree renderer (whose source is not here): it holds the
// handle of the view model definition it shows and answers its callers; it draws no tree of its own.
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Eco.Handles;
using TelmeVan;

namespace Modlr.ModelEditor
{
	/// <summary>
	/// The tree of one view model (Span) in the editor, also used alone for the placed view model
	/// containers of a diagram (TreeZoomableGrid).
	/// </summary>
	public partial class SpansTree : UserControl
	{
		public readonly Grid TreeZoomableGrid = new Grid();
		private ReferenceHandle _rhSpan;
		private readonly Dictionary<object, ActionsPerLevel> _actionsPerLevel = new Dictionary<object, ActionsPerLevel>();

		/// <summary>Called with the view model the user switches to from within the tree.</summary>
		public Action<Span> CallWhenSwitchingViewModel { get; set; }

		public SpansTree()
		{
			Content = TreeZoomableGrid;
		}

		public Span CurrentSpan
		{
			get { return _rhSpan != null && _rhSpan.Element != null ? _rhSpan.Element.AsObject as Span : null; }
		}

		/// <summary>Binds the tree to the handle that points at the view model to show.</summary>
		public void SetItemSourcePrepareForPlacedViewModelDraw(ReferenceHandle rhSpan)
		{
			_rhSpan = rhSpan;
			TreeZoomableGrid.DataContext = CurrentSpan;
		}

		/// <summary>
		/// Registers the actions panel a level of the tree (the span or one of its nestings) shows;
		/// the actions of the levels are then drawn into the panels (SpansTree.ActionsPanel.cs).
		/// </summary>
		public void MaintainListOfActionsPerLevel(SpanNestingBase level, ActionsPerLevel panel)
		{
			if (level == null || panel == null)
				return;
			_actionsPerLevel[level] = panel;
			OnActionsPerLevelChanged(_actionsPerLevel);
		}

		partial void OnActionsPerLevelChanged(Dictionary<object, ActionsPerLevel> actionsPerLevel);

		/// <summary>The tree's context menu; this stand-in adds no entries of its own.</summary>
		public void Spans_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
		}
	}
}
