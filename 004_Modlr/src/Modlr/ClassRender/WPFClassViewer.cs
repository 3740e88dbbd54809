// A plain stand-in for the class viewer WPFClassViewer (the auto class diagram of one class with the
// editor's tool buttons above it; a click on its widgets builds an OCL navigation expression from
// the class). It holds the class shown, the mode it was opened in and the expression built so far
// (the injected one, else "self"); its ModlrClassRender draws nothing.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Eco.ModelLayer;
using Eco.ObjectRepresentation;
using Modlr.ModelEditor;
using TelmeVan;

namespace Modlr.ClassRender
{
	public delegate void OnWidgetClickClassRendDelegate(WPFClassViewer sender, OnWidgetClickClassRendEventArgs e);

	public class WPFClassViewer : UserControl
	{
		private readonly StackPanel _toolbar = new StackPanel();
		private readonly ScrollViewer _scrollViewer = new ScrollViewer();
		private readonly ModlrClassRender _modlrClassRender = new ModlrClassRender();
		private readonly ModlrToolbuttons _modlrToolbuttons;
		private readonly List<object> _pickedMembers = new List<object>();
		private string _injectedExpressionToExtend;
		private bool _isViewModelPicker;

		public event OnWidgetClickClassRendDelegate OnWidgetClick;

		public WPFClassViewer()
		{
			var dock = new DockPanel();
			DockPanel.SetDock(_toolbar, Dock.Top);
			dock.Children.Add(_toolbar);
			_scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			_scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			_scrollViewer.Content = _modlrClassRender;
			dock.Children.Add(_scrollViewer);
			Content = dock;
			_modlrToolbuttons = new ModlrToolbuttons(_toolbar);
		}

		public ScrollViewer ScrollViewer { get { return _scrollViewer; } }
		public ModlrClassRender ModlrClassRender { get { return _modlrClassRender; } }
		public ModlrToolbuttons ModlrToolbuttons { get { return _modlrToolbuttons; } }

		/// <summary>The end last navigated through (null before any), its link role when it leads through an association class, and the class it leads to.</summary>
		public AssociationEnd LastAssociationEndSeen { get; private set; }
		public string LinkRoleName { get; private set; }
		public Class TargetTypeForAssociation { get; private set; }
		/// <summary>Column names for the two expressions.</summary>
		public string SuggestedName { get; private set; }
		public string SuggestedNameAltAttribute { get; private set; }

		public void HideToolbar()
		{
			_toolbar.Visibility = Visibility.Collapsed;
		}

		public void HideCrossrefLinks()
		{
			_modlrClassRender.ShowCrossrefLinks = false;
		}

		/// <summary>Shows the auto diagram of a class (or of the class owning a feature).</summary>
		public void Update(EcoModelLayerSpace es, IObject shown, double width, double height, bool keepExpression)
		{
			_isViewModelPicker = false;
			Show(es, shown, width, height, keepExpression);
		}

		/// <summary>Shows the placed class's class, for picking a navigation from it.</summary>
		public void UpdateAutoClassPickAndChoosePlacedClass(EcoModelLayerSpace es, PlacedClass placedClass, double width, double height, bool keepExpression)
		{
			_isViewModelPicker = false;
			Show(es, placedClass.Class == null ? null : placedClass.Class.AsIObject(), width, height, keepExpression);
		}

		/// <summary>Shows the class of a view-model level (span or nesting), for picking its columns.</summary>
		public void UpdateAutoClassPickAndChooseViewModel(EcoModelLayerSpace es, double width, double height, bool keepExpression, SpanNestingBase spanNesting, PlacingContainer placingContainer)
		{
			_isViewModelPicker = true;
			Class cls = spanNesting is Span ? (spanNesting as Span).Class : spanNesting is Nesting ? (spanNesting as Nesting).Class : null;
			Show(es, cls == null ? null : cls.AsIObject(), width, height, keepExpression);
		}

		private void Show(EcoModelLayerSpace es, IObject shown, double width, double height, bool keepExpression)
		{
			_pickedMembers.Clear();
			if (!keepExpression)
			{
				LastAssociationEndSeen = null;
				LinkRoleName = "";
				TargetTypeForAssociation = null;
				SuggestedName = "";
				SuggestedNameAltAttribute = "";
			}
			_modlrClassRender.Render(es, shown, width, height);
		}

		public void Invalidate(Size size)
		{
			_modlrClassRender.Resize(size.Width, size.Height);
		}

		public void SetInjectedExpressionToExtend(string expression)
		{
			_injectedExpressionToExtend = expression;
		}

		/// <summary>The navigation built so far: the injected expression, else "self".</summary>
		public string GetCurrentExpression()
		{
			return string.IsNullOrEmpty(_injectedExpressionToExtend) ? "self" : _injectedExpressionToExtend;
		}

		/// <summary>The expression through the shown attribute of a single link's target; "" when there is none.</summary>
		public string GetCurrentExpressionAltAttribute()
		{
			return "";
		}

		/// <summary>The attributes and association ends picked, when opened as a view-model column picker; else null.</summary>
		public List<object> GetCurrentlyPickedMembersIfViewModelPicker()
		{
			return _isViewModelPicker ? _pickedMembers : null;
		}
	}
}
