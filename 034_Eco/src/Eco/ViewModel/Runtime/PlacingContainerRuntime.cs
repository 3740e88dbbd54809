using System.Collections.Generic;
using Eco.ObjectRepresentation;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// A placing container of a view model class: a row or column of columns and child
	/// containers (the flex layout the designer writes as PlacingContainer elements).
	/// </summary>
	public class PlacingContainerRuntime : ViewModelElement
	{
		public PlacingContainerRuntime()
		{
			ChildContainers = new List<PlacingContainerRuntime>();
			Columns = new List<ViewModelColumn>();
		}

		public string Id { get; internal set; }
		public bool IsRow { get; internal set; }
		public bool IsListViewBuilderLevel { get; internal set; }
		public string StyleExpression { get; internal set; }
		public string VisibleExpression { get; internal set; }
		/// <summary>The CSS class name of the container in the rendered view.</summary>
		public string ViewUniqueName { get; internal set; }
		public string NameForStyleColumn { get; internal set; }
		public string NameForVisibleColumn { get; internal set; }
		// the flex layout the designer sets: direction type, sizes and margins in grid units, alignments by name
		public string Type { get; internal set; }
		public bool Reverse { get; internal set; }
		public bool Wrap { get; internal set; }
		public int Grow { get; internal set; }
		public int MinSize { get; internal set; }
		public int MaxSize { get; internal set; }
		public int SizePercent { get; internal set; }
		public int MarginTop { get; internal set; }
		public int MarginRight { get; internal set; }
		public int MarginBottom { get; internal set; }
		public int MarginLeft { get; internal set; }
		public string AlignItem { get; internal set; }
		public string AlignContent { get; internal set; }
		public string JustifyContent { get; internal set; }
		public string SelfAlign { get; internal set; }
		public bool CanScroll { get; internal set; }
		public bool HideOverflow { get; internal set; }
		public bool FloatInParent { get; internal set; }
		public bool IgnoreContent { get; internal set; }
		public bool HideInDesign { get; internal set; }
		/// <summary>The design style (a style in model) the designer shows the container with.</summary>
		public string StyleDesign { get; internal set; }
		public List<PlacingContainerRuntime> ChildContainers { get; private set; }
		public List<ViewModelColumn> Columns { get; private set; }

		/// <summary>
		/// Evaluates the style and visible expressions once on the element so the query plan sees
		/// the members they use.
		/// </summary>
		internal void ModernQueryPlanExpressionRunToFindMissing_Leaf(ViewModel vm, IElement element)
		{
			var ocl = Services.EcoServiceHelper.GetOclService(vm.EcoServiceProvider);
			foreach (string exp in new[] { StyleExpression, VisibleExpression })
				if (!string.IsNullOrEmpty(exp) && element != null)
					ocl.Evaluate(element, exp, vm.GetIExternalVariableList());
			foreach (PlacingContainerRuntime child in ChildContainers)
				child.ModernQueryPlanExpressionRunToFindMissing_Leaf(vm, element);
		}
	}
}
