/*
 * Builds a WPF form for an Eco runtime view model. A ViewModelRTCreator walks the view model
 * definition and calls back into this class through IViewDataCreator (handles, OCL columns,
 * master/detail links) and IViewUICreator (one control per column, plus grids, list views, combo
 * boxes, popups and action buttons). Every binding goes through GetBindingSourceFor, which hands
 * out one EcoObjectDataProvider per element handle, or a per-row provider while a list-view row is
 * being built. Visible, enabled and read-only states are bound to companion columns, mostly in the
 * root handle. PopulateUserControl or CreateUserControlForModlrPreview must run first because they
 * set m_targetcontrol, which most other members read; FinalizeUI then places group-box children
 * and placing-container flex layouts, and the grid handlers further down keep current and selected
 * OCL variables, paste, drag and drop, cell styles and the editable null row in step with the
 * data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Eco.Actions.Runtime;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Support;
using Eco.UmlRt;
using Eco.ViewModel.Runtime;
using Eco.WPF;
using Eco.Xaml;
using FlexPanelLayout;
using Microsoft.Win32;
using SVGImage.SVG.Converter;
using Visibility = System.Windows.Visibility;

namespace Eco.ViewModel.WPF
{
	/// <summary>
	/// One instance serves both creator interfaces for one target control at a time. Rendering
	/// state such as m_targetcontrol, the list-row fields and the in-place popup grid is kept per
	/// instance and is swapped in and out while nested parts are rendered.
	/// </summary>
	public class ViewModelImplementorWPF : IViewDataCreator, IViewUICreator
	{
		/// <summary>
		/// Stores the iterator that drives all rendering and the flag reported by ReadOnly. No
		/// target control exists yet, so members that read m_targetcontrol can only be used after
		/// one of the populate methods has run.
		/// </summary>
		public ViewModelImplementorWPF(ViewModelRTCreator spanXmlIterator, bool readOnly)
		{
			_spanXmlIterator = spanXmlIterator;
			ReadOnly = readOnly;
		}

		public event EventHandler<DesignTimeSubViewVisualArgs> OnGetDesignTimeSubViewVisual;

		/// <summary>
		/// Asks a design-time host for a visual of a nested view model by raising
		/// OnGetDesignTimeSubViewVisual with a shared args object; a handler sets
		/// ResultingViewModelVisual on it. Returns null when nobody subscribes, or when the handler
		/// leaves the result unset. ListViewDesignTime is the caller.
		/// </summary>
		internal Visual GetDesignTimeSubViewVisual(string bestguessvmname)
		{
			if (OnGetDesignTimeSubViewVisual != null)
			{
				DesignTimeSubViewVisualArgs dsargs = new DesignTimeSubViewVisualArgs(){RequestedViewModelName = bestguessvmname};
				OnGetDesignTimeSubViewVisual.Invoke(this, dsargs);
				return dsargs.ResultingViewModelVisual;
			}
			return null;
		}

		/// <summary>
		/// Renders a view model in preview mode into a new control and returns it, handing the
		/// runtime view model back through vm. The control is added to the given panel before the
		/// iteration so that resource lookups made while the controls are built can resolve through
		/// that parent. Width and Height are then fixed to the measured DesiredSize, and
		/// RemoveTheImposedMaxWidth runs once the control is loaded.
		/// </summary>
		public ViewModelWPFUserControl CreateUserControlForModlrPreview(EcoSpace es, out Runtime.ViewModel vm, Panel parentToAddToSoThatStylesCanBeLocated, IEcoServiceProvider spToUse, bool labelOnTop, Func<ViewModelColumn, FrameworkElement, FrameworkElement> TheOnGetMountOfViewModelDesignTimeIndicator)
		{
			// Kept for SimpleUIFor, which in preview lets this callback replace a text box that
			// mounts another view model with a design-time indicator.
			_TheOnGetMountOfViewModelDesignTimeIndicator = TheOnGetMountOfViewModelDesignTimeIndicator;
			m_targetcontrol = new ViewModelWPFUserControl(){LabelOnTop = labelOnTop};
			// Set before Iterate because AddViewModelColumn, SetExpressionOnHandle,
			// ConnectMasterDetail and AddViewModelAction all return early in preview, so no OCL
			// columns or currency handles are built for a preview.
			m_targetcontrol.Preview = true;
			parentToAddToSoThatStylesCanBeLocated.Children.Add(m_targetcontrol);
			vm = _spanXmlIterator.Iterate(this, this, null, m_targetcontrol.EcoSpaceType, es, HookViewModelEvents, spToUse, false);
			m_targetcontrol.Width = m_targetcontrol.DesiredSize.Width;
			m_targetcontrol.Height = m_targetcontrol.DesiredSize.Height;
			// Any exception from applying the deferred column overrides is swallowed here, so the
			// preview still gets returned; PopulateUserControl makes the same call without this
			// guard.
			try
			{
				m_targetcontrol.DeferedColumnOverridesDo(); //Horisontal List will get stretch because of this. So we fixin' ...
			}
			catch
			{
			}
			m_targetcontrol.ConsiderSplitters(vm);
			// An out parameter cannot be captured by a lambda in C#, so the Loaded handler
			// captures this local copy instead.
			var copyofvm = vm;
			m_targetcontrol.Loaded += (s, e) => m_targetcontrol.RemoveTheImposedMaxWidth(copyofvm);
			return m_targetcontrol;
		}

		/// <summary>
		/// Handed to every ViewModelClass in vm_OnViewModelClassCreated as its way to find a
		/// binding source; it resolves to that class's own handle.
		/// </summary>
		private object FunctionToFindBindingSource(ViewModelClass vclass)
		{
			return GetBindingSourceFor(vclass);
		}
		
		/// <summary>
		/// Root variant given to the view model itself: givebackroot makes GetBindingSourceFor use
		/// the view model's RootHandle, which holds the visible, enabled and read-only companion
		/// columns.
		/// </summary>
		private object FunctionToFindBindingSourceRoot()
		{
			return GetBindingSourceFor(m_targetcontrol.ViewModel.RootViewModelClass, true);
		}

		/// <summary>
		/// Passed to Iterate as a callback, so it runs for each view model the iterator creates.
		/// The user control gets its own hooks first, then this instance adds class-creation, root
		/// binding source and column-override handlers.
		/// </summary>
		internal void HookViewModelEvents(Runtime.ViewModel vm)
		{
			m_targetcontrol.HookViewModelEvents(vm);
			vm.OnViewModelClassCreated += vm_OnViewModelClassCreated;		
			vm.FunctionToFindBindingSource = FunctionToFindBindingSourceRoot;
			vm.OnColumnUIOverride += vmimp_OnColumnUIOverride; //so that this.. superior ViewModelWPFUserControl can see it (is triggered by this instance)
		}

		/// <summary>
		/// For content-override columns a placeholder grid is built here and ContinueWithDefault is
		/// cleared so no default control is rendered; the event is forwarded to the user control in
		/// every case, override or not.
		/// </summary>
		private void vmimp_OnColumnUIOverride(object sender, OnColumnUIOverrideArgs e)
		{
			if (e.ViewModelColumn.ContentOverride)
			{
				HandleContentOverride(e.ViewModelColumn);
				e.ContinueWithDefault = false;
			}
			m_targetcontrol.vm_OnColumnUIOverride(sender, e);
		}

		/// <summary>
		/// Each class created by the view model gets the target control's Current as its
		/// current-element lookup and this instance's per-class binding source lookup.
		/// </summary>
		private void vm_OnViewModelClassCreated(object sender, ViewModelClassCreatedArgs e)
		{
			e.ViewModelClass.FunctionToFindCurrent = m_targetcontrol.Current;
			e.ViewModelClass.FunctionToFindBindingSource = FunctionToFindBindingSource;
		}

		/// <summary>
		/// Runtime counterpart of the preview method: clears the given control, iterates the view
		/// model using the EcoSpace as service provider, applies deferred overrides and splitters,
		/// optionally adds a menu button, and hooks first-visible focus, tab-separated export and
		/// the max-width release on Loaded.
		/// </summary>
		public ViewModel.Runtime.ViewModel PopulateUserControl(ViewModelWPFUserControl viewModelWPFUserControl, Type EcoSpaceType, EcoSpace ecoSpace)
		{ 
			m_targetcontrol = viewModelWPFUserControl;
			viewModelWPFUserControl.Clear();
			var ser = (IEcoServiceProvider)ecoSpace;
			// The final argument is true here and false in the preview path; the iterator decides
			// what it changes.
			var vm = _spanXmlIterator.Iterate(this, this, null, EcoSpaceType, ecoSpace, HookViewModelEvents, ser, true);
			m_targetcontrol.DeferedColumnOverridesDo();
			m_targetcontrol.ConsiderSplitters(vm);
			if (m_targetcontrol.MenuButtonOnGridAndGroup)
			{
				// The menu button is built for the root class and placed in column 1000; a WPF
				// Grid clamps a column index past its definitions to the last column, so the
				// button lands in the rightmost column of the content grid.
				UIElement menuButton = GetMenuButton(vm.RootViewModelClass);
				Grid.SetColumn(menuButton, 1000);
				(m_targetcontrol.Content as Grid)!.Children.Add(menuButton);
 			}
			// Handled once: the handler unsubscribes itself the first time the control becomes
			// visible.
			m_targetcontrol.IsVisibleChanged += viewModelWPFUserControl_IsVisibleChanged;
			vm.OnGetGridDataAsTabSepDataForRootColumn += Vm_OnGetGridDataAsTabSepDataForRootColumn;
			m_targetcontrol.Loaded += (s, e) => m_targetcontrol.RemoveTheImposedMaxWidth(vm);
			return vm;
		}

		/// <summary>
		/// Answers a request for a root column's data as tab-separated text. ResultingData is only
		/// set when the named column exists and its detail class is backed by an ExpressionHandle;
		/// in every other case the args are left as they were.
		/// </summary>
		private void Vm_OnGetGridDataAsTabSepDataForRootColumn(object sender, ViewModel.Runtime.ViewModel.OnGetGridDataAsTabSepDataForRootColumnEventArgs e)
		{
			if (sender is ViewModel.Runtime.ViewModel vm)
			{
				if (vm.RootViewModelClass is { } rvc)
				{
					var colx = rvc.ColumnFromName(e.ColumnName);
					if (colx is { DetailAssociation: { Handle: ExpressionHandle } })
					{
						e.ResultingData = colx.DetailAssociation.GetTabSepDataFromHandle();
					}
				}
			}
		}
		
		/// <summary>
		/// The first time the control turns visible, focus is moved to the first focusable element
		/// inside it; removing the handler keeps later visibility changes from stealing focus.
		/// </summary>
		private void viewModelWPFUserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (sender is ViewModelWPFUserControl vmwpfc && vmwpfc.IsVisible)
			{
				//so this is only done the first time.
				vmwpfc.IsVisibleChanged -= viewModelWPFUserControl_IsVisibleChanged; 
				vmwpfc.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
			}
		}

		/// <summary>
		/// Lets the iterator ask whether rendering is a preview; this reads the target control, so
		/// it must not be called before one is assigned.
		/// </summary>
		bool IViewDataCreator.GetIsPreview()
		{
			return m_targetcontrol.Preview;
		}

		/// <summary>
		/// Creates a bare ExpressionHandle with no default nestings or properties, so only the OCL
		/// columns added later by AddViewModelColumn exist on it. It is registered in the view
		/// model's SpawnedDataComponents under the given name, which also becomes its RefName;
		/// GetBindingSourceFor uses this to make per-row handles with generated names.
		/// </summary>
		public RootedHandle CreateHandle(Runtime.ViewModel vm, string name)
		{
			ExpressionHandle handleToUse = new ExpressionHandle();
			handleToUse.AddDefaultNestings = false;
			handleToUse.AddDefaultProperties = false;
			vm.SpawnedDataComponents.Add(name, handleToUse);
			handleToUse.RefName = name;
			return handleToUse;
		}

		/// <summary>
		/// Adds one OCL column, named by the column's RuntimeName, to the class handle; the
		/// bindings built in SimpleUIFor and Combobox look values up by that same RuntimeName.
		/// Skipped in preview and for PS-expression columns, whose values come from the OclPSHandle
		/// set up in SetExpressionOnHandle.
		/// </summary>
		public void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol)
		{
			if (this.m_targetcontrol.Preview)
				return;
				
			if (vcol.IsPSExpression)
			{
				return;
			}
			var c = new OclColumn();
			c.Name = vcol.RuntimeName;
			c.Expression = vcol.Expression;
			vclass.Handle.Columns.Add(c);
		}

		/// <summary>
		/// Puts an action's enable-expression override into a handle so BindingForEnable can bind
		/// to it. An empty override means nothing is added.
		/// </summary>
		void IViewDataCreator.AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol)
		{
			if (this.m_targetcontrol.Preview)
				return;
			if (vcol.IsAction && vcol.EnableExpressionOverrideFromAbstractAction != "")
			{
				//we only need expressions in the handle if we are loaded from DESIGN TIME described ecomodels.
				if (vcol.GetAbstractAction() is ClassActionRuntime)
				{
					var colgurka = new OclColumn();
					colgurka.Expression = vcol.EnableExpressionOverrideFromAbstractAction;
					colgurka.Name = vcol.NameOfEnabledColumnInRootHandle(); 
					((vclass.Handle as ExpressionHandle).Columns).Add(colgurka);
				}
				else
					vcol.ViewModel.RootHandle.Columns[vcol.NameOfEnabledColumnInRootHandle()].Expression = vcol.EnableExpressionOverrideFromAbstractAction;
			}
		}

		/// <summary>
		/// Sets the OCL expression a class is evaluated with. A class whose root column is a PS
		/// expression gets a new OclPSHandle named "PSHandle" plus its runtime name, registered in
		/// SpawnedDataComponents and replacing the class handle; otherwise the expression goes onto
		/// an existing ExpressionHandle, and any other handle type is left unchanged.
		/// </summary>
		public void SetExpressionOnHandle(string exp, ViewModelClass vclass)
		{
			if (this.m_targetcontrol.Preview)
				return;
			if (vclass.RootColumn != null && vclass.RootColumn.IsPSExpression)
			{
				var psh = new OclPSHandle{ AddRootVariables = true };
				string hname = "PSHandle" + vclass.RuntimeName;
				vclass.Handle = psh;
				vclass.ViewModel.SpawnedDataComponents.Add(hname, psh);
				psh.Expression = (exp);
			}
			else if (vclass.Handle is ExpressionHandle)
			{
				(vclass.Handle as ExpressionHandle).Expression = exp;
			}
		}

		/// <summary>
		/// Links a detail class to its master in preview-free mode. The detail handle is rooted on
		/// the master's currency handle when it has one, else on the master handle itself; a
		/// class-typed detail then gets its own currency handle that follows the detail's current
		/// OCL variable.
		/// </summary>
		public void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail)
		{
			if (this.m_targetcontrol.Preview)
				return;
				
			// Both branches only act when the detail has a handle; a detail without one keeps no
			// root link.
			if (vclassMaster.CurrencyHandle != null) // a master will always be an objectexpressionhandle  
			{
				if (vclassDetail.Handle != null) // wikis..
					vclassDetail.Handle.RootHandle = vclassMaster.CurrencyHandle as ElementHandle;
			}
			else
			{
				if (vclassDetail.Handle != null) // wikis..
					vclassDetail.Handle.RootHandle = vclassMaster.Handle;
			}

			// Add current object handle as detail
            if(vclassDetail.RootColumn.ExpressionResultType !=null && vclassDetail.RootColumn.ExpressionResultType.ClassifierType == ClassifierType.Class)
            {
                var dh = new CurrencyManagerHandleWPF();
                dh.AutoSelectFirst = true;
                dh.AddDefaultProperties = false;
                dh.AddDefaultNestings = false;
				// The currency handle is registered under master name, a dot, then the detail root
				// column name, for example "Order.Lines" for master Order and root column Lines.
				vclassMaster.ViewModel.SpawnedDataComponents.Add(vclassMaster.RuntimeName+"."+vclassDetail.RootColumn.RuntimeName, dh);
                dh.RootHandle = vclassDetail.Handle;
                // Its RefName is "CH_" plus the detail handle's RefName, so it can be told apart
                // from the handle it follows.
                dh.RefName = "CH_"+dh.RootHandle.RefName;
				vclassDetail.CurrencyHandle = dh;
					
				// The handle gets the view model's OCL variables so its currency expression, the
				// name of the detail's current variable, can be evaluated.
				dh.Variables = vclassDetail.ViewModel.OclVariables(false);
				// A column used as a pick list gets a disabled currency handle with an empty
				// currency expression, so it does not follow the current variable like other
				// details do.
				if (!vclassDetail.RootColumn.ColumnUsedForPickList)
					dh.OptionalCurrencyExpression = vclassDetail.NameOfCurrentVariable_Ocl();
				else
				{
					dh.Enabled = false;
					dh.OptionalCurrencyExpression = "";
				}
				// Subscribing the class's CurrentSubscriber to both handles lets the class learn
				// when the current element or the list changes.
				dh.SubscribeToElement(vclassDetail.CurrentSubscriber);
            }

			if (vclassDetail.Handle != null)
				vclassDetail.Handle.SubscribeToElement(vclassDetail.CurrentSubscriber);

			// The current-element lookup is set here as well, since a detail is connected after
			// vm_OnViewModelClassCreated has already run for it.
			vclassDetail.FunctionToFindCurrent = m_targetcontrol.Current;
		}
		#region Implementation of IViewDataCreator

		/// <summary>
		/// Fixed by the constructor and reported to the iterator through IViewDataCreator.
		/// </summary>
		public bool ReadOnly { get; private set; }

		/// <summary>
		/// Mirrors the target control's flag, so it is only meaningful once a target control has
		/// been assigned.
		/// </summary>
		public bool Preview { get => m_targetcontrol.Preview; }

		#endregion

		#region XAML GUI helper methods

		#region Implementation of IViewUICreator
		/// <summary>
		/// Builds the layout grid from the view model's cell counts: each column and row is
		/// auto-sized with the unit size as its minimum. For example ColCount 4 and ColWidth 100
		/// give four auto columns of at least 100 and a control minimum width of 400.
		/// </summary>
		public void PrepareDisplayGrid(ViewModel.Runtime.ViewModel vm)
		{
			for (int i = 0; i < vm.ColCount; i++)
				m_targetcontrol.layoutGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto), MinWidth = vm.ColWidth });
			for (int i = 0; i < vm.RowCount; i++)
				m_targetcontrol.layoutGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto), MinHeight = vm.RowHeight });
			m_targetcontrol.MinWidth = vm.ColWidth * vm.ColCount;
			m_targetcontrol.MinHeight = vm.RowHeight * vm.RowCount;
			// A root class with a placing container switches the control into placing-container
			// mode; GridFor checks this before stretching the last grid column.
			if (vm.RootViewModelClass != null && vm.RootViewModelClass.PlacingContainer != null)
				m_targetcontrol.PlacingContainerRenderingMode = true;
		}

		/// <summary>
		/// Renders a column's in-place popup: a button opens a popup whose content is rendered by a
		/// nested iteration into a grid of its own. That grid is swapped in through
		/// _inplacePopupRenderingGrid, which GetControlParentEvenIfInListBoxRow prefers, so the
		/// nested controls land in it; the finally block restores the previous grid so nested
		/// popups unwind correctly.
		/// </summary>
		public void InPlacePopup(ViewModelColumn vcol)
		{
			Button popupButton = CommonActionAndInplacePopup(vcol, null, false);
			Grid previousPopupGrid = _inplacePopupRenderingGrid;
			_inplacePopupRenderingGrid = new Grid();
			try
			{
				_spanXmlIterator.IterateForInPlacePopup(this, vcol);
				// Earlier artifacts are dropped and "control" is set to the popup button, so
				// DoPlacingContainer and style lookups find the button rather than anything the
				// nested iteration registered.
				vcol.SpawnedArtifacts.Clear();
				vcol.SpawnedArtifacts.Add("control", popupButton);
				// A detail class with a placing container that is not shown as a grid gets a flex
				// layout; otherwise the grid is sized to cover every placed child.
				if (vcol.DetailAssociation.PlacingContainer != null && !vcol.DetailAssociation.DisplayAsGrid)
				{
					FrameworkElement placed = DoPlacingContainer(vcol.DetailAssociation, vcol.DetailAssociation.PlacingContainer, _inplacePopupRenderingGrid, false);
					_inplacePopupRenderingGrid.Children.Add(placed);
				}
				else
				{
					// Each count is the largest end of column plus span, or row plus span, over
					// all children. For example a child at column 2 with span 3 ends at 5, so five
					// column definitions are added.
					int columnCount = 0;
					int rowCount = 0;
					foreach (FrameworkElement child in _inplacePopupRenderingGrid.Children)
					{
						int columnEnd = Grid.GetColumn(child) + Grid.GetColumnSpan(child);
						int rowEnd = Grid.GetRow(child) + Grid.GetRowSpan(child);
						if (columnEnd > columnCount)
							columnCount = columnEnd;
						if (rowEnd > rowCount)
							rowCount = rowEnd;
					}
					for (int i = 0; i < columnCount; i++)
						_inplacePopupRenderingGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto), MinWidth = vcol.ViewModel.ColWidth });
					for (int i = 0; i < rowCount; i++)
						_inplacePopupRenderingGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto), MinHeight = vcol.ViewModel.RowHeight });
				}
				// A transparent popup below the button; StaysOpen false makes it close when the
				// user clicks outside it.
				Popup popup = new Popup();
				popup.AllowsTransparency = true;
				popup.StaysOpen = false;
				popup.Child = _inplacePopupRenderingGrid;
				popup.PlacementTarget = popupButton;
				popup.Placement = PlacementMode.Bottom;
				// The Tag now carries both the column and the popup, which ctrl_InPlacePopupClick
				// unpacks; the button's Tag was the bare column before this.
				popupButton.Tag = new ViewColRefPlusOneMoreThing() { ViewModelColumn = vcol, OneMoreThing = popup };
				vcol.SpawnedArtifacts.Add("InplacePopup", popup);
			}
			finally
			{
				_inplacePopupRenderingGrid = previousPopupGrid;
			}
		}

		/// <summary>
		/// Action columns become buttons through the shared builder, with the click wired to
		/// execute the action.
		/// </summary>
		public void Action(ViewModelColumn vcol, System.Action onExecute)
		{
			CommonActionAndInplacePopup(vcol, onExecute, true);
		}

		/// <summary>
		/// Builds the button for an action or in-place popup, or returns null when another column
		/// renders this action. The caption is the presentation string, or outside design and
		/// preview a binding; the button's DataContext is bound to the owning class source so click
		/// handlers can read the row element.
		/// </summary>
		private Button CommonActionAndInplacePopup(ViewModelColumn vcol, System.Action onExecute, bool isActionNotInplacePopup)
		{
			Button result = null;
			if (vcol.GetActionRenderedBy() == null)
			{
				Button button = new Button();
				result = button;
				TextBlock caption = new TextBlock() { Text = vcol.PresentationString };
				button.Content = CheckIconAndEmbedInStackIfUsed(vcol, caption);
				if (!m_targetcontrol.DesignMode && !m_targetcontrol.Preview)
				{
					// A presentation string of the form "<Column:Name>" binds the caption to that
					// column: for "<Column:Title>" the text after the colon with ">" removed gives
					// "Title". Otherwise a label-expression column, if any, drives the caption.
					if (vcol.PresentationString.StartsWith("<Column:"))
					{
						string columnName = vcol.PresentationString.Substring(vcol.PresentationString.IndexOf(":") + 1).Replace(">", "");
						Binding captionBinding = new Binding(columnName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay };
						caption.SetBinding(TextBlock.TextProperty, captionBinding);
					}
					else
					{
						ViewModelColumn labelColumn = vcol.GetLabelExpressionColumnNoneGrid();
						if (labelColumn != null)
						{
							Binding captionBinding = new Binding(labelColumn.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay };
							caption.SetBinding(TextBlock.TextProperty, captionBinding);
						}
					}
					Binding contextBinding = new Binding() { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay };
					button.SetBinding(FrameworkElement.DataContextProperty, contextBinding);
				}
				// The Tag holds the column so the click handlers know which action to run;
				// InPlacePopup later replaces it.
				button.Tag = vcol;
				if (isActionNotInplacePopup)
					button.Click += ctrl_Click;
				else
					button.Click += ctrl_InPlacePopupClick;
				BindingForVisible(button, vcol);
				BindingForEnable(button, vcol);
				// BindingForEnable has just set the enabled binding, so its ParentBinding exists
				// and gets the column's validation rules.
				BindingExpression enableExpression = button.GetBindingExpression(UIElement.IsEnabledProperty);
				Binding enableBinding = enableExpression.ParentBinding;
				AddValidations(enableBinding, vcol);
				// Buttons are placed without a separate label because their caption already shows
				// the presentation string.
				AddAndPosition(vcol, button, false);
				BindingForExplicitStyleColumn(button, vcol);
				// A button reaching the last grid column outside a placing container is capped at
				// three times its span width and aligned left. For example ColSpan 2 and ColWidth
				// 80 give a MaxWidth of 480.
				if (vcol.ColSpan + vcol.XPos >= vcol.ViewModel.ColCount && vcol.PlacingContainer == null)
				{
					button.MaxWidth = vcol.ColSpan * vcol.ViewModel.ColWidth * 3;
					button.HorizontalAlignment = HorizontalAlignment.Left;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns the control unchanged when the column has no icon. With an icon, a horizontal
		/// stack holds the icon before or after the control, or the icon alone when the control is
		/// null.
		/// </summary>
		private UIElement CheckIconAndEmbedInStackIfUsed(ViewModelColumn vcol, UIElement realcontrol)
		{
			if (HasIcon(vcol, out string iconChars, out bool iconAfter))
			{
				StackPanel stack = new StackPanel() { Orientation = Orientation.Horizontal };
				TextBlock icon = new TextBlock() { Text = iconChars, VerticalAlignment = VerticalAlignment.Center };
				// The icon glyphs are drawn with the font family named by
				// IconFontFamilyResourceName, looked up as a dynamic resource so style changes are
				// followed.
				icon.SetResourceReference(TextBlock.FontFamilyProperty, ViewModelWPFUserControl.IconFontFamilyResourceName);
				if (!iconAfter)
				{
					icon.Margin = new Thickness(0, 0, 0, 0);
					stack.Children.Add(icon);
				}
				if (realcontrol != null)
					stack.Children.Add(realcontrol);
				if (iconAfter)
				{
					icon.Margin = new Thickness(0, 0, 0, 0);
					stack.Children.Add(icon);
				}
				return stack;
			}
			return realcontrol;
		}

		/// <summary>
		/// Picks and builds the control for one column. The checks run in a fixed order, so the
		/// first match wins: group box, editable DateTime, byte array blob, editable bool, static
		/// text, XAML symbol, SVG, rich text, link, image URL, and finally a TextBox. For instance
		/// a static column tagged DataIsLink skips the static TextBlock and, unless it is tagged as
		/// a symbol, SVG or rich text, becomes a link. Every branch ends with the visible binding,
		/// placement with or without a label, and the style column hook.
		/// </summary>
		public void SimpleUIFor(ViewModelColumn vcol)
		{
			FrameworkElement ctrl;
			bool addLabel = true;
			// A content override replaces the default control entirely; HandleContentOverride
			// places its own grid.
			if (vcol.ContentOverride)
			{
				HandleContentOverride(vcol);
				return;
			}

			Type resultType = vcol.GetNonNullableResultType();
			bool dataIsLink = vcol.TaggedValues.ValueForTagBoolean("DataIsLink", false);
			bool dataIsImageUrl = vcol.TaggedValues.ValueForTagBoolean("DataIsImageUrl", false);
			// A group box gets no side label; its header shows the column value instead. Its
			// content grid is recorded under "contentgrid" so AddAndPosition can later move the
			// group's child columns into it when FinalizeUI runs the postponed adds.
			if (vcol.IsGroupBox)
			{
				addLabel = false;
				Grid contentGrid = new Grid();
				Grid encloserGrid = new GridForDatagridAndGroupBox();
				ctrl = encloserGrid;
				vcol.SpawnedArtifacts.Add("enclosergrid", encloserGrid);
				vcol.SpawnedArtifacts.Add("contentgrid", contentGrid);
				if (m_targetcontrol.MenuButtonOnGridAndGroup)
				{
					encloserGrid.Children.Add(GetMenuButton(vcol.OwningDisplayClass));
				}
				// Spans below 1 count as 1, so the content grid has at least one column and one
				// row.
				int colSpan = vcol.ColSpan > 1 ? vcol.ColSpan : 1;
				int rowSpan = vcol.RowSpan > 1 ? vcol.RowSpan : 1;
				for (int i = 0; i < colSpan; i++)
					contentGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Auto), MinWidth = vcol.ViewModel.ColWidth });
				for (int i = 0; i < rowSpan; i++)
					contentGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto), MinHeight = vcol.ViewModel.RowHeight });
				contentGrid.ShowGridLines = m_targetcontrol.ShowGrid;
				TextBlock header = new TextBlock();
				GroupBox groupBox = new GroupBox() { Content = contentGrid };
				encloserGrid.Children.Add(groupBox);
				vcol.SpawnedArtifacts.Add("actualcontrol", groupBox);
				// The header TextBlock also serves as the group box's automation label.
				AutomationProperties.SetLabeledBy(groupBox, header);
				Binding headerBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay };
				AddStringFormat(headerBinding, vcol);
				header.SetBinding(TextBlock.TextProperty, headerBinding);
				groupBox.Header = header;
				// The group box holds a fixed size until the layout grid has been measured.
				KeepDefaultSizeUntilMessured(groupBox, vcol.ViewModel, vcol);
			}
			else if (resultType == typeof(DateTime) && !vcol.IsStatic)
			{
				// Editable dates use a DatePicker whose selected date goes through DateConverter,
				// with the mode chosen from the column type.
				ctrl = new DatePicker();
				Binding dateBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = CommonXamlStuff.DeduceModeFromType(vcol), UpdateSourceTrigger = m_targetcontrol.UpdateSourceTrigger, Converter = new DateConverter() };
				AddStringFormat(dateBinding, vcol);
				(ctrl as DatePicker).SetBinding(DatePicker.SelectedDateProperty, dateBinding);
				AddValidations(dateBinding, vcol);
				BindingForEnable(ctrl, vcol);
			}
			else if (resultType == typeof(byte[]))
			{
				// Image blobs show the picture with a "..." button below it for loading a new
				// file. In design or preview the whole grid is swapped for a placeholder, so
				// nothing is bound.
				if (CheckTag(vcol, EcoTaggedValues.BlobTypeEnum.Image))
				{
					Binding imageBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay, Converter = new ImageBlobConverter() };
					Grid imageGrid = new Grid();
					imageGrid.RowDefinitions.Add(new RowDefinition());
					// The second row is auto-sized so the 20-pixel button keeps its height and the
					// image takes the rest.
					imageGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(0, GridUnitType.Auto) });
					ctrl = imageGrid;
					Image img = new Image();
					RenderOptions.SetBitmapScalingMode(img, BitmapScalingMode.HighQuality);
					Button changeImageButton = new Button();
					changeImageButton.Tag = vcol;
					changeImageButton.Click += changeimgbutton_Click;
					changeImageButton.Height = 20;
					changeImageButton.Content = new TextBlock() { Text = "..." };
					Grid.SetRow(changeImageButton, 1);
					imageGrid.Children.Add(img);
					imageGrid.Children.Add(changeImageButton);
					vcol.SpawnedArtifacts.Add("image", img);
					vcol.SpawnedArtifacts.Add("imagebutton", changeImageButton);
					if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
					{
						ctrl = AddPreviewPlaceholder("Image from db");
					}
					else
					{
						img.SetBinding(Image.SourceProperty, imageBinding);
						BindingForEnable(changeImageButton, vcol);
						// The change button collapses when the column's enabled value in the root
						// handle is false.
						changeImageButton.SetBinding(UIElement.VisibilityProperty, new Binding(vcol.NameOfEnabledColumnInRootHandle()) { Source = GetBindingSourceFor(vcol.ViewModel.RootViewModelClass, true), Mode = BindingMode.OneWay, Converter = new BoolToVisibilityConverter() { UseCollapseRatherThanHidden = true } });
						// When the column renders an action, a left click on the image runs it for
						// the image's DataContext row.
						if (vcol.GetRendersAction() != null)
							img.MouseLeftButtonUp += (s, e) => ConsiderExecuteRendersAction(s, vcol, img.DataContext);
					}
				}
				else
				{
					// Other blobs get a Download link and an Upload button side by side; the
					// button's column is auto-sized.
					Grid fileGrid = new Grid();
					fileGrid.ColumnDefinitions.Add(new ColumnDefinition());
					fileGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(0, GridUnitType.Auto) });
					ctrl = fileGrid;
					Button uploadButton = new Button();
					uploadButton.Tag = vcol;
					uploadButton.Click += UploadFile_Click;
					uploadButton.Content = new TextBlock() { Text = "Upload" };
					uploadButton.Margin = new Thickness(10, 0, 10, 0);
					Grid.SetColumn(uploadButton, 1);
					Hyperlink downloadLink = new Hyperlink();
					downloadLink.Click += DownloadFile_Click;
					downloadLink.Inlines.Add("Download");
					downloadLink.Tag = vcol;
					TextBlock downloadText = new TextBlock(downloadLink);
					Grid.SetColumn(downloadText, 0);
					fileGrid.Children.Add(downloadText);
					fileGrid.Children.Add(uploadButton);
					if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
					{
						ctrl = AddPreviewPlaceholder("Image from db");
					}
					else
					{
						BindingForEnable(uploadButton, vcol);
						uploadButton.SetBinding(UIElement.VisibilityProperty, new Binding(vcol.NameOfEnabledColumnInRootHandle()) { Source = GetBindingSourceFor(vcol.ViewModel.RootViewModelClass, true), Mode = BindingMode.OneWay, Converter = new BoolToVisibilityConverter() { UseCollapseRatherThanHidden = true } });
					}
				}
			}
			else if (resultType == typeof(bool) && !vcol.IsStatic)
			{
				ctrl = new CheckBox();
				Binding checkBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = CommonXamlStuff.DeduceModeFromType(vcol), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
				AddStringFormat(checkBinding, vcol);
				// When the check box renders an action, the binding is made one-way so clicking
				// does not write the value, and both a click and the Space key run the action
				// instead.
				if (vcol.GetRendersAction() != null)
				{
					checkBinding.Mode = BindingMode.OneWay;
					(ctrl as CheckBox).Click += (s, e) => ConsiderExecuteRendersAction(s, vcol, ctrl.DataContext);
					ctrl.PreviewKeyDown += (s, e) =>
						{
							if (e.Key == Key.Space)
								ConsiderExecuteRendersAction(s, vcol, ctrl.DataContext);
						};
				}
				(ctrl as CheckBox).SetBinding(ToggleButton.IsCheckedProperty, checkBinding);
				AddValidations(checkBinding, vcol);
				BindingForEnable(ctrl, vcol);
			}
			else if (vcol.IsStatic && !dataIsLink && !dataIsImageUrl)
			{
				// Static text is a TextBlock; in preview it shows the column's runtime name
				// instead of data.
				ctrl = new TextBlock();
				if (m_targetcontrol.Preview)
				{
					(ctrl as TextBlock).Text = vcol.RuntimeName;
				}
				else
				{
					Binding textBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay };
					AddStringFormat(textBinding, vcol);
					(ctrl as TextBlock).SetBinding(TextBlock.TextProperty, textBinding);
					AddValidations(textBinding, vcol);
					// Text wraps when the column spans several rows or sits in a placing
					// container.
					if (vcol.RowSpan > 1 || vcol.PlacingContainer != null)
					{
						(ctrl as TextBlock).TextWrapping = TextWrapping.Wrap;
					}
				}
				if (vcol.IsNumericType())
				{
					(ctrl as TextBlock).TextAlignment = TextAlignment.Right;
				}
				if (vcol.GetRendersAction() != null)
				{
					// The text block is wrapped: a new outer TextBlock holds a Hyperlink around
					// the original one, and the click runs the action for the outer block's
					// DataContext, since the lambda reads ctrl when clicked.
					TextBlock innerText = ctrl as TextBlock;
					ctrl = new TextBlock();
					Hyperlink actionLink = new Hyperlink();
					actionLink.Inlines.Add(innerText);
					actionLink.Click += (s, e) => ConsiderExecuteRendersAction(s, vcol, ctrl.DataContext);
					(ctrl as TextBlock).Inlines.Add(actionLink);
				}
			}
			else if (resultType == typeof(string) && CheckTag(vcol, EcoTaggedValues.BlobTypeEnum.XamlSymbol))
			{
				if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
				{
					ctrl = AddPreviewPlaceholder("Symbol");
				}
				else
				{
					// The symbol text is converted into the grid's background brush.
					Binding symbolBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay, Converter = new XamlSymbolFromTextConverterNew() };
					Grid symbolGrid = new Grid();
					ctrl = symbolGrid;
					symbolGrid.SetBinding(Panel.BackgroundProperty, symbolBinding);
					if (vcol.GetRendersAction() != null)
						ctrl.MouseLeftButtonUp += (s, e) => ConsiderExecuteRendersAction(s, vcol, ctrl.DataContext);
				}
			}
			else if (resultType == typeof(string) && CheckTag(vcol, EcoTaggedValues.BlobTypeEnum.SVG))
			{
				if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
				{
					ctrl = AddPreviewPlaceholder("SVG from data");
				}
				else
				{
					Binding svgBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay, Converter = new TextToSVGConverter() };
					Image svgImage = new Image();
					ctrl = svgImage;
					svgImage.Stretch = Stretch.Uniform;
					svgImage.SetBinding(Image.SourceProperty, svgBinding);
					vcol.SpawnedArtifacts.Add("svg", ctrl);
					// The lambda reads ctrl at click time, when it refers to the ButtonWithImage;
					// its DataContext is the row used for the action.
					if (vcol.GetRendersAction() != null)
					{
						ButtonWithImage imageButton = new ButtonWithImage();
						imageButton.Click += (s, e) => ConsiderExecuteRendersAction(s, vcol, ctrl.DataContext);
						imageButton.Content = ctrl;
						ctrl = imageButton;
					}
				}
			}
			else if (resultType == typeof(string) && CheckTag(vcol, EcoTaggedValues.BlobTypeEnum.RichText))
			{
				if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
				{
					TextBox placeholder = new TextBox();
					ctrl = placeholder;
					placeholder.Text = "RichText";
				}
				else
				{
					// The binding target is ZIndex rather than the document: each new value passes
					// through the converter, which was built with this RichTextBox and also turns
					// the document back into a string on LostFocus.
					RichTextBox rtb = new RichTextBox();
					// The document starts with a PageWidth of 2000; the SizeChanged handler below
					// sets it to the box's actual width once that is above 10.
					rtb.Document = new FlowDocument() { PageWidth = 2000 };
					PersistedStringToRichTextConverter theconverter = new PersistedStringToRichTextConverter(rtb);
					object richTextSource = GetBindingSourceFor(vcol.OwningDisplayClass);
					// Writes back into the row the box shows: a list row's own tuple, or the provider's row.
					rtb.LostFocus += (s, e) =>
						{
							// Skipped when the class has no current-element lookup. The source is
							// either a DataSourceProvider, whose Data is the shown tuple, or in a
							// list row the row's DataContext itself; only a RenderedTuple is
							// written to.
							if (vcol.ViewModelClass.FunctionToFindCurrent != null)
							{
								object shownTuple = richTextSource is DataSourceProvider ? (richTextSource as DataSourceProvider).Data : richTextSource;
								if (shownTuple is RenderedTuple)
									vcol.OwningDisplayClass.Handle.SetRenderedElementProperty(shownTuple, vcol.RuntimeName, theconverter.RichTextToString(), false);
							}
						};
					Binding richTextBinding = new Binding(vcol.RuntimeName) { Source = richTextSource, Mode = BindingMode.OneWay, Converter = theconverter };
					ctrl = rtb;
					rtb.SetBinding(Panel.ZIndexProperty, richTextBinding);
					rtb.SizeChanged += (s, e) =>
						{
							if (rtb.Document != null && rtb.ActualWidth > 10)
								rtb.Document.PageWidth = rtb.ActualWidth;
						};
				}
			}
			else if (dataIsLink)
			{
				// A link shows the value inside a Hyperlink; clicking opens it through the shell,
				// but only when TryGetWebLink accepts the text.
				TextBlock linkHolder = new TextBlock();
				ctrl = linkHolder;
				TextBlock inner = new TextBlock() { HorizontalAlignment = HorizontalAlignment.Stretch };
				Hyperlink link = new Hyperlink();
				link.Inlines.Add(inner);
				link.Click += (s, e) =>
					{
						if (!TryGetWebLink(inner.Text, out Uri linkUri))
							return;
						System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(linkUri.AbsoluteUri);
						startInfo.UseShellExecute = true;
						System.Diagnostics.Process.Start(startInfo);
					};
				linkHolder.Inlines.Add(link);
				if (m_targetcontrol.Preview)
				{
					inner.Text = vcol.RuntimeName;
				}
				else
				{
					Binding linkBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay };
					AddStringFormat(linkBinding, vcol);
					inner.SetBinding(TextBlock.TextProperty, linkBinding);
					AddValidations(linkBinding, vcol);
				}
			}
			else if (dataIsImageUrl)
			{
				// In design or preview the expression with its quotes removed is treated as a file
				// name under RootFolderForStaticImages; for an expression 'logo.png' the file name
				// is logo.png. An existing file is shown, otherwise a placeholder.
				if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
				{
					string imageName = vcol.Expression.Replace("'", "");
					string imagePath = ViewModelWPFUserControl.RootFolderForStaticImages + "/" + imageName;
					if (System.IO.File.Exists(imagePath))
					{
						DataIsImageUrlConverter urlConverter = new DataIsImageUrlConverter();
						ImageSource source = urlConverter.Convert(imageName, null, null, null) as ImageSource;
						Image staticImage = new Image() { Source = source };
						ctrl = staticImage;
						vcol.SpawnedArtifacts.Add("svg", ctrl);
						staticImage.Stretch = Stretch.Uniform;
					}
					else
						ctrl = AddPreviewPlaceholder("DataIsImageUrl");
				}
				else
				{
					Binding urlBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay, Converter = new DataIsImageUrlConverter() };
					Image urlImage = new Image();
					ctrl = urlImage;
					vcol.SpawnedArtifacts.Add("svg", ctrl);
					urlImage.Stretch = Stretch.Uniform;
					urlImage.SetBinding(Image.SourceProperty, urlBinding);
					if (vcol.GetRendersAction() != null)
					{
						ButtonWithImage imageButton = new ButtonWithImage();
						imageButton.Click += (s, e) => ConsiderExecuteRendersAction(s, vcol, ctrl.DataContext);
						imageButton.Content = ctrl;
						ctrl = imageButton;
					}
				}
			}
			else
			{
				// Default editor: a TextBox with a mode chosen from the column type; AllowNull
				// shows null as empty text.
				ctrl = new TextBox();
				Binding textBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = CommonXamlStuff.DeduceModeFromType(vcol), UpdateSourceTrigger = m_targetcontrol.UpdateSourceTrigger };
				AddStringFormat(textBinding, vcol);
				if (vcol.AllowNull)
					textBinding.TargetNullValue = string.Empty;
				(ctrl as TextBox).SetBinding(TextBox.TextProperty, textBinding);
				BindingForReadOnly(ctrl as TextBox, vcol);
				AddValidations(textBinding, vcol);
				// A Length tagged value on the model element sets MaxLength when it parses as a
				// positive integer; text that does not parse, or 0, leaves it unlimited.
				if (vcol.ModelInfo != null && vcol.ModelInfo.TaggedValues.GetItemByTag(EcoTaggedValues.Length.Tag) != null)
				{
					if (int.TryParse(vcol.ModelInfo.TaggedValues.GetItemByTag(EcoTaggedValues.Length.Tag).Value, out int maxLength))
					{
						if (maxLength > 0)
							(ctrl as TextBox).MaxLength = maxLength;
					}
				}
				// Multi-row columns, or ones with a minimum vertical size in a placing container,
				// become multi-line editors that accept Return; in a seeker view model they also
				// accept Tab.
				if (vcol.RowSpan > 1 || vcol.GetPCMinSizeInYDirection() > 0)
				{
					(ctrl as TextBox).TextWrapping = TextWrapping.Wrap;
					(ctrl as TextBox).AcceptsReturn = true;
					if (vcol.ViewModel.IsSeeker())
						(ctrl as TextBox).AcceptsTab = true;
				}
				// Numeric value types, after stripping Nullable, are right-aligned.
				Type valueType = vcol.ExpressionResultType.ObjectType;
				valueType = TypeSupport.StripNullable(valueType);
				if (valueType == typeof(double) || valueType == typeof(int) || valueType == typeof(decimal) || valueType == typeof(double?) || valueType == typeof(int?) || valueType == typeof(decimal?) || valueType == typeof(float?) || valueType == typeof(float))
				{
					(ctrl as TextBox).TextAlignment = TextAlignment.Right;
				}
				// In preview a text box that mounts another view model can be replaced by the
				// host's indicator, which then takes the place of both control and label.
				if (m_targetcontrol.Preview && !string.IsNullOrEmpty(vcol.MountPointToViewModelIdIfSet))
				{
					if (_TheOnGetMountOfViewModelDesignTimeIndicator != null)
					{
						FrameworkElement mountIndicator = _TheOnGetMountOfViewModelDesignTimeIndicator.Invoke(vcol, ctrl);
						if (mountIndicator != null)
						{
							addLabel = false;
							ctrl = mountIndicator;
						}
					}
				}
			}
			BindingForVisible(ctrl, vcol);
			AddAndPosition(vcol, ctrl, addLabel);
			BindingForExplicitStyleColumn(ctrl, vcol);
		}

		/// <summary>
		/// Creates a menu button for a class and records it in MenuButtonDictionary under that
		/// class, making the list on first use. The context menu is filled only when the button is
		/// clicked, so it reflects the actions at that moment.
		/// </summary>
		private UIElement GetMenuButton(ViewModelClass owningDisplayClass)
		{
			Button menuButton = new Button();
			menuButton.ContextMenu = new ContextMenu();
			menuButton.SetResourceReference(FrameworkElement.StyleProperty, "menu.Button");
			// ZIndex 1000 draws the button above controls sharing its grid cell.
			Panel.SetZIndex(menuButton, 1000);
			if (!m_targetcontrol.MenuButtonDictionary.ContainsKey(owningDisplayClass))
				m_targetcontrol.MenuButtonDictionary.Add(owningDisplayClass, new List<Button>());
			m_targetcontrol.MenuButtonDictionary[owningDisplayClass].Add(menuButton);
			menuButton.Click += (s, e) =>
				{
					m_targetcontrol.PopulateMenuButton(menuButton.ContextMenu, owningDisplayClass);
					menuButton.ContextMenu.IsOpen = true;
				};
			return menuButton;
		}

		/// <summary>
		/// Accepts only text that, after trimming, parses as an absolute URI with an http, https or
		/// mailto scheme. Blank text, text without a scheme, or a file or other scheme returns
		/// false with uri set to null.
		/// </summary>
		private static bool TryGetWebLink(string text, out Uri uri)
		{
			if (!string.IsNullOrWhiteSpace(text) && Uri.TryCreate(text.Trim(), UriKind.Absolute, out uri))
			{
				return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps || uri.Scheme == Uri.UriSchemeMailto;
			}
			uri = null;
			return false;
		}

		/// <summary>
		/// A gray rounded border with centered text, used wherever design or preview cannot show
		/// real data.
		/// </summary>
		private FrameworkElement AddPreviewPlaceholder(string v)
		{
			Border placeholder = new Border() { BorderBrush = new SolidColorBrush(Colors.DarkGray), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(3) };
			placeholder.Child = new TextBlock() { Text = v, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center };
			return placeholder;
		}

		/// <summary>
		/// Runs the action a column renders. When the control's DataContext is a row element
		/// provider, the owning class's current variable is set to that element first, so in a list
		/// view the action acts on the clicked row and not the previous current one.
		/// </summary>
		private void ConsiderExecuteRendersAction(object sender, ViewModelColumn vcol, object datacontextNeededForListViews)
		{
			if (datacontextNeededForListViews is IElementProvider provider)
			{
				vcol.OwningDisplayClass.ViewModel.SetOclVariableValueFromName(vcol.OwningDisplayClass.NameOfCurrentVariable_Runtime(), provider.Element);
			}
			// The action only runs when the user control reports it enabled; the sender is
			// recorded first so the user control can tell which control triggered it.
			if (m_targetcontrol.CheckIfActionIsEnbled(vcol))
			{
				m_targetcontrol.LastClickedSenderByRendersAction = sender;
				vcol.ViewModel.ExecuteAction(vcol.ViewModelClass.RuntimeName, vcol.GetRendersAction().RuntimeName);
			}
		}

		/// <summary>
		/// The column's own BlobType tagged value wins when it is non-empty and is compared with
		/// the enum name; otherwise the model element's BlobType decides, and a column without
		/// model info is no match.
		/// </summary>
		private bool CheckTag(ViewModelColumn vcol, EcoTaggedValues.BlobTypeEnum value)
		{
			string local = vcol.TaggedValues.ValueForTag(EcoTaggedValues.BlobType.Tag, "");
			if (!string.IsNullOrEmpty(local))
				return local == value.ToString();
			return vcol.ModelInfo != null && EcoTaggedValues.BlobType.GetValue(vcol.ModelInfo.TaggedValues) == value;
		}

		/// <summary>
		/// Saves a blob column of the current element to a file. A sibling column named the column
		/// name plus "_FileName", when present, suggests the file name. Both OCL evaluations run
		/// through the async support service and are waited for, and any exception, including a
		/// cancelled permission demand, ends the download silently.
		/// </summary>
		private void DownloadFile_Click(object sender, RoutedEventArgs e)
		{
			ViewModelColumn vc = (sender as Hyperlink).Tag as ViewModelColumn;
			if (vc != null && vc.ViewModelClass.FunctionToFindCurrent != null)
			{
				IElement elem = vc.ViewModelClass.FunctionToFindCurrent.Invoke(vc.ViewModelClass);
				if (elem != null)
				{
					try
					{
						var permission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.PermissionState.Unrestricted);
						permission.Demand();
						SaveFileDialog dialog = new SaveFileDialog();
						dialog.FileName = "";
						dialog.DefaultExt = "";
						dialog.Filter = "";
						ViewModelColumn vcforname = vc.ViewModelClass.ColumnFromName(vc.Name + "_FileName");
						if (vcforname != null)
						{
							string filename = "";
							EcoServiceHelper.GetAsyncSupportService(m_targetcontrol.EcoSpace).PerformTaskAsyncWaitUntilFinished(() =>
								{
									filename = EcoServiceHelper.GetOclService(elem).Evaluate(elem, vcforname.Expression, vcforname.ViewModel.GetIExternalVariableList()).GetValue<string>();
								});
							dialog.FileName = filename;
						}
						if (dialog.ShowDialog().GetValueOrDefault())
						{
							string fileName = dialog.FileName;
							IElement target = null;
							EcoServiceHelper.GetAsyncSupportService(m_targetcontrol.EcoSpace).PerformTaskAsyncWaitUntilFinished(() =>
								{
									target = EcoServiceHelper.GetOclService(elem).Evaluate(elem, vc.Expression, vc.ViewModel.GetIExternalVariableList());
									// Reading AsObject inside the task makes the value be fetched
									// while the task runs, before it is used on this thread.
									_ = target.AsObject;
								});
							if (target != null && target.AsObject is byte[] data)
							{
								// FileMode.Create replaces an existing file at the chosen path.
								using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite))
								{
									stream.Write(data, 0, data.Length);
								}
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Upload uses the column's WindowsFileFilter tagged value as the dialog filter, or no
		/// filter when it is empty.
		/// </summary>
		private void UploadFile_Click(object sender, RoutedEventArgs e)
		{
			ViewModelColumn vc = (sender as Button).Tag as ViewModelColumn;
			string filter = vc.TaggedValueLocalAndModelInfo("WindowsFileFilter");
			if (string.IsNullOrEmpty(filter))
				filter = "";
			HandleChooseFile(vc, "", "", filter);
		}

		/// <summary>
		/// The image button falls back to a filter for common image file extensions.
		/// </summary>
		private void changeimgbutton_Click(object sender, RoutedEventArgs e)
		{
			ViewModelColumn vc = (sender as Button).Tag as ViewModelColumn;
			string filter = vc.TaggedValueLocalAndModelInfo("WindowsFileFilter");
			if (string.IsNullOrEmpty(filter))
				filter = "Image files (*.jpg, *.jpeg, *.jpe, *.jfif, *.png, *.gif) | *.jpg; *.jpeg; *.jpe; *.jfif; *.png; *.gif";
			HandleChooseFile(vc, "", "", filter);
		}

		/// <summary>
		/// Loads a chosen file into the column of the current element. An empty file changes
		/// nothing. The bytes are written only when the column's value is mutable; then the sibling
		/// "_FileName" column, if it exists and is mutable, receives the file name without its
		/// path. Any exception is swallowed.
		/// </summary>
		private void HandleChooseFile(ViewModelColumn vc, string FileName, string DefaultExt, string Filter)
		{
			if (vc != null && vc.ViewModelClass.FunctionToFindCurrent != null)
			{
				IElement current = vc.ViewModelClass.FunctionToFindCurrent.Invoke(vc.ViewModelClass);
				if (current != null)
				{
					try
					{
						var permission = new System.Security.Permissions.FileIOPermission(System.Security.Permissions.PermissionState.Unrestricted);
						permission.Demand();
						OpenFileDialog dialog = new OpenFileDialog();
						dialog.FileName = FileName;
						dialog.DefaultExt = DefaultExt;
						dialog.Filter = Filter;
						if (dialog.ShowDialog().GetValueOrDefault())
						{
							byte[] bytes;
							using (System.IO.FileStream stream = new System.IO.FileStream(dialog.FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read))
							{
								bytes = new byte[stream.Length];
								stream.Read(bytes, 0, (int)stream.Length);
							}
							if (bytes.Length == 0)
								return;
							IElement target = EcoServiceHelper.GetOclService(current).Evaluate(current, vc.Expression, vc.ViewModel.GetIExternalVariableList());
							if (target != null && target.Mutable)
								target.AsObject = bytes;
							if (!string.IsNullOrEmpty(dialog.SafeFileName))
							{
								string fileNameColumn = vc.Name + "_FileName";
								System.Diagnostics.Debug.Print("Looking for column " + fileNameColumn);
								ViewModelColumn vcforname = vc.ViewModelClass.ColumnFromName(fileNameColumn);
								if (vcforname != null)
								{
									System.Diagnostics.Debug.Print("Found column " + fileNameColumn);
									IElement nameTarget = EcoServiceHelper.GetOclService(current).Evaluate(current, vcforname.Expression, vcforname.ViewModel.GetIExternalVariableList());
									if (nameTarget != null && nameTarget.Mutable)
										nameTarget.AsObject = dialog.SafeFileName;
								}
								else
									System.Diagnostics.Debug.Print("Column " + fileNameColumn + " NOT found");
							}
						}
					}
					catch
					{
					}
				}
			}
		}

		/// <summary>
		/// Binds TextBox read-only state. A column without its own read-only expression inherits
		/// its group box's, when the group box has one. An explicit read-only column on the owning
		/// class is preferred; otherwise the root handle's read-only column is used. The fallback
		/// of true keeps the box read-only while the binding cannot resolve.
		/// </summary>
		private void BindingForReadOnly(TextBox ctrl, ViewModelColumn vcol)
		{
			ViewModelColumn groupbox = vcol.GetParentGroupBox();
			if (groupbox != null && string.IsNullOrEmpty(vcol.ExpressionForReadOnly) && !string.IsNullOrEmpty(groupbox.ExpressionForReadOnly))
				vcol = groupbox;
			bool fallback = true;
			if (ctrl != null)
			{
				if (vcol.GetExplicitColumnFor_ReadOnly() != null)
					ctrl.SetBinding(TextBoxBase.IsReadOnlyProperty, new Binding(vcol.GetExplicitColumnFor_ReadOnly().Name) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay, FallbackValue = fallback });
				else
					ctrl.SetBinding(TextBoxBase.IsReadOnlyProperty, new Binding(vcol.NameOfReadOnlyColumnInRootHandle()) { Source = GetBindingSourceFor(vcol.ViewModel.RootViewModelClass, true), Mode = BindingMode.OneWay, FallbackValue = fallback });
			}
		}

		/// <summary>
		/// Binds IsEnabled. The fallback equals Preview, so preview controls look enabled while
		/// runtime controls stay disabled until a value arrives.
		/// </summary>
		private void BindingForEnable(FrameworkElement ctrl, ViewModelColumn vcol)
		{
			if (ctrl != null)
			{
				bool fallback = m_targetcontrol.Preview;
				// Class actions with an override bind to the enabled column added to the class
				// handle by AddViewModelAction; everything else binds to the root handle.
				if (vcol.IsAction && vcol.GetAbstractAction() is ClassActionRuntime && vcol.EnableExpressionOverrideFromAbstractAction != "")
				{
					ctrl.SetBinding(UIElement.IsEnabledProperty, new Binding(vcol.NameOfEnabledColumnInRootHandle()) { Source = GetBindingSourceFor(vcol.ViewModelClass), Mode = BindingMode.OneWay, FallbackValue = fallback });
				}
				else
				{
					// A column that renders an action takes its enabled state from that action; a
					// column without its own read-only expression then defers to its group box.
					if (vcol.GetRendersAction() != null)
						vcol = vcol.GetRendersAction();
					ViewModelColumn groupbox = vcol.GetParentGroupBox();
					if (groupbox != null && string.IsNullOrEmpty(vcol.ExpressionForReadOnly) && !string.IsNullOrEmpty(groupbox.ExpressionForReadOnly))
						vcol = groupbox;
					ctrl.SetBinding(UIElement.IsEnabledProperty, new Binding(vcol.NameOfEnabledColumnInRootHandle()) { Source = GetBindingSourceFor(vcol.ViewModel.RootViewModelClass, true), Mode = BindingMode.OneWay, FallbackValue = fallback });
				}
			}
		}

		/// <summary>
		/// Binds Visibility to the explicit visible column on the owning class if there is one,
		/// else to the root handle's visible column. Inside a placing container hidden controls
		/// collapse so the flex layout closes the gap; elsewhere they are only hidden and keep
		/// their grid cell.
		/// </summary>
		private void BindingForVisible(FrameworkElement ctrl, ViewModelColumn vcol)
		{
			if (ctrl != null)
			{
				if (vcol.GetExplicitColumnFor_Visible() != null)
					ctrl.SetBinding(UIElement.VisibilityProperty, new Binding(vcol.GetExplicitColumnFor_Visible().Name) { Source = GetBindingSourceFor(vcol.OwningDisplayClass), Mode = BindingMode.OneWay, Converter = new BoolToVisibilityConverter() { UseCollapseRatherThanHidden = vcol.PlacingContainer != null } });
				else
					ctrl.SetBinding(UIElement.VisibilityProperty, new Binding(vcol.NameOfVisibleColumnInRootHandle()) { Source = GetBindingSourceFor(vcol.ViewModel.RootViewModelClass, true), Mode = BindingMode.OneWay, Converter = new BoolToVisibilityConverter() { UseCollapseRatherThanHidden = vcol.PlacingContainer != null } });
			}
		}

		/// <summary>
		/// Hooks the explicit style column of a column, if any. The hook sits on the control's
		/// parent grid, which in a list row is that row's catcher grid, so each row's tuple is
		/// handled as it arrives; later changes of the style value come through the property
		/// descriptor's update event.
		/// </summary>
		private void BindingForExplicitStyleColumn(FrameworkElement ctrl, ViewModelColumn vcol)
		{
			if (ctrl != null)
			{
				if (vcol.GetExplicitColumnFor_Style() != null)
				{
					RenderedTuplePropertyDescriptor styleDescriptor = (vcol.OwningDisplayClass.Handle as ExpressionHandle).GetPropertyDescriptorForColumn(vcol.GetExplicitColumnFor_Style().RuntimeName);
					GetControlParentEvenIfInListBoxRow().DataContextChanged += (s, e) =>
						{
							if (e.NewValue is RenderedTuple newTuple)
							{
								// The style is applied once per column when a tuple is first seen;
								// later value changes arrive through OnItemInColumnUpdated.
								if (!_TupleViewModelColumnSpawnedArtifactsMemoryDict.TryGetValue(newTuple, out TupleViewModelColumnSpawnedArtifactsMemory memory))
								{
									memory = new TupleViewModelColumnSpawnedArtifactsMemory();
									_TupleViewModelColumnSpawnedArtifactsMemoryDict.Add(newTuple, memory);
								}
								if (!memory.ViewModelColumnsSpawnedArtifactsCopies.ContainsKey(vcol))
									ApplyExplicitColumnStyle(vcol, newTuple, newTuple.GetProperty(vcol.GetExplicitColumnFor_Style().RuntimeName));
								// The column's current artifacts are copied into the tuple's
								// memory, so the style can reach this row's controls even after
								// the column's artifacts are reset for another row.
								memory.UpdateThisViewModelColumn(vcol);
							}
							if (e.OldValue is RenderedTuple oldTuple)
							{
								// The memory of a tuple that is no longer shown is dropped.
								_TupleViewModelColumnSpawnedArtifactsMemoryDict.Remove(oldTuple);
							}
						};
					if (styleDescriptor != null)
					{
						styleDescriptor.OnItemInColumnUpdated += (s, e) => ApplyExplicitColumnStyle(vcol, e.Row, e.Cell);
					}
				}
			}
		}

		/// <summary>
		/// Applies a style value to the controls of one row. The work is deferred through the user
		/// control; when it runs, the row's saved artifact copy picks the controls, and a row whose
		/// memory was already removed is skipped.
		/// </summary>
		private void ApplyExplicitColumnStyle(ViewModelColumn vcol, RenderedTuple rd, RenderedTupleProperty rdprop)
		{
			if (rdprop == null)
				return;
			m_targetcontrol.DeferedDataGridCellStyleAdd(rdprop, () =>
				{
					if (_TupleViewModelColumnSpawnedArtifactsMemoryDict.TryGetValue(rd, out TupleViewModelColumnSpawnedArtifactsMemory memory))
					{
						m_targetcontrol.GetStyleTargets(vcol, memory.GetSpawnedArtifactsCopyFor(vcol), out FrameworkElement control, out DataGridColumn gridColumn, out FrameworkElement actualControl, out Image image, out Button button, out Grid grid, out Border border, out Control plainControl);
						bool handled = false;
						string styleName = rdprop.ToString();
						m_targetcontrol.StyleAnyControlFromStyleName(vcol, ref handled, styleName, actualControl, control, image, button, grid, border, plainControl);
					}
				});
		}

		/// <summary>
		/// Builds a combo box for a column with a pick list. The pick-list column must have a
		/// detail association, or an exception is thrown. Items come from the pick-list class, the
		/// selected value is bound to the column, and the display is the first pick-list column, a
		/// placing-container row template, or an added asString column.
		/// </summary>
		public void Combobox(ViewModelColumn vcol)
		{
			if (vcol.ContentOverride)
			{
				HandleContentOverride(vcol);
				return;
			}
			ComboBox combo = new ComboBox();
			combo.ItemsPanel = new ItemsPanelTemplate();
			// A VirtualizingStackPanel is the items panel, so only visible items get containers.
			FrameworkElementFactory panelFactory = new FrameworkElementFactory(typeof(VirtualizingStackPanel));
			combo.ItemsPanel.VisualTree = panelFactory;
			ViewModelClass pickListClass = null;
			ElementHandle pickListHandle = null;
			ViewModelColumn pickListColumn = vcol.ColumnForPickList;
			bool rowsUsePlacingContainer = false;
			if (pickListColumn.DetailAssociation != null)
			{
				pickListClass = pickListColumn.DetailAssociation;
				pickListHandle = pickListClass.Handle;
				if (pickListColumn.DetailAssociation.Columns.Count > 0)
					combo.DisplayMemberPath = pickListColumn.DetailAssociation.Columns[0].RuntimeName;
				// A pick-list class with child placing containers renders each item as a
				// PlacingContainerListViewRow inside a FlexPanelWithLateInit. Both find the class
				// through a new GUID registered with the user control, since templates cannot
				// carry object references directly.
				if (pickListClass.PlacingContainer != null && pickListClass.PlacingContainer.ChildContainers.Count > 0)
				{
					rowsUsePlacingContainer = true;
					combo.DisplayMemberPath = "";
					FrameworkElementFactory holderFactory = new FrameworkElementFactory(typeof(Grid));
					holderFactory.Name = "VMHolderFactory";
					FrameworkElementFactory rowFactory = new FrameworkElementFactory(typeof(PlacingContainerListViewRow));
					rowFactory.SetValue(PlacingContainerListViewRow.RootObjectProperty, new Binding("Element"));
					string idforpostbox = System.Guid.NewGuid().ToString();
					m_targetcontrol.RegisterViewModelClassPostBoxInstanceId(idforpostbox, pickListClass, this);
					rowFactory.SetValue(PlacingContainerListViewRow.ViewModelClassPostBoxInstanceIdProperty, idforpostbox);
					holderFactory.AppendChild(rowFactory);
					DataTemplate itemTemplate = new DataTemplate();
					itemTemplate.VisualTree = holderFactory;
					combo.ItemTemplate = itemTemplate;
					combo.ItemsPanel = new ItemsPanelTemplate();
					FrameworkElementFactory flexFactory = new FrameworkElementFactory(typeof(FlexPanelWithLateInit));
					flexFactory.SetValue(FlexPanelWithLateInit.ViewModelClassPostBoxInstanceIdProperty, idforpostbox);
					combo.ItemsPanel.VisualTree = flexFactory;
				}
			}
			else
			{
				throw new Exception("Missing Combo detail nesting - fix in XMLRTCreator instead of in WPF - this is fixed with _AutoNestingForCombo");
			}
			// The column's null-row mode and null representation go onto the pick-list handle, so
			// an empty choice can appear in the list.
			pickListHandle.NullRowMode = vcol.NullRowMode;
			combo.IsSynchronizedWithCurrentItem = true;
			// With no display member, an "asString" column evaluating self.AsString is added to
			// the pick-list handle and shown.
			if (string.IsNullOrEmpty(combo.DisplayMemberPath) && !rowsUsePlacingContainer)
			{
				ColumnCollection columns = pickListHandle.Columns;
				OclColumn asStringColumn = new OclColumn();
				asStringColumn.Expression = "self.AsString";
				asStringColumn.Name = "asString";
				columns.Add(asStringColumn);
				combo.DisplayMemberPath = "asString";
			}
			if (pickListHandle.Columns.Count > 0)
				pickListHandle.Columns[0].NullElementRepresentation = vcol.NullRowRepresentation;
			// The self column lets SelectedValuePath "self" compare list items with the column
			// value.
			pickListHandle.AddSelfColumn = true;
			ViewModelClass owningClass = vcol.OwningDisplayClass;
			Binding selectedBinding;
			if (rowsUsePlacingContainer)
			{
				selectedBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(owningClass), Mode = CommonXamlStuff.DeduceModeFromType(vcol), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
				// The converter covers a value that is set before the list contains it; its final
				// flag distinguishes the placing-container variant, which also gets no string
				// format.
				selectedBinding.Converter = new WhatIfComboValueIsSetBeforeAvailableInListHandlerConverter(combo, pickListHandle, owningClass.Handle, vcol.RuntimeName, true);
				combo.SetBinding(Selector.SelectedValueProperty, selectedBinding);
			}
			else
			{
				selectedBinding = new Binding(vcol.RuntimeName) { Source = GetBindingSourceFor(owningClass), Mode = CommonXamlStuff.DeduceModeFromType(vcol), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
				selectedBinding.Converter = new WhatIfComboValueIsSetBeforeAvailableInListHandlerConverter(combo, pickListHandle, owningClass.Handle, vcol.RuntimeName, false);
				AddStringFormat(selectedBinding, vcol);
				combo.SetBinding(Selector.SelectedValueProperty, selectedBinding);
			}
			combo.SetBinding(ItemsControl.ItemsSourceProperty, new Binding() { Source = GetBindingSourceFor(pickListClass) });
			combo.SelectedValuePath = "self";
			// The user control is told when a dropdown opens (+1) or closes (-1).
			combo.DropDownClosed += (s, e) => m_targetcontrol.DropDownOpenClose(-1);
			combo.DropDownOpened += (s, e) => m_targetcontrol.DropDownOpenClose(1);
			AddValidations(selectedBinding, vcol);
			BindingForEnable(combo, vcol);
			BindingForVisible(combo, vcol);
			AddAndPosition(vcol, combo, true);
			BindingForExplicitStyleColumn(combo, vcol);
			if (vcol.ColumnForPickList != null && vcol.ColumnForPickList.DetailAssociation != null)
			{
				// A double click on the combo navigates to the current element of the pick-list
				// class stored in its Tag.
				combo.Tag = vcol.ColumnForPickList.DetailAssociation;
				combo.PreviewMouseDoubleClick += vmControl_MouseDoubleClick;
			}
			combo.SelectionChanged += cb_SelectionChanged;
			if (vcol.ViewModel.AllowDefaultTypeSafeDragDrop)
			{
				combo.AllowDrop = true;
				combo.DragOver += VM_DragOver;
				combo.Drop += VM_Drop;
			}
		}

		private void cb_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
		}

		#endregion

		#region Callbacks from button etc which execute actions on the viewmodel

		/// <summary>
		/// Executes the button's action, passing the row element when the button's DataContext
		/// provides one. A popup that may contain the button is kept open while the action runs and
		/// released in the finally block even if the action throws.
		/// </summary>
		private void ctrl_Click(object sender, RoutedEventArgs e)
		{
			var c = (sender as Button).Tag as ViewModelColumn;
			if (m_targetcontrol.ViewModel != null && c != null)
			{
				IElement o = null;
				if ((sender as Button).DataContext is IElementProvider p)
				{
					o = p.Element;
				}
				m_targetcontrol.MakeSurePossiblePopUPStaysOpenWhileWeExecuteAction(true);
				try
				{
					m_targetcontrol.ViewModel.ExecuteAction(o, c.ViewModelClass.RuntimeName, c.RuntimeName);
				}
				finally
				{
					m_targetcontrol.MakeSurePossiblePopUPStaysOpenWhileWeExecuteAction(false);
				}
			}
		}

		/// <summary>
		/// The Tag is either the column or, for in-place popups, a pair of column and popup; the
		/// pair wins when present.
		/// </summary>
		private void ctrl_InPlacePopupClick(object sender, RoutedEventArgs e)
		{
			var c = (sender as Button).Tag as ViewModelColumn;
			ViewColRefPlusOneMoreThing c2 = (sender as Button).Tag as ViewColRefPlusOneMoreThing;
			Popup popup = null;
			if (c2 != null)
			{
				c = c2.ViewModelColumn;
				popup = c2.OneMoreThing;
			}
			if (m_targetcontrol.ViewModel != null && c != null)
			{
				IElement o = null;
				if ((sender as Button).DataContext is IElementProvider p)
				{
					o = p.Element;
				}
				ShowInplacePopup(sender as Button, c, o, popup);
			}
		}

		/// <summary>
		/// Before opening, each resource of the target control is copied into the popup's
		/// resources, skipping keys the popup already has. Nothing happens when no popup is given.
		/// </summary>
		private void ShowInplacePopup(Button but, ViewModelColumn vmcol, IElement elem, Popup popup)
		{
			if (popup != null)
			{
				foreach (var keyobj in m_targetcontrol.Resources.Keys)
				{
					if (!popup.Resources.Contains(keyobj))
						popup.Resources.Add(keyobj, m_targetcontrol.Resources[keyobj]);
				}

				SolidColorBrush brushtouse = m_targetcontrol.Background as SolidColorBrush;
				var parent = m_targetcontrol.Parent;

				popup.IsOpen = true;
			}
		}
		#endregion

		#region Callback for Paste commands

		/// <summary>
		/// Pastes clipboard CSV into a DataGrid starting at the focused cell. Lines are split on
		/// carriage returns and a trailing lone line feed is dropped. Commas inside double quotes
		/// are replaced by '#' while the quotes are dropped; each line is then split on commas,
		/// unless splitting on ';' or tab gives more than one part, with tab taking precedence.
		/// Cell (x, y) of the clipboard goes to the focused cell shifted by x columns and y rows.
		/// </summary>
		private static void OnExecutedPaste(object sender, ExecutedRoutedEventArgs e)
		{
			DataGrid dg = e.Source as DataGrid;
			if (dg is DataGrid)
			{
				if (Clipboard.ContainsText(TextDataFormat.CommaSeparatedValue)) // THe Excel OK format
				{
					string cvsvals = Clipboard.GetText(TextDataFormat.CommaSeparatedValue);
					string[] lines = cvsvals.Split('\r');
					if (lines.Length > 1)
						if (lines[lines.Length - 1] == "\n")
						{
							lines = lines.Take(lines.Length - 1).ToArray<string>();
						}
					int DebugUtsr1 = 0;
					bool DebugUtsr2 = false;
					foreach (string line in lines)
					{
						string modifiedLine = line;
						// Example: "1,5",x becomes 1#5,x, which splits into 1#5 and x, and the '#'
						// is turned back into a comma before pasting, giving 1,5 and x.
						if (line.Contains(@"""")) //No easy way to check for Excel ok csv - we also support ; and \t
						{
							bool xxinplaining = false;
							string huskit = "";
							for (int i = 0; i < line.Length; i++)
							{
								if (line[i] == '"')
								{
									if (!xxinplaining)
										xxinplaining = true;
									else
										xxinplaining = false;
								}
								else
								{
									if (line[i] == ',' && xxinplaining)
									{
										huskit += '#';
										DebugUtsr2 = true;
									}
									else
										huskit += line[i].ToString();
								}
							}
							modifiedLine = huskit;
						}

						string[] cols = modifiedLine.Split(',');
						string[] cols2 = modifiedLine.Split(';');
						string[] cols3 = modifiedLine.Split('\t');

						if (cols2.Length > 1)
							cols = cols2;

						if (cols3.Length > 1)
							cols = cols3;

						int DebugColCount = 0;
						foreach (string col in cols)
						{
							string finalCol = col;
							if (DebugUtsr2) finalCol = col.Replace('#', ',');

							DoPasteOneCellRelativeToFocus(dg,finalCol, DebugColCount, DebugUtsr1);
							DebugColCount++;
						}
						DebugUtsr1++;
					}

				}
				if (Clipboard.ContainsText(TextDataFormat.Text) || Clipboard.ContainsText(TextDataFormat.UnicodeText)) //Excel string goes in as string, not as csv - we also support \t inserted strings with this
				{
					string clipboarddata = "";

					if (Clipboard.ContainsText(TextDataFormat.Text))
						clipboarddata = Clipboard.GetText(TextDataFormat.Text);
					else
						clipboarddata = Clipboard.GetText(TextDataFormat.UnicodeText);
				}
			}
		}

		/// <summary>
		/// Writes one pasted value into the grid. The column offset is added to the focused
		/// column's display index and used to index the tuple descriptor; cells outside the grid
		/// are ignored. The write happens only when the descriptor is writable, the cell element is
		/// mutable and the column's read-only OCL expression, evaluated for the view model's
		/// element, is false.
		/// </summary>
		private static void DoPasteOneCellRelativeToFocus(DataGrid dg, string colval, int x, int y)
		{
			DataGridCellInfo m_FocusedCell = dg.CurrentCell;
			int newx = m_FocusedCell.Column.DisplayIndex + x;
			int newy = dg.Items.IndexOf(m_FocusedCell.Item) + y;
			if (newx < dg.Columns.Count && newy < dg.Items.Count)
			{
				// Line feeds left over from splitting on carriage returns are removed.
				colval = colval.Replace("\n", "");
				RenderedTuple rt = dg.Items[newy] as RenderedTuple;
				RenderedTuplePropertyDescriptor rpd = rt.Owner.TupleDescriptor[newx] as RenderedTuplePropertyDescriptor;
				RenderedTupleProperty rtprop = rt.GetProperty(rpd);
				if (dg.Tag is ViewModelClass vmc2)
				{
					Runtime.ViewModel vm = vmc2.ViewModel;
					var current = vm.GetElement();
					string colname = rpd.Name;
					var possiblepickcol = vmc2.ColumnFromName(colname);
					bool areadonly = EcoServiceHelper.GetOclService(vm.EcoServiceProvider).Evaluate(current, possiblepickcol.ExpressionForReadOnly, vm.GetIExternalVariableList()).GetValue<bool>(); //we have to honour ExpressionForReadOnly
					if (!rpd.IsReadOnly && rtprop.Element != null && rtprop.Element.Mutable && !areadonly)
					{
						try
						{
							// For a pick-list column, the value is matched against the first
							// property shown by each pick-list row; each row whose text equals it
							// has its element written to the cell. Failures while setting are
							// swallowed.
							if (possiblepickcol.ColumnForPickList != null) //If we are setting a combo column then
							{
								var cfpl = rt.Owner.TupleDescriptor[possiblepickcol.ColumnForPickList.RuntimeName] as
										   RenderedTuplePropertyDescriptor;

								RenderedList rd = rt.GetPropertyValue(possiblepickcol.ColumnForPickList.RuntimeName) as RenderedList;
								if (rd != null)
									foreach (var q in rd)
									{
										if ((q as RenderedTuple).GetFirstPropertyAsString == colval)
										{
											if ((q as RenderedTuple).Element != null)
												rtprop.SetValue((q as RenderedTuple).Element.AsObject);
										}
									}
							}
							else
								rtprop.SetValue(colval);
						}
						catch
						{
						}
					}
				}
			}
		}

		/// <summary>
		/// Paste is offered whenever the clipboard holds CSV or plain or Unicode text;
		/// ContinueRouting lets the command keep routing to outer elements as well.
		/// </summary>
		private static void OnCanExecutePaste(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = false;
			if (Clipboard.ContainsText(TextDataFormat.CommaSeparatedValue) || Clipboard.ContainsText(TextDataFormat.Text) || Clipboard.ContainsText(TextDataFormat.UnicodeText))
			{
				e.CanExecute = true;
			}
			e.ContinueRouting = true;

		}
		#endregion

		/// <summary>
		/// Builds the placeholder for a content-override column: a grid whose DataContext is bound
		/// to the column value, read from the detail association's source when the column has one,
		/// else from the owning class. In design or preview it is shaded and labeled. The user
		/// control then fills the grid through its own HandleContentOverride.
		/// </summary>
		private void HandleContentOverride(ViewModelColumn vc)
		{
			var handlegrid = new Grid();
			object datacontext = GetBindingSourceFor(vc.OwningDisplayClass);
			if (vc.DetailAssociation != null)
				datacontext = GetBindingSourceFor(vc.DetailAssociation);

			Binding b = new Binding(vc.RuntimeName) { Source = datacontext, Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.Default };

			handlegrid.SetBinding(FrameworkElement.DataContextProperty, b);
			BindingForVisible(handlegrid, vc);
			if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
			{
				handlegrid.Background = new SolidColorBrush(Colors.DarkGray);
				handlegrid.Children.Add(new TextBlock () { Text = "OVERRIDE - "+vc.RuntimeName });
			}

			AddAndPosition(vc, handlegrid, true);
			BindingForExplicitStyleColumn(handlegrid, vc);
			m_targetcontrol.HandleContentOverride(vc, handlegrid);
		}

		/// <summary>
		/// A StringFormat tagged value, falling back to the column's StyleRef, is used first;
		/// without one the result type name is tried, except for strings.
		/// </summary>
		private void AddStringFormat(Binding b, ViewModelColumn viewModelColumn)
		{
			var x = viewModelColumn.TaggedValues.ValueForTag("StringFormat", viewModelColumn.StyleRef);
			if (!string.IsNullOrEmpty(x))
			{
				AddStringFormatInternal(b, x, false); // set by ecostylesheet tag - or viewmodelcolumn tag value
			}
			else
			{
				var t = viewModelColumn.GetNonNullableResultType();
				if (t is not null)
				{
					string typename = t.Name;
					if (typename.ToLower() != "string") //We don't want to set a stringformat on strings
					{
						AddStringFormatInternal(b, typename, true); //set by valuetype
					}
				}
			}
		}

		/// <summary>
		/// A string resource keyed by the format plus ".StringFormat" wins and brings the current
		/// UI culture along. For example a Decimal column looks for "Decimal.StringFormat" and gets
		/// no format if it is missing, whereas a tagged "N2" with no such resource is used directly
		/// as the format.
		/// </summary>
		private void AddStringFormatInternal(Binding b, string stringformat, bool isForTypeName)
		{
			string specified = m_targetcontrol.TryFindResource(stringformat + ".StringFormat") as string;
			if (!string.IsNullOrEmpty(specified))
			{
				b.StringFormat = specified;
				b.ConverterCulture = Thread.CurrentThread.CurrentUICulture;
			}
			else
			{
				if (!isForTypeName)
					b.StringFormat = stringformat;
			}
		}


		/// <summary>
		/// One validation rule per view-model validation of the column, each naming its rule and
		/// view model; bindings that are not plain Binding get none.
		/// </summary>
		private void AddValidations(BindingBase b, ViewModelColumn viewModelColumn)
		{
			if (b is Binding)
			{
				foreach (var xt in viewModelColumn.ViewModelValidations.Values)
				{
					(b as Binding).ValidationRules.Add(new VMValidationRuleWPFUserControl() { VM = viewModelColumn.ViewModel, Rule = xt.Name });
				}
			}
		}

		#endregion

		/// <summary>
		/// Finishes the layout after iteration. First the postponed adds run, now that every group
		/// box's content grid exists. Then a root class with a placing container gets its grid
		/// definitions and minimum size cleared and its flex layout built into the layout grid.
		/// </summary>
		public virtual void FinalizeUI(ViewModel.Runtime.ViewModel vm)
		{
			foreach (Action a in _postbonedActualAddingSinceGroupBoxMightnotBeAddedYet)
			{
				a();
			}

			_postbonedActualAddingSinceGroupBoxMightnotBeAddedYet.Clear();

			foreach (var viewModelClass in vm.AllViewModelClasses.Values)
			{
				if (viewModelClass == vm.RootViewModelClass)
				{
					if (viewModelClass.PlacingContainer != null)
					{
						if (viewModelClass.ViewModel.RootViewModelClass == viewModelClass)
						{
							m_targetcontrol.layoutGrid.ColumnDefinitions.Clear();
							m_targetcontrol.layoutGrid.RowDefinitions.Clear();
							m_targetcontrol.MinWidth = 0;
							m_targetcontrol.MinHeight = 0;
						}

						var x = DoPlacingContainer(viewModelClass, viewModelClass.PlacingContainer, m_targetcontrol.LayoutGrid, false);
						m_targetcontrol.LayoutGrid.Children.Add(x);


						// When the root container's SelfAlign parses as a FlexAlignItems, the
						// layout stretches in both directions.
						if (Enum.TryParse<FlexAlignItems>(viewModelClass.PlacingContainer.SelfAlign, out FlexAlignItems alignself))
						{ //works for bottom too if controls are passing it outwards
							x.VerticalAlignment = VerticalAlignment.Stretch;
							x.HorizontalAlignment = HorizontalAlignment.Stretch;
						}
					}
				}
			}
		}

		/// <summary>
		/// Turns a placing container into a Flexpanel inside a Border and returns the outermost
		/// wrapper. Unless it is the outer container of a list view, each column's control,
		/// preferring its label-collecting border, is moved from the holder grid into the panel
		/// with the column's flex settings and sizes; detail containers and child containers are
		/// built recursively and added in order.
		/// </summary>
		private FrameworkElement DoPlacingContainer(ViewModelClass vmc, PlacingContainerRuntime placingContainer, Grid currentControlHolder, bool isListViewOuterPC)
		{
			Flexpanel fp = new Flexpanel();
			// The container built on the main layout grid is recorded as the main flex panel of
			// the user control.
			if (currentControlHolder == m_targetcontrol.LayoutGrid)
				m_targetcontrol._theMainFlexPanel = fp;
			var border = new Border()
				{
					Child = fp
				};

			FrameworkElement retval = border;

			// The list-builder-level binding source is the root column's owning class, the normal
			// one the class itself.
			InitFlexPanelFromSettingsInPlacinContainerRuntime(border, fp, placingContainer,  () => GetBindingSourceFor(vmc.RootColumn?.OwningDisplayClass), () => GetBindingSourceFor(vmc), this, vmc);

			// A floating container gets a wrapping grid that copies the border's size limits and
			// flex settings and clips overflow when HideOverflow is set.
			if (placingContainer.FloatInParent)
			{
				Grid floatingGrid = new Grid();
				if (placingContainer.HideOverflow)
					floatingGrid.ClipToBounds = true;
				else
					floatingGrid.ClipToBounds = false;
				floatingGrid.Children.Add(border);
				retval = floatingGrid;
				floatingGrid.VerticalAlignment = VerticalAlignment.Stretch;
				floatingGrid.HorizontalAlignment = HorizontalAlignment.Stretch;
				floatingGrid.MaxWidth = border.MaxWidth;
				floatingGrid.MinWidth = border.MinWidth;
				floatingGrid.MaxHeight = border.MaxHeight;
				floatingGrid.MinHeight = border.MinHeight;
				Flexpanel.SetGrow(floatingGrid, Flexpanel.GetGrow(border));
				Flexpanel.SetIgnoreContent(floatingGrid, Flexpanel.GetIgnoreContent(border));
				Flexpanel.SetAlignSelf(floatingGrid, Flexpanel.GetAlignSelf(border));
				Flexpanel.SetFloatInParent(floatingGrid, Flexpanel.GetFloatInParent(border));
			}

			// In preview each shown container is wrapped once more in a grid recorded in
			// PreviewGrids with the container in its Tag, so the designer can tell which container
			// was picked.
			if (m_targetcontrol.Preview)
			{
				if (!placingContainer.HideInDesign)
				{
					Grid floatingGrid = new Grid();
					floatingGrid.Children.Add(retval);

					retval = floatingGrid;
					m_targetcontrol.PreviewGrids.Add(floatingGrid);
					floatingGrid.Tag = placingContainer;

					Flexpanel.SetGrow(floatingGrid, Flexpanel.GetGrow(border));
					Flexpanel.SetIgnoreContent(floatingGrid, Flexpanel.GetIgnoreContent(border));
					Flexpanel.SetAlignSelf(floatingGrid, Flexpanel.GetAlignSelf(border));
					Flexpanel.SetFloatInParent(floatingGrid, Flexpanel.GetFloatInParent(border));
					floatingGrid.MaxWidth = border.MaxWidth;
					floatingGrid.MinWidth = border.MinWidth;
					floatingGrid.MaxHeight = border.MaxHeight;
					floatingGrid.MinHeight = border.MinHeight;
				}
			}

			if (!isListViewOuterPC)
			{
				foreach (var col in placingContainer.Columns)
				{
					if (col.SpawnedArtifacts.TryGetValue("labelcontrolcollectingborder", out var o) || col.SpawnedArtifacts.TryGetValue("control",out o))
					{
						// Only controls still parented by the holder are moved, so a control
						// already placed elsewhere stays where it is.
						if (o is FrameworkElement fe && fe.Parent == currentControlHolder)
						{
							var w = o as FrameworkElement;
							currentControlHolder.Children.Remove(w);
							// In preview each moved control gets a tagged wrapper grid, and its
							// own size limits are lifted so the wrapper's limits apply.
							if (m_targetcontrol.Preview)
							{
								Grid floatingGrid = new Grid();
								floatingGrid.Children.Add(w);
								floatingGrid.Tag = col;
								m_targetcontrol.PreviewGrids.Add(floatingGrid);
								w.MaxHeight = double.PositiveInfinity;
								w.MaxWidth = double.PositiveInfinity;
								w = floatingGrid;
							}
							Flexpanel.SetGrow(w, col.PCGrow);
							Flexpanel.SetIgnoreContent(w, col.PCIgnoreContent);
							w.Margin = new Thickness(col.PCMarginLeft, col.PCMarginTop, col.PCMarginRight, col.PCMarginBottom);
							
							// In a row panel the main size is the width. For example PCMaxSize 0,
							// PCMinSize 0, ColSpan 3 and ColWidth 50 give an unlimited MaxWidth
							// and a MinWidth of 150; a column panel does the same with heights and
							// RowSpan.
							if (fp.Direction == FlexDirection.Row || fp.Direction == FlexDirection.RowReverse)
							{
								if (col.PCMaxSize > 0)
									w.MaxWidth = col.PCMaxSize;
								else
									w.MaxWidth = double.PositiveInfinity;
								if (col.PCMinSize > 0)
									w.MinWidth = col.PCMinSize;
								else
									w.MinWidth = col.ColSpan*col.ViewModel.ColWidth;
								if (col.PCMaxSizeSecondary > 0)
									w.MaxHeight = col.PCMaxSizeSecondary;
								else
									w.MaxHeight = double.PositiveInfinity;

								if (col.PCMinSizeSecondary > 0)
									w.MinHeight = col.PCMinSizeSecondary;
							}
							else
							{
								if (col.PCMaxSize > 0)
									w.MaxHeight = col.PCMaxSize;
								else
									w.MaxHeight = double.PositiveInfinity;
								if (col.PCMinSize > 0)
									w.MinHeight = col.PCMinSize;
								else
									w.MinHeight = col.RowSpan*col.ViewModel.RowHeight;
								if (col.PCMaxSizeSecondary > 0)
									w.MaxWidth = col.PCMaxSizeSecondary;
								else
									w.MaxWidth = double.PositiveInfinity;

								if (col.PCMinSizeSecondary > 0)
									w.MinWidth = col.PCMinSizeSecondary;
							}

							if (Enum.TryParse<FlexAlignItems>(col.PCSelfAlign, out FlexAlignItems alignself))
								Flexpanel.SetAlignSelf(w, alignself);

							fp.Children.Add(w);
						}
					}

					// A detail class shown as a placing container, not as a grid and not in an
					// in-place popup, is nested inside this panel.
					if (col.DetailAssociation != null && !col.DetailAssociation.DisplayAsGrid && col.DetailAssociation.PlacingContainer != null)
					{
						if (!col.IsInPlacePopup)
						{
							var dum = DoPlacingContainer(col.DetailAssociation, col.DetailAssociation.PlacingContainer, currentControlHolder, false);
							fp.Children.Add(dum);
						}
					}
				}

				foreach(var childc in placingContainer.ChildContainers)
				{
					FrameworkElement dummy = DoPlacingContainer(vmc, childc, currentControlHolder, false);
					fp.Children.Add(dummy);
				}
			}
			
			return retval;
		}

		/// <summary>
		/// Copies placing-container settings onto a flex panel and, when one is given, onto its
		/// border. Alignment values that do not parse as the enum are left unset. A type other than
		/// Row or Column leaves the direction unchanged and sizes as a column. fontscale stays 1,
		/// so sizes are used as given.
		/// </summary>
		public static void InitFlexPanelFromSettingsInPlacinContainerRuntime(Border border, Flexpanel fp, PlacingContainerRuntime placingContainer, Func<object> GetTheBindingSourceIsListViewBuilderLevel, Func<object> GetTheBindingSourceNormal, ViewModelImplementorWPF implementorWPF, ViewModelClass vmclass)
		{
			double fontscale = 1;
			

			if (Enum.TryParse<FlexAlignItems>(placingContainer.AlignItem, out FlexAlignItems alignitems))
				fp.AlignItems = alignitems;
			if (Enum.TryParse<FlexAlignItems>(placingContainer.SelfAlign, out FlexAlignItems alignself))
				Flexpanel.SetAlignSelf(fp, alignself);
			if (Enum.TryParse<FlexAlignContent>(placingContainer.AlignContent, out FlexAlignContent aligncontent))
				fp.AlignContent = aligncontent;
			if (Enum.TryParse<FlexJustifyContent>(placingContainer.JustifyContent, out FlexJustifyContent justifycontent))
				fp.JustifyContent = justifycontent;

			bool isrow = false;
			if (placingContainer.Type == "Row")
			{
				isrow = true;
				fp.Direction = FlexDirection.Row;
				if (placingContainer.Reverse)
					fp.Direction = FlexDirection.RowReverse;
			}

			if (placingContainer.Type == "Column")
			{
				isrow = false;
				fp.Direction = FlexDirection.Column;
				if (placingContainer.Reverse)
					fp.Direction = FlexDirection.ColumnReverse;
			}

			if (isrow)
			{
				if (placingContainer.MaxSize > 0)
					fp.MaxWidth = placingContainer.MaxSize * fontscale;
				else
					fp.MaxWidth = double.PositiveInfinity;
				if (placingContainer.MinSize > 0)
					fp.MinWidth = placingContainer.MinSize * fontscale;
			}
			else
			{
				if (placingContainer.MaxSize > 0)
					fp.MaxHeight = placingContainer.MaxSize * fontscale;
				else
					fp.MaxHeight = double.PositiveInfinity;
				if (placingContainer.MinSize > 0)
					fp.MinHeight = placingContainer.MinSize * fontscale;
				// A column container that hides its overflow tells the user control that vertical
				// scrolling of the screen should be disabled.
				if (placingContainer.HideOverflow && implementorWPF.m_targetcontrol!=null)
				{
					implementorWPF.m_targetcontrol.IsThereAnyVerticalPCOverflowHideSetThatWouldIndicateThatWeShouldDisableTheScreenVertScroll = true;	
				}
			}

			Flexpanel.SetGrow(fp, placingContainer.Grow);
			Flexpanel.SetIgnoreContent(fp, placingContainer.IgnoreContent);
			Flexpanel.SetFloatInParent(fp, placingContainer.FloatInParent);
			fp.SizePercent = placingContainer.SizePercent;
			fp.Wrap = placingContainer.Wrap ? FlexWrap.Wrap : FlexWrap.NoWrap;
			if (border != null)
			{
				// The border margin is only set when the four margins do not add up to zero.
				if ((placingContainer.MarginLeft + placingContainer.MarginTop + placingContainer.MarginRight + placingContainer.MarginBottom) != 0)
					border.Margin = new Thickness(placingContainer.MarginLeft * fontscale, placingContainer.MarginTop * fontscale, placingContainer.MarginRight * fontscale, placingContainer.MarginBottom * fontscale);

				// The border takes over the panel's flex settings and size limits, since the
				// border, not the panel, is the child its parent panel arranges.
				Flexpanel.SetAlignSelf(border, Flexpanel.GetAlignSelf(fp));
				Flexpanel.SetGrow(border, Flexpanel.GetGrow(fp));
				Flexpanel.SetIgnoreContent(border, Flexpanel.GetIgnoreContent(fp));
				Flexpanel.SetFloatInParent(border, Flexpanel.GetFloatInParent(fp));
				border.MaxWidth = fp.MaxWidth;
				border.MinWidth = fp.MinWidth;
				border.MaxHeight = fp.MaxHeight;
				border.MinHeight = fp.MinHeight;

				Func<object> db = GetTheBindingSourceNormal;
				// A list-view builder level binds its visible and style columns to the row source
				// instead of the class source.
				if (placingContainer.IsListViewBuilderLevel)
					db = GetTheBindingSourceIsListViewBuilderLevel;


				if (!string.IsNullOrEmpty(placingContainer.VisibleExpression))
				{
					border.SetBinding(UIElement.VisibilityProperty,
									  new Binding(placingContainer.NameForVisibleColumn)
									  {
										  Source = db.Invoke(),
										  Mode = BindingMode.OneWay,
										  Converter = new BoolToVisibilityConverter() { UseCollapseRatherThanHidden = true}
									  });
				}
			
				// In preview the container gets its design style and may be collapsed; at runtime
				// a style expression is bound to the border's Tag, and the converter, given the
				// border, applies the style.
				if (implementorWPF.Preview)
				{
					if (!string.IsNullOrEmpty(placingContainer.StyleDesign))
					{
						border.SetResourceReference(FrameworkElement.StyleProperty, placingContainer.StyleDesign+".placingcontainer.stylesinmodel");
					}
					if (placingContainer.HideInDesign)
					{
						border.Visibility = Visibility.Collapsed;
					}
				}
				else if (!string.IsNullOrEmpty(placingContainer.StyleExpression))
				{
					border.SetBinding(FrameworkElement.TagProperty,
										new Binding(placingContainer.NameForStyleColumn)
										{
											Source = db.Invoke(),
											Mode = BindingMode.OneWay,
											Converter = new StringToStyleForPlacingContainer(border)
										});
				}
			}
			else
			{
				// Without a border the margin goes straight onto the panel.
				fp.Margin = new Thickness(placingContainer.MarginLeft, placingContainer.MarginTop, placingContainer.MarginRight, placingContainer.MarginBottom);
			}

		}

		/// <summary>
		/// Returns the object every binding uses as its Source; a null class gives null. While a
		/// list row is being built and the root is not requested, the row's own class gets the row
		/// DataContext; any other class in a non-preview row gets a provider built for that class
		/// and that row, cached by the pair. Otherwise one EcoObjectDataProvider per element handle
		/// is created and cached, so all controls of a class share it.
		/// </summary>
		private object GetBindingSourceFor(ViewModelClass vmc, bool givebackroot = false)
		{
			if (vmc == null)
				return null;

			ElementHandle eh;
			if (_youAreInCreateListBoxRow && !givebackroot)
			{
				if (_youAreInCreateListBoxRowAndThisIsItsViewModelClassIfThisIsNotYouYouNeedNewHandle != vmc && _youAreInCreateListBoxRowAndThisIsDataContext is RenderedTuple && !Preview) //no need for a row level vmc if it's in preview mode, simpler with just the element
				{
					var rt = _youAreInCreateListBoxRowAndThisIsDataContext as RenderedTuple;

					if (_EcoObjectDataProvidersForListViewSubLevels.TryGetValue(new Tuple<ViewModelClass, RenderedTuple>(vmc, rt), out var econocache2))
						return econocache2;

					// The generated name combines the hash codes of class and row, making one
					// handle per pair.
					var vhandle = CreateHandle(vmc.ViewModel, "ListVViewNode" + vmc.GetHashCode() + "_" + rt.GetHashCode()) as ExpressionHandle;
					vmc.Handle = vhandle;
					
					// The class handle was just replaced, so the columns are iterated again to add
					// their OCL columns to the new handle.
					ViewModelRTCreator.IterateColumnsFromLevel(this, vmc);

					// The root column's expression is evaluated from a reference handle that holds
					// the row's element, so the sub-level shows data for that row only.
					vhandle.Expression = vmc.RootColumn.Expression;
					vhandle.Variables = vmc.ViewModel.OclVariables(false);

					var reeh = new ReferenceHandle();
					reeh.StaticValueTypeName = rt.Element.UmlType.Name;
					reeh.EcoSpace = vmc.ViewModel.EcoSpace;
					reeh.AddSelfColumn = true;
					reeh.SetElement(rt.Element);
					vhandle.RootHandle = reeh;

					var econo2 = new EcoObjectDataProvider(vhandle);
					_EcoObjectDataProviders.Add(vhandle, econo2);
					_EcoObjectDataProvidersForListViewSubLevels.Add(new Tuple<ViewModelClass, RenderedTuple>(vmc, rt), econo2);

					return econo2;
				}
				else
					return _youAreInCreateListBoxRowAndThisIsDataContext;
			}
			if (!givebackroot)
				eh = vmc.Handle;
			else
				eh = vmc.ViewModel.RootHandle;
			if (_EcoObjectDataProviders.ContainsKey(eh))
				return _EcoObjectDataProviders[eh];
			var econo = new EcoObjectDataProvider(eh);
			_EcoObjectDataProviders.Add(eh, econo);
			return econo;
		}

		// Lets keep ContextMenus this style for easy removal of these actions
		internal void vmControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			var cm = (sender as Control).ContextMenu;
			ViewModelClass vmc = null;
			if (e.Source is Control && (e.Source as Control).Tag is ViewModelClass)
			{
				vmc = (e.Source as Control).Tag as ViewModelClass;
			}
			else if (e.Source is Control && (e.Source as Control).Tag is ViewModelColumn)
			{
				vmc = ((e.Source as Control).Tag as ViewModelColumn).OwningDisplayClass;
			}
			PopulateContextMenu(cm, vmc);
		}

		/// <summary>
		/// Rebuilds the context menu from the view model's actions. The existing items are
		/// snapshotted first; when the view model reports a static item, the snapshot items and a
		/// leading separator are removed. When any action item exists and the class has a current
		/// element, an "Open..." item is added that navigates to it.
		/// </summary>
		private void PopulateContextMenu(ContextMenu cm, ViewModelClass actioncontext)
		{
			//Remove the old ViewModel Bindings..
			object[] arr = new object[cm.Items.Count];
			cm.Items.CopyTo(arr, 0);
			bool hasSomeMenuItems = false;
			bool hasStaticItem = false;
			if (m_targetcontrol.ViewModel != null)
				m_targetcontrol.ViewModel.PopulateActions(cm, actioncontext, out hasSomeMenuItems, out hasStaticItem);
			if (hasStaticItem)
			{
				foreach (object o in arr)
				{
					cm.Items.Remove(o);
				}
				if (cm.Items.Count > 0 && cm.Items[0] is Separator)
					cm.Items.RemoveAt(0);
			}
			if (hasSomeMenuItems)
			{
				IElement element = m_targetcontrol.Current(actioncontext);
				if (element != null)
				{
					MenuItem mi = new MenuItem();
					mi.Header = new TextBlock() { Text = "Open..." };
					mi.Tag = element;
					mi.Click += ShowAutoForm_Click;
					cm.Items.Add(mi);
				}
			}
		}

		// Handle doubleclick
		internal void vmControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			bool handled = false;
			var vmc = (sender as Control).Tag as ViewModelClass;
			if (vmc != null && IsOkDoubleClick(sender, e))
			{
				m_targetcontrol.Navigate(m_targetcontrol.Current(vmc), vmc, ref handled);
				e.Handled = handled;
				if (handled && sender is DataGrid)
					(sender as DataGrid).CancelEdit(); //cancel eco stuff potentially
			}
		}

		/// <summary>
		/// Non-grid senders always qualify. A grid in edit mode never does. Otherwise the row comes
		/// from the selected index, or from the current cell when nothing is selected, and the
		/// click counts only if it falls inside that row's visual bounds, so a double click on a
		/// header or empty area does not navigate.
		/// </summary>
		internal bool IsOkDoubleClick(object sender, MouseButtonEventArgs e)
		{
			DataGrid dataGrid = sender as DataGrid;
			if (dataGrid == null)
				return true;
			if (dataGrid.Items != null && ((IEditableCollectionView)dataGrid.Items).IsEditingItem)
				return false;
			int rowIndex = dataGrid.SelectedIndex;
			if (rowIndex == -1)
			{
				DataGridCellInfo cell = dataGrid.CurrentCell;
				if (cell.IsValid && cell.Item != null)
				{
					rowIndex = dataGrid.Items.IndexOf(cell.Item);
				}
			}
			if (rowIndex != -1)
			{
				UIElement row = dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex) as UIElement;
				if (row != null)
				{
					var first = VisualTreeHelper.GetDescendantBounds(row);

					Point pt = e.GetPosition(row);

					if (first.Contains(pt))
					{
						return true;
					}
				}
			}

			return false;
		}

		// eventhandler for ContextMenu ShowForm item
		private void ShowAutoForm_Click(object sender, RoutedEventArgs e)
		{
			bool handled = false;
			if ((sender as MenuItem).Tag is IElement)
			{
				m_targetcontrol.Navigate((sender as MenuItem).Tag as IElement, null, ref handled);
				e.Handled = handled;
			}
		}

		/// <summary>
		/// Returns where new controls go: the in-place popup grid first, then a list row's catcher
		/// grid, then the main layout grid.
		/// </summary>
		public Grid GetControlParentEvenIfInListBoxRow()
		{
			Grid gridold = m_targetcontrol.layoutGrid;
			if (_youAreInCreateListBoxRow && _listviewrowcontrolcatchergrid != null)
				gridold = _listviewrowcontrolcatchergrid;
			if (_inplacePopupRenderingGrid != null)
				gridold = _inplacePopupRenderingGrid;
			return gridold;
		}
		
		//placement of UIObject in LayoutGridGridin XAML
		private void AddAndPosition(ViewModelColumn vcol, UIElement ctrl, bool addLabel)
		{
			Grid gridold = GetControlParentEvenIfInListBoxRow();
			TextBlock theLabel = null;
			// The label takes at least one column even when PresentationStringColSpan is 0.
			int labelOffset = Math.Max(1, vcol.PresentationStringColSpan);
			if (addLabel)
			{
				if (vcol.PresentationString != "")
				{
					theLabel = new TextBlock();
				}
			}

			if(ctrl is Control)
			{
				(ctrl as Control).VerticalAlignment = VerticalAlignment.Stretch;
				(ctrl as Control).HorizontalAlignment = HorizontalAlignment.Stretch;
				(ctrl as Control).TabIndex = vcol.SuggestedTabOrder;
			}
			
			AutomationProperties.SetAutomationId(ctrl, vcol.Identity );
			AutomationProperties.SetName(ctrl, vcol.OwningDisplayClass.RuntimeName + "." + vcol.RuntimeName);
			if (!vcol.SpawnedArtifacts.ContainsKey("control"))
				vcol.SpawnedArtifacts.Add("control", ctrl);

			if (theLabel != null)
			{
				AutomationProperties.SetLabeledBy(ctrl, theLabel);
				theLabel.Text = vcol.PresentationString;
				vcol.SpawnedArtifacts.Add("label", theLabel);

				BindingForVisible(theLabel, vcol);
				ViewModelColumn ccol = vcol.GetLabelExpressionColumnNoneGrid();
				if (ccol != null)
				{
					Binding b = new Binding(ccol.RuntimeName)
						{
							Source = GetBindingSourceFor(vcol.OwningDisplayClass),
							Mode = BindingMode.OneWay
						};
					theLabel.SetBinding(TextBlock.TextProperty, b);
				}
			}

			// With a label, the placement starts that many columns to the left. For example XPos 3
			// and PresentationStringColSpan 1 give xpos 2, offsetpos 1 and a total span of ColSpan
			// plus 1; without a label xpos equals XPos and the span is ColSpan.
			int xpos = Math.Max(0, vcol.XPos - vcol.PresentationStringColSpan);
			if (theLabel == null || string.IsNullOrEmpty(vcol.PresentationString))
				xpos = vcol.XPos;
			int offsetpos = vcol.XPos - xpos;
			int xcolumnspannli = vcol.ColSpan + offsetpos;

			// A ButtonWithImage is not treated as a plain button, so it gets the label-on-top
			// layout.
			bool buttonornolabel = ctrl is Button && !(ctrl is ButtonWithImage);
			if (m_targetcontrol.LabelOnTop && (ctrl is CheckBox || buttonornolabel))
			{
				(ctrl as Control).VerticalAlignment = VerticalAlignment.Bottom;
				if (theLabel != null)
					theLabel.VerticalAlignment = VerticalAlignment.Bottom;
			}

			if (m_targetcontrol.LabelOnTop && ctrl is Control && theLabel == null)
			{
				if (vcol.RowSpan==1)
				{
					(ctrl as Control).VerticalAlignment = VerticalAlignment.Bottom;
				}
			}

			// The collecting border spans the label and control columns; the label sits in an
			// auto-height first row and the control in the second.
			if (m_targetcontrol.LabelOnTop && !(ctrl is DataGrid || ctrl is CheckBox
				|| buttonornolabel || ctrl is GridForDatagridAndGroupBox)) //The DataGrid has an outer layer of grid added taking 2*rows or so
			{
				Border collectingBorder = new Border();
				Grid collectingGrid = new Grid();
				collectingBorder.Child = collectingGrid;
				Grid.SetColumn(collectingBorder, xpos);
				Grid.SetRow(collectingBorder, vcol.YPos);
				Grid.SetColumnSpan(collectingBorder, xcolumnspannli);
				Grid.SetRowSpan(collectingBorder, vcol.RowSpan);
				collectingGrid.Children.Add(ctrl);

				vcol.SpawnedArtifacts.Add("labelcontrolcollectinggrid", collectingGrid);
				vcol.SpawnedArtifacts.Add("labelcontrolcollectingborder", collectingBorder);

				// Width is capped at the spanned columns times the unit width, for example 3
				// columns of 80 give 240.
				collectingBorder.MaxWidth = xcolumnspannli*vcol.ViewModel.ColWidth;

				// An image is masked by a black border bound to the grid's size and the collecting
				// border's corner radius, so it is clipped to rounded corners.
				if (ctrl is Image)
				{
					var maskingContainer = new Border();
					maskingContainer.SetBinding(FrameworkElement.HeightProperty, new Binding("ActualHeight") {Source = collectingGrid});
					maskingContainer.SetBinding(FrameworkElement.WidthProperty, new Binding("ActualWidth") {Source = collectingGrid});
					maskingContainer.SetBinding(Border.CornerRadiusProperty, new Binding("CornerRadius") {Source = collectingBorder});
					maskingContainer.Background = new SolidColorBrush(Colors.Black);
					var Ab1 = new VisualBrush() {Visual = maskingContainer};
					collectingGrid.OpacityMask = Ab1;
				}

				BindingForVisible(collectingBorder, vcol);

				// With neither label nor icon no rows are defined, and Grid places the control in
				// its single implicit row despite row 1.
				var theicontobeused = CheckIconAndEmbedInStackIfUsed(vcol, theLabel);

				if (theicontobeused != null)
				{
					collectingGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
					collectingGrid.RowDefinitions.Add(new RowDefinition());

					collectingGrid.Children.Add(theicontobeused);
				}

				Grid.SetRow(ctrl, 1);
				if (ctrl is TextBlock)
				{
					(ctrl as TextBlock).VerticalAlignment = VerticalAlignment.Bottom;
				}

				// A placing-container column caps the border by PCMaxSize along the container's
				// direction.
				if (vcol.PlacingContainer != null)
				{
					if (vcol.PCMaxSize > 0)
					{
						if (vcol.PlacingContainer.IsRow)
							collectingBorder.MaxWidth = vcol.PCMaxSize;
						else if(!vcol.PlacingContainer.IsRow)
							collectingBorder.MaxHeight = vcol.PCMaxSize;
					}
				}
				var groupbox = vcol.GetParentGroupBox();
				if (groupbox != null)
				{
					_postbonedActualAddingSinceGroupBoxMightnotBeAddedYet.Add(
						() =>
							{
								if (groupbox.SpawnedArtifacts.ContainsKey("contentgrid"))
								{
									Grid gridoverridenonus = groupbox.SpawnedArtifacts["contentgrid"] as Grid;
									gridoverridenonus.Children.Add(collectingBorder);
								}
							});
				}
				else
				{
					gridold.Children.Add(collectingBorder);
				}
			}
			else
			{
				Grid.SetColumn(ctrl, vcol.XPos);
				Grid.SetRow(ctrl, vcol.YPos);
				Grid.SetColumnSpan(ctrl, vcol.ColSpan);
				Grid.SetRowSpan(ctrl, vcol.RowSpan);

				if (m_targetcontrol.LabelOnTop && ctrl is CheckBox)
				{
					(ctrl as CheckBox).Content = theLabel;
					(ctrl as CheckBox).HorizontalAlignment = HorizontalAlignment.Left;
					// The label has become the check box content, so it is not placed separately
					// below.
					theLabel = null;
					Grid.SetColumn(ctrl, xpos);
					Grid.SetColumnSpan(ctrl, xcolumnspannli);
				}
				
				var groupbox = vcol.GetParentGroupBox();
				if (groupbox != null)
				{
					_postbonedActualAddingSinceGroupBoxMightnotBeAddedYet.Add(
							() =>
								{
									if (groupbox.SpawnedArtifacts.ContainsKey("contentgrid"))
									{
										Grid gridnow = groupbox.SpawnedArtifacts["contentgrid"] as Grid;
										gridnow.Children.Add(ctrl);
										if (theLabel != null)
											gridnow.Children.Add(theLabel);
									}
								});
				}
				else
				{
					gridold.Children.Add(ctrl);
					if (theLabel != null)
						gridold.Children.Add(theLabel);
				}

				if (theLabel != null)
				{
					AutomationProperties.SetLabeledBy(ctrl, theLabel);
					theLabel.Padding = new Thickness(0, 0, 6, 0);
					// A side label sits directly left of the control, spanning labelOffset columns
					// and clamped at column 0.
					Grid.SetColumn(theLabel, Math.Max(0, vcol.XPos - labelOffset));
					Grid.SetColumnSpan(theLabel, labelOffset);
					Grid.SetRow(theLabel, vcol.YPos);
				}
			}

			// Listeners are told first, then the user control records the placement.
			if (OnViewModelColumnPlacementDone != null)
				OnViewModelColumnPlacementDone.Invoke(this, new ViewModelColumnPlacementDoneArgs () { Vcol = vcol, Ctrl = ctrl });

			m_targetcontrol.SignalPlacementDone(vcol, ctrl);
		}

		/// <summary>
		/// An icon is used only when the icon font resource and the name resolver are both
		/// configured and the column has an Icon tagged value; IconPosition "after" puts it after
		/// the content.
		/// </summary>
		private bool HasIcon(ViewModelColumn vcol, out string iconNameResolvedToIconChars, out bool iconposafter)
		{
			if (!string.IsNullOrEmpty(ViewModelWPFUserControl.IconFontFamilyResourceName) &&
				ViewModelWPFUserControl._iconNameToIconFontResolver != null)
			{
				var icon = vcol.TaggedValueLocalAndModelInfo("Icon");
				if (!string.IsNullOrEmpty(icon))
				{

					iconNameResolvedToIconChars = ViewModelWPFUserControl._iconNameToIconFontResolver.Invoke(icon);
					iconposafter = vcol.TaggedValueLocalAndModelInfo("IconPosition") == "after";
					return true;
				}
			}

			iconposafter = false;
			iconNameResolvedToIconChars = "";
			return false;
		}

		/// <summary>
		/// Clears the style, data-provider and combo-column caches held by this instance.
		/// </summary>
		internal void CleanForFree()
		{
			if (_cachedStyles != null)
				_cachedStyles.Clear();
			if (_EcoObjectDataProviders != null)
				_EcoObjectDataProviders.Clear();
			if (_gridComboColumns != null)
				_gridComboColumns.Clear();
		}

		public void NeedNewTreeBuildingData(ViewModelClass viewmodelclass)
		{
		}

		//important...
		private readonly ViewModelRTCreator _spanXmlIterator;
		
		public event EventHandler<ViewModelColumnPlacementDoneArgs> OnViewModelColumnPlacementDone;
		
		/// <summary>
		/// Preview callback stored by CreateUserControlForModlrPreview.
		/// </summary>
		private Func<ViewModelColumn, FrameworkElement, FrameworkElement> _TheOnGetMountOfViewModelDesignTimeIndicator;

		/// <summary>
		/// The control being built; set by the populate methods and read by nearly all rendering
		/// and event code.
		/// </summary>
		private ViewModelWPFUserControl m_targetcontrol;

		/// <summary>
		/// List-row rendering state, set by CallbackPerRowInListView: the grid that catches the
		/// row's controls, the in-row flag, the row DataContext and the row's own class.
		/// </summary>
		private Grid _listviewrowcontrolcatchergrid;
		private bool _youAreInCreateListBoxRow;
		private object _youAreInCreateListBoxRowAndThisIsDataContext;
		private ViewModelClass _youAreInCreateListBoxRowAndThisIsItsViewModelClassIfThisIsNotYouYouNeedNewHandle;

		/// <summary>
		/// Grid that catches controls while an in-place popup is being rendered; null otherwise.
		/// </summary>
		private Grid _inplacePopupRenderingGrid;

		/// <summary>
		/// Per shown tuple, copies of each styled column's artifacts, used by the style code.
		/// </summary>
		private Dictionary<RenderedTuple, TupleViewModelColumnSpawnedArtifactsMemory> _TupleViewModelColumnSpawnedArtifactsMemoryDict = new Dictionary<RenderedTuple, TupleViewModelColumnSpawnedArtifactsMemory>();

		/// <summary>
		/// Holds, for one tuple, a snapshot of each column's SpawnedArtifacts dictionary.
		/// </summary>
		internal class TupleViewModelColumnSpawnedArtifactsMemory
		{
			internal RenderedTuple RenderedTuple { get; set; }
			internal Dictionary<ViewModelColumn, Dictionary<string, object>> ViewModelColumnsSpawnedArtifactsCopies = new Dictionary<ViewModelColumn, Dictionary<string, object>>();

			/// <summary>
			/// Replaces the saved copy for the column with the column's current artifacts.
			/// </summary>
			internal void UpdateThisViewModelColumn(ViewModelColumn vcol)
			{
				Dictionary<string, object> cop = GetSpawnedArtifactsCopyFor(vcol);
				cop.Clear();
				foreach (var vc in vcol.SpawnedArtifacts)
				{
					cop.Add(vc.Key,vc.Value);
				}
			}

			/// <summary>
			/// Returns the saved copy for the column, creating an empty one the first time.
			/// </summary>
			internal Dictionary<string, object> GetSpawnedArtifactsCopyFor(ViewModelColumn vcol)
			{
				Dictionary<string, object> cop;
				if (!ViewModelColumnsSpawnedArtifactsCopies.TryGetValue(vcol, out cop))
				{
					cop = new Dictionary<string, object>();
					ViewModelColumnsSpawnedArtifactsCopies.Add(vcol, cop);
				}
				return cop;
			}
		}

		/// <summary>
		/// Button Tag for in-place popups, carrying the column and the popup to open.
		/// </summary>
		public class ViewColRefPlusOneMoreThing
		{
			public ViewModelColumn ViewModelColumn { get; internal set; }

			public Popup OneMoreThing { get; internal set; }
		}
		
		/// <summary>
		/// Style lookups by name or type name; misses are cached as null too.
		/// </summary>
		private Dictionary<string, Style> _cachedStyles = new Dictionary<string, Style>();

		/// <summary>
		/// One tooltip shared by all grids, plus whether its text is stale and which grid it was
		/// last filled for.
		/// </summary>
		private ToolTip _TheGridSelectionCommonTooltip;
		private bool _TheGridSelectionCommonTooltipInvalid = true;
		private DataGrid _TheGridTooltipwasUpdatedFor;

		/// <summary>
		/// Read-only state per grid column, written by UpdateGridColumnReadOnly and checked in
		/// dgv_BeginningEdit.
		/// </summary>
		private Dictionary<DataGridColumn, bool> _gridReadOnlyDictionary = new Dictionary<DataGridColumn, bool>();

		private Dictionary<DataGridComboBoxColumn, ElementHandle> _gridComboColumns = new Dictionary<DataGridComboBoxColumn, ElementHandle>();

		/// <summary>
		/// One data provider per handle, and per class-and-row pair for list-view sub-levels.
		/// </summary>
		private Dictionary<ElementHandle, EcoObjectDataProvider> _EcoObjectDataProviders = new Dictionary<ElementHandle, EcoObjectDataProvider>();
		private Dictionary<Tuple<ViewModelClass, RenderedTuple>, EcoObjectDataProvider> _EcoObjectDataProvidersForListViewSubLevels = new Dictionary<Tuple<ViewModelClass, RenderedTuple>, EcoObjectDataProvider>();

		/// <summary>
		/// Adds into group-box content grids, run by FinalizeUI or after each list row.
		/// </summary>
		private List<Action> _postbonedActualAddingSinceGroupBoxMightnotBeAddedYet = new List<Action>();
		
		/// <summary>
		/// The text column that also accepts typing for a grid's null-row action.
		/// </summary>
		private DataGridBoundColumn _ThisColumnIsAlsoActionColumn;

		#region Callback for Drag'n'Drop and defaut overridden MouseDown etc

		/// <summary>
		/// Position of the last left mouse press, relative to the root element, used to detect the
		/// start of a drag.
		/// </summary>
		private Point _mousedownpos = new Point();

		/// <summary>
		/// Check to see if we are dragging or not.
		/// </summary>
		private bool IsDragging;

		/// <summary>
		/// Check to see if mouse is Down, use Preview and DefaultAction to avoid messing up drag/drop.
		/// </summary>
		private bool _IsMouseDown;

		/// <summary>
		/// Accept "drag" from outside: makes the row under the drop point current and passes the drop on to the common drag/drop handling
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void VM_Drop(object sender, DragEventArgs e)
		{
			HitTestResult r = null;
			if (sender is DataGrid)
				r = VisualTreeHelper.HitTest(sender as DataGrid, e.GetPosition(sender as DataGrid));
			if (r != null && r.VisualHit is FrameworkElement)
			{
				object dc = (r.VisualHit as FrameworkElement).DataContext;
				if (dc != null)
				{
					(sender as DataGrid).CurrentItem = dc; // Activate the target line as new cursor highlight
					ViewModelClass vmc = (sender as DataGrid).Tag as ViewModelClass;
					if (vmc != null && dc is IElementProvider)
					{
						vmc.ViewModel.SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl(), (dc as IElementProvider).Element);
					}
				}
			}
			Eco.Xaml.DragDropStuff.CommonDragOverAndDrop(m_targetcontrol, sender, e, true);
		}

		/// <summary>
		/// Check acceptable instances OnDrag
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void VM_DragOver(object sender, DragEventArgs e)
		{
			Eco.Xaml.DragDropStuff.CommonDragOverAndDrop(m_targetcontrol, sender, e, false);
		}

		/// <summary>
		/// Records the press for drag detection. A press on an unselected, editable check-box cell
		/// inside the box is re-raised on the check box on the display queue, so the first click
		/// toggles it instead of only selecting the cell.
		/// </summary>
		private void dgv_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			_mousedownpos = e.GetPosition(null);
			_IsMouseDown = true;
			DependencyObject src = FindRelevantSenderInDataGrid(e.OriginalSource as DependencyObject);

			if(src is DataGridCell ceel)
			{
				//work around for handeling checkbox as cells - eco message is sent to celleditor instead.
				if (ceel.Content is CheckBox && !ceel.IsSelected)
				{
					CheckBox cb = ceel.Content as CheckBox;
					Point pos = e.GetPosition(cb);
					Rect b = new Rect(cb.RenderSize);
					//minor risk for infinite loop - I've prohibited click update if readonly..
					if (b.Contains(pos) && !ceel.Column.IsReadOnly)
					{
						new Handles.DisplayQueueThis(() =>
						{
							cb.RaiseEvent(new MouseButtonEventArgs(e.MouseDevice, 0, MouseButton.Left) { RoutedEvent = Mouse.MouseDownEvent, Source = (sender as DataGrid)});
						});
					}
				}
			}
		}

		/// <summary>
		/// Space on a cell runs the action the cell's column renders. With Control or Alt held, the
		/// grid's context menu is refilled for its class.
		/// </summary>
		private void Dgv_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				DependencyObject src = FindRelevantSenderInDataGrid(e.OriginalSource as DependencyObject);

				if (src is DataGridCell)
				{
					var ceel = src as DataGridCell;
					CheckDataGridCellForRenderedAction(sender, ceel);
				}
			}
			else
			{
				if (ModifierKeys.Control == Keyboard.Modifiers || ModifierKeys.Alt == Keyboard.Modifiers)
				{
					var cm = (sender as Control)?.ContextMenu;
					ViewModelClass actioncontext = (sender as Control)?.Tag as ViewModelClass;
					if (cm != null && actioncontext != null)
					{
						PopulateContextMenu(cm, actioncontext);
					}
				}
			}
		}
		
		/// <summary>
		/// Ends the press for drag detection and runs a rendered action when the release is on a
		/// cell.
		/// </summary>
		private void Dgv_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			_IsMouseDown = false;
			DependencyObject src = FindRelevantSenderInDataGrid(e.OriginalSource as DependencyObject);

			if (src is DataGridCell)
			{
				var ceel = src as DataGridCell;
				CheckDataGridCellForRenderedAction(sender, ceel);
			}
		}

		/// <summary>
		/// Finds the view-model column whose artifacts include this grid column and runs the action
		/// it renders, if that action is enabled.
		/// </summary>
		private void CheckDataGridCellForRenderedAction(object sender, DataGridCell ceel)
		{
			if (ceel.Column != null)
			{
				foreach (var myvcol in ((sender as DataGrid).Tag as ViewModelClass).Columns)
				{
					if (myvcol.SpawnedArtifacts.ContainsValue(ceel.Column))
					{
						if (myvcol.GetRendersAction() != null)
						{
							if (m_targetcontrol.CheckIfActionIsEnbled(myvcol.GetRendersAction()))
							{
								myvcol.ViewModel.ExecuteAction(myvcol.ViewModelClass.RuntimeName, myvcol.GetRendersAction().RuntimeName);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Walks up from the event source to the nearest cell or column header, or returns null. A
		/// Run is not a Visual, so its logical parent is taken first; VisualTreeHelper.GetParent
		/// only accepts visuals.
		/// </summary>
		private static DependencyObject FindRelevantSenderInDataGrid(DependencyObject originalSender)
		{
			DependencyObject src = originalSender;
			//eat binding
			while (src != null && !(src is DataGridCell) && !(src is DataGridColumnHeader))
			{
				if (src is Run) src = (src as Run).Parent; //hack for the read only text substitue for link
				src = VisualTreeHelper.GetParent(src);
			}
			return src;
		}

		/// <summary>
		/// Start drag on grid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void dgv_PreviewMouseMove(object sender, MouseEventArgs e)
		{
			// Starts a link drag of the selected rows' objects once the pointer has moved past the
			// system drag distance with the button down. Dragging a Thumb, such as a splitter or
			// column resize grip, is left alone.
			if (IsDragging)
				return;
			if (m_targetcontrol.AllowDragFromGrid && _IsMouseDown && !IsDragging)
			{
				Point CurrentMousePosition = e.GetPosition(null);
				Point dragLength = new Point(CurrentMousePosition.X - _mousedownpos.X, CurrentMousePosition.Y - _mousedownpos.Y);
				DataGrid dgv = sender as DataGrid;


				// A recorded position of 0 on either axis does not start a drag.
				if (_mousedownpos.X > 0 && _mousedownpos.Y > 0 && (Math.Abs(dragLength.X) > SystemParameters.MinimumHorizontalDragDistance || Math.Abs(dragLength.Y) > SystemParameters.MinimumVerticalDragDistance))
				{
					if (dgv.SelectedItem is IElementProvider) //droptarget is "allowed" 
					{
						if (e.OriginalSource is Thumb || (e.OriginalSource is DependencyObject && VisualTreeHelper.GetParent(e.OriginalSource as DependencyObject) is Thumb))
						{
							//user dragged a splitter - don't interfere
						}
						else
						{
							IsDragging = true;
							try
							{
								ExternalIdRefList IdList = null;
								foreach (IElementProvider dso in (sender as DataGrid).SelectedItems)
								{
									if (dso.Element is IObject)
									{
										if (IdList == null)
											IdList = new ExternalIdRefList();
										IObject source = dso.Element as IObject;
										//.. for queryResult we drag the actual object, not the queryResultProxy.. 
										var dgcast = (sender as DataGrid).Tag as ViewModelClass;
										// A class with an act-as expression drags the object that
										// expression yields instead of the row object, when it is
										// non-null.
										if (dgcast != null && !string.IsNullOrEmpty(dgcast.ExpressionActAsForActions))
										{
											var o = EcoServiceHelper.GetOclService(dso.Element).Evaluate(dso.Element as IObject, dgcast.ExpressionActAsForActions) as IObject;
											if(o.AsObject!=null)
												source = o;
										}
										IdList.Add(new ExternalIdRef(source));
									}
								}
								if (IdList != null)
								{
									if (e.LeftButton == MouseButtonState.Pressed)
									{
										dgv.CancelEdit();
										try
										{
											// An exception from DoDragDrop is swallowed so the
											// grid keeps working.
											DragDropEffects efc = DragDrop.DoDragDrop(dgv, IdList, DragDropEffects.Link);
										}
										catch
										{
											//Exception is thrown when droplocations are not accepted. Catch exception and continue.
										}
										_IsMouseDown = false;
									}
								}
							}
							finally
							{
								IsDragging = false;
							}
						}
					}
				}
			}

			// Pressing within 20 pixels of the top on a grid whose last column is star-sized and
			// within 5 pixels of its minimum width turns that column to fixed pixels. For example
			// ActualWidth 102 with MinWidth 100 becomes a fixed 102.
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (e.GetPosition(sender as DataGrid).Y < 20 && (sender as DataGrid).Columns.Count > 0)
				{
					DataGridColumn c = (sender as DataGrid).Columns[(sender as DataGrid).Columns.Count - 1];
					if(c.Width.IsStar && Math.Abs(c.ActualWidth - c.MinWidth)<5)
						c.Width = new DataGridLength(c.ActualWidth, DataGridLengthUnitType.Pixel);
				}
			}
		}
		#endregion

		/// <summary>
		/// Committing typed text in the null row runs the class's first action column with that
		/// text; the placeholder text is then refreshed on the display queue.
		/// </summary>
		private void dgv_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			if (IsThisNullRowGridActionRow(e.Row))
			{
				if (e.EditingElement is TextBox && e.EditAction == DataGridEditAction.Commit)
				{
					//we need to execute action here for the user to have any chance of creating the associated list
					ViewModelClass vmc = (sender as DataGrid).Tag as ViewModelClass;
					ViewModelColumn action = null;
					foreach (var vc in vmc.Columns)
					{
						if (vc.IsAction)
						{
							action = vc;
							break;
						}
					}

					m_targetcontrol.ExecuteGridLastRowAction(vmc, action, (e.EditingElement as TextBox).Text);
				}
				e.Cancel = false;
				new Handles.DisplayQueueThis(() => MakeSureGridActionTextIsCorrect(sender as DataGrid));
			}
		}

		/// <summary>
		/// Resets the first non-empty null representation to "" and back, so the null row shows its
		/// placeholder again.
		/// </summary>
		private void MakeSureGridActionTextIsCorrect(DataGrid sender)
		{
			foreach (AbstractColumn col in (sender.Tag as ViewModelClass).Handle.Columns)
			{
				if (!string.IsNullOrEmpty(col.NullElementRepresentation))
				{
					string old = col.NullElementRepresentation;
					col.NullElementRepresentation = ""; //force update
					col.NullElementRepresentation = old; // back..
					break;
				}
			}
		}

		private void dgv_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
		{
		}

		/// <summary>
		/// Cancels edits on columns marked read-only. In the null row only the column whose sort
		/// path matches a handle column with a null representation may be edited.
		/// </summary>
		private void dgv_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
		{
			if (_gridReadOnlyDictionary.ContainsKey(e.Column))
			{
				e.Cancel = _gridReadOnlyDictionary[e.Column];
			}

			if (IsThisNullRowGridActionRow(e.Row))
			{
				//Be able to type in the last row without crasing!
				foreach (AbstractColumn col in ((sender as DataGrid).Tag as ViewModelClass).Handle.Columns)
				{
					if (!string.IsNullOrEmpty(col.NullElementRepresentation))
					{
						if (e.Column.SortMemberPath == col.Name)
						{
							e.Cancel = false;
							return;
						}
					}
				}
				e.Cancel = true;
			}
		}

		/// <summary>
		/// For the null row the editor's bindings are cleared so typing does not reach a missing
		/// element, the placeholder text is emptied and the caret goes to the end.
		/// </summary>
		private void dgv_PreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			if (IsThisNullRowGridActionRow(e.Row) && e.EditingElement is TextBox)
			{
				var val = (e.EditingElement as TextBox).Text;
				BindingOperations.ClearAllBindings(e.EditingElement as TextBox);
				foreach (AbstractColumn col in ((sender as DataGrid).Tag as ViewModelClass).Handle.Columns)
				{
					if (!string.IsNullOrEmpty(col.NullElementRepresentation))
					{
						if (val.CompareTo(col.NullElementRepresentation) == 0)
						{
							val = "";
							break;
						}
					}
				}
				(e.EditingElement as TextBox).Text = val;
				(e.EditingElement as TextBox).Select(val.Length, 0);
			}
		}

		/// <summary>
		/// The null row is shown italic and ultra-light, other rows normal; the change is
		/// dispatched to the main thread.
		/// </summary>
		private void dgv_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			if (m_targetcontrol != null && m_targetcontrol.EcoSpace != null)
			{
				EcoServiceHelper.GetAsyncSupportService(m_targetcontrol.EcoSpace).DispatchTaskToMainThread
				(() =>
					{
						if (IsThisNullRowGridActionRow(e.Row))
						{
							e.Row.FontStyle = FontStyles.Italic;
							e.Row.FontWeight = FontWeights.UltraLight;
						}
						else
						{
							e.Row.FontStyle = FontStyles.Normal;
							e.Row.FontWeight = FontWeights.Normal;
						}
					});
			}
		}

		/// <summary>
		/// A row whose element provider holds no element is the null row.
		/// </summary>
		private static bool IsThisNullRowGridActionRow(DataGridRow row)
		{
			return row.DataContext is IElementProvider dc && dc.Element == null;
		}

		/// <summary>
		/// Builds the control for a list class. A content override, a ViewModel tagged value, or a
		/// placing container with child containers each lead elsewhere; otherwise a DataGrid is
		/// built with one column per shown view-model column, style and header hooks, and the
		/// null-row action, and its items are bound last.
		/// </summary>
		public void GridFor(ViewModelClass vclass)
		{
			if (vclass.RootColumn.ContentOverride)
			{
				HandleContentOverride(vclass.RootColumn);
				return;
			}
			
			string viewmodelname = vclass.TaggedValues.ValueForTag("ViewModel", "");
			if (!string.IsNullOrEmpty(viewmodelname))
			{
				DoListViewWithViewModel(vclass, viewmodelname);
				return;
			}
			
			if (vclass.PlacingContainer != null)
			{
				if (vclass.PlacingContainer.ChildContainers.Count > 0)
				{
					DoListViewWithPlacingContainer(vclass);
					return;
				}
			}
			
			DataGrid dgv = new DataGrid();
			dgv.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
			CommandBinding cpy = new CommandBinding(ApplicationCommands.Paste, OnExecutedPaste, OnCanExecutePaste);
			dgv.CommandBindings.Add(cpy);

			dgv.EnableColumnVirtualization = true;
			dgv.EnableRowVirtualization = true;
			dgv.IsSynchronizedWithCurrentItem = true;

			dgv.AllowDrop = true;
			dgv.DragOver += VM_DragOver;
			dgv.Drop += VM_Drop;
			dgv.SelectionChanged += dgv_SelectionChanged;
			dgv.SelectedCellsChanged += Dgv_SelectedCellsChanged;
			dgv.ToolTipOpening += Dgv_ToolTipOpening;
			dgv.ToolTip = GetTheGridSelectionCommonTooltip();
			// The ColumnSizing tagged value picks the column width unit; unknown values keep
			// SizeToCells.
			DataGridLengthUnitType sizeType = DataGridLengthUnitType.SizeToCells;
			var s = vclass.TaggedValues.GetItemByTag("ColumnSizing");
			if (s != null)
				if (s.Value != null)
				{
					var sstr = s.Value.ToLower();
					switch (sstr)
					{
						case "auto":
							sizeType = DataGridLengthUnitType.Auto;
							break;
						case "pixel":
							sizeType = DataGridLengthUnitType.Pixel;
							break;
						case "sizetocells":
							sizeType = DataGridLengthUnitType.SizeToCells;
							break;
						case "sizetoheader":
							sizeType = DataGridLengthUnitType.SizeToHeader;
							break;
						case "star":
							sizeType = DataGridLengthUnitType.Star;
							break;
					}
				}
			
			var w = vclass.TaggedValues.GetItemByTag("CellSelect");
			if (w != null && w.Value != null)
				if (w.Value.ToLower() == "true")
				{
					ViewModelWPFUserControl.ForceCellSelectOnGrid(dgv);
				}

			var frozenc = vclass.TaggedValues.GetItemByTag("FrozenColumns");
			if(frozenc != null && frozenc.Value != null)
				if (int.TryParse(frozenc.Value, out int value))
				{
					dgv.FrozenColumnCount = value;
				}

			dgv.AutoGenerateColumns = false;
			// The items binding is created here but only set at the end, after columns and
			// handlers exist.
			Binding b = new Binding() { Source = GetBindingSourceFor(vclass) };
			AddValidations(b, vclass.RootColumn);
			dgv.Columns.Clear();
			dgv.RowHeaderWidth = 0;
			dgv.Tag = vclass;
			dgv.ContextMenu = new ContextMenu();
			dgv.ContextMenuOpening += vmControl_ContextMenuOpening;
			dgv.MouseDoubleClick += vmControl_MouseDoubleClick;
			dgv.PreviewMouseLeftButtonDown += dgv_PreviewMouseLeftButtonDown;
			dgv.PreviewMouseLeftButtonUp += Dgv_PreviewMouseLeftButtonUp;
			dgv.PreviewKeyDown += Dgv_PreviewKeyDown;
			dgv.PreviewMouseMove += dgv_PreviewMouseMove;
			if(vclass.CurrencyHandle is CurrencyManagerHandleWPF)
				(vclass.CurrencyHandle as CurrencyManagerHandleWPF).PushIndexChange = true;
			vclass.RootColumn.SpawnedArtifacts.Add("grid", dgv);
			dgv.Name = vclass.RootColumn.GetSuggestedNameForSpawnedGrid();
			AutomationProperties.SetAutomationId(dgv, vclass.RootColumn.Identity);
			AutomationProperties.SetName(dgv, vclass.RootColumn.OwningDisplayClass.RuntimeName + "." + vclass.RootColumn.RuntimeName + "."+vclass.RuntimeName);
			Grid dummy = new GridForDatagridAndGroupBox();
			dummy.Children.Add(dgv);
			// Set before HandleLabelForDataGridAndListView so AddAndPosition, which adds "control"
			// only when absent, keeps the grid rather than its holder.
			vclass.RootColumn.SpawnedArtifacts["control"] = dgv; //For findvaliditycontrols to work in WPF
			bool showPagingControl = vclass.IsSeekerResultWithPager();
			if (showPagingControl)
			{
				m_targetcontrol.SetThePagingControlOnThis(dummy);
			}

			HandleLabelForDataGridAndListView(vclass, dgv,dummy,vclass.RootColumn.PresentationString);
			
			//check all columns for special stuff
			//special cases - styling
			List<ViewModelColumn> trackstylecolumns = new List<ViewModelColumn>();


			Dictionary<ViewModelColumn, DataGridColumn> tryFindDataGridColumnWithThisHeadtext = new Dictionary<ViewModelColumn, DataGridColumn>();
			DataGridColumn lastone = null;
			string firstTextualColumn = null;
			foreach (ViewModelColumn col in vclass.Columns)
			{
				// Pick-list, detail, action, "_Style" and not-visible columns get no grid column.
				if (!col.ColumnUsedForPickList && col.DetailAssociation == null && !col.IsAction && !col.RuntimeName.EndsWith("_Style") && !col.NotVisible)
				{
					DataGridColumn c = null;
					bool iscontentoverride = false;
					if (col.ContentOverride)
					{
						var asplainfer = new DataGridTemplateColumn();
						c = asplainfer;
						asplainfer.Header = col.PresentationString;
						iscontentoverride = true;
					}
					else
					{
						c = CommonXamlStuff.HandleDifferentColumnTypes(col, dgv, this.m_targetcontrol.UpdateSourceTrigger, AddStringFormat, AddValidations, m_targetcontrol.GridNumberCellElementStyle, m_targetcontrol.GridNumberCellHeaderStyle);
					}

					dgv.Columns.Add(c);
					// Width starts at 90% of the grid span. For example ColSpanWhenInGrid 2 and
					// ColWidth 100 give 180.
					c.MinWidth = col.ColSpanWhenInGrid * vclass.ViewModel.ColWidth*0.9; 
					c.Width = new DataGridLength(c.MinWidth, sizeType);
					
					var thelabelexpressionforgrid = col.GetLabelExpressionColumnIfGrid();
					if (thelabelexpressionforgrid != null)
					{
						tryFindDataGridColumnWithThisHeadtext.Add(thelabelexpressionforgrid, c);
					}

					if (col.AllowNull)
						if (c as DataGridBoundColumn != null)
							if ((c as DataGridBoundColumn).Binding != null)
								(c as DataGridBoundColumn).Binding.TargetNullValue = string.Empty;
					c.CanUserSort = true;

					if (col.TaggedValues != null)
					{
						var sortondetail = col.TaggedValues.GetItemByTag("Eco.ColumnSort");
						if (sortondetail != null)
							if (sortondetail.Value != null)
								if (sortondetail.Value.ToLower() == "false")
									c.CanUserSort = false;
					}

					// Read-only and visible changes of the column update this grid column.
					col.ViewModel.UpdateReadOnlyAndVisibleChangeAction(col, c,
						(viewc, obj, areadonly, avisible) =>
							{
								UpdateGridColumnReadOnly(obj as DataGridColumn, areadonly, viewc);
								if (avisible)
									(obj as DataGridColumn).Visibility = Visibility.Visible;
								else
									(obj as DataGridColumn).Visibility = Visibility.Collapsed;
							});

					col.SpawnedArtifacts.Add("control", c);

					if(iscontentoverride)
					{
						col.ViewModel.CheckColumnOverride(col, ViewModelUIComponentType.VMGrid);
					}

					if (firstTextualColumn == null)
					{
						if (col.ExpressionResultType != null && col.ExpressionResultType.ObjectType == typeof(string))
						{
							firstTextualColumn = col.RuntimeName;
						}
					}
					lastone = c;
				}
				else if (col.RuntimeName.EndsWith("_Style"))
				{
					bool skipstyling = col.TaggedValues.ValueForTagBoolean("SkipStyleLogic", false);
					if(!skipstyling)
					{
						trackstylecolumns.Add(col);
					}
				}
			}

			// Style tracking needs runtime data and an ExpressionHandle; in preview nothing is
			// hooked.
			if (m_targetcontrol != null)
			if (!m_targetcontrol.Preview) //this doens't yield anything in preview mode
			if (trackstylecolumns.Count > 0)
			{
				if (vclass.Handle is Eco.Handles.ExpressionHandle)
				{
					dgv.LoadingRow += (s, e) =>
						{
							RenderedTuple row = e.Row.DataContext as RenderedTuple;
							if (row != null)
							{
								foreach (var stylecol in trackstylecolumns)
								{
									RenderedTupleProperty cell =
										row.GetProperty(stylecol.RuntimeName);
									DataGridColumn dgc = LoopUpGridColumnToStyleFromViewModelColumnWithStyle(stylecol);
									if (cell != null && dgc != null)
									{
										m_targetcontrol.DeferedDataGridCellStyleAdd(cell, () => StyleCellInGrid(row, cell, dgc, dgv));
									}
								}
							}
						};
					
					foreach (ViewModelColumn stylecol in trackstylecolumns)
					{
						RenderedTuplePropertyDescriptor potentiallyupdatingstyleupdate =
							(vclass.Handle as Eco.Handles.ExpressionHandle).GetPropertyDescriptorForColumn(stylecol.RuntimeName);
						if (potentiallyupdatingstyleupdate != null)
						{
							DataGridColumn dgcolumntostyle = LoopUpGridColumnToStyleFromViewModelColumnWithStyle(stylecol);
							if (dgcolumntostyle != null)
							{
								potentiallyupdatingstyleupdate.OnItemInColumnUpdated += (s, e) =>
									{
										m_targetcontrol.DeferedDataGridCellStyleAdd(e.Cell,
											() => StyleCellInGrid(e.Row, e.Cell, dgcolumntostyle, dgv));
									};
							}
						}
					}
				}
			}

			// Columns with a label expression keep their headers updated from the label column's
			// value.
			foreach (var kvp in tryFindDataGridColumnWithThisHeadtext)
			{
				RenderedTuplePropertyDescriptor pd = (vclass.RootColumn.OwningDisplayClass.Handle as Eco.Handles.ExpressionHandle).GetPropertyDescriptorForColumn(kvp.Key.RuntimeName);
				if (pd != null)
				{
					DataGridColumn dgcolumntogetupdatedheader = kvp.Value;
					if (dgcolumntogetupdatedheader != null)
					{
						// A not-visible label column has its first row's value read on each list
						// change, so an initial header value is produced.
						if (kvp.Key.NotVisible) //we need initial values for this kind of column!
						{
							if (vclass.RootColumn.OwningDisplayClass.Handle is Eco.Handles.ExpressionHandle)
							{
								(vclass.RootColumn.OwningDisplayClass.Handle as Eco.Handles.ExpressionHandle).ListChanged += (s, e) =>
								{
									System.Collections.IList rlist = (vclass.RootColumn.OwningDisplayClass.Handle as Eco.Handles.ExpressionHandle).GetList();
									if (rlist.Count>0)
										pd.GetValue(rlist[0]);
								};
							}
						}
						pd.OnItemInColumnUpdated += (s, e) =>
						{
							if (dgcolumntogetupdatedheader.Header is GridThatHandlesHeaderWithFilterAndHilite)
							{
								new DisplayQueueThis(() => (dgcolumntogetupdatedheader.Header as GridThatHandlesHeaderWithFilterAndHilite).UpdateHeader(e.Cell.GetValue() as string));
							}
						};
					}
				}
			}

			foreach (ViewModelColumn col in vclass.Columns)
			{
				// Only the first action that no other column renders gets a null row, and only
				// when the grid has a string column to type into.
				if (col.IsAction && firstTextualColumn != null)
				{
					if (col.GetActionRenderedBy() == null)
					{
						dgv.CellEditEnding += dgv_CellEditEnding;
						dgv.LoadingRow += dgv_LoadingRow;


						ViewModelColumn attachcolumn = vclass.ColumnFromName(firstTextualColumn);
						var tempdgcolumn = attachcolumn.SpawnedArtifacts["control"] as DataGridColumn;

						// A one-way text binding is made two-way so typing is accepted; an
						// immutable string column is flagged so it still reports being writable.
						if (tempdgcolumn is DataGridBoundColumn && (tempdgcolumn as DataGridBoundColumn).Binding != null && ((tempdgcolumn as DataGridBoundColumn).Binding as Binding).Mode == BindingMode.OneWay)
						{
							if (attachcolumn.ExpressionResultIsImmutable) //we are doing this to handle the one immutable column we have - String
							{
								AbstractColumn ab = attachcolumn.OwningDisplayClass.Handle.Columns[firstTextualColumn];
								if (ab != null)
									ab.ForceColumnToSignalNotReadOnlyInOrderToWorkAroundWPFBindingLimitation = true;
							}
							((tempdgcolumn as DataGridBoundColumn).Binding as Binding).Mode = BindingMode.TwoWay;
							_ThisColumnIsAlsoActionColumn = tempdgcolumn as DataGridBoundColumn;
							_ThisColumnIsAlsoActionColumn.IsReadOnly = false; //is formed for text editing..
						}

						// The null row shows the action's presentation string as its placeholder.
						var rendersactioncolumn = vclass.Handle.Columns[firstTextualColumn];
						if (rendersactioncolumn != null)
							rendersactioncolumn.NullElementRepresentation = col.PresentationString;

						// A hidden button carries the action's enabled binding; its
						// IsEnabledChanged switches the class handle's null row on and off.
						var dummybuttonwithbindings = new Button();
						dummybuttonwithbindings.Tag = vclass;
						dummybuttonwithbindings.IsEnabled = false;
						dummybuttonwithbindings.IsEnabledChanged += dummyButtonForGridActionEnable_IsEnabledChanged;

						BindingForEnable(dummybuttonwithbindings, col);
						m_targetcontrol.layoutGrid.Children.Add(dummybuttonwithbindings);
						dummybuttonwithbindings.Visibility = Visibility.Collapsed;
						break;
					}
				}
			}

			dgv.BeginningEdit += dgv_BeginningEdit;
			dgv.PreparingCellForEdit += dgv_PreparingCellForEdit;

			// At runtime the last column fills remaining space, except in placing-container mode.
			if (lastone != null)
			{
				if (!m_targetcontrol.DesignMode && !m_targetcontrol.Preview)
				{
					if(!m_targetcontrol.PlacingContainerRenderingMode) //then we shouldn't turn the last column to star
						lastone.Width=new DataGridLength(lastone.Width.Value, DataGridLengthUnitType.Star);
				}
			}

			KeepDefaultSizeUntilMessured(dgv, vclass.ViewModel, vclass.RootColumn);

			dgv.SetBinding(ItemsControl.ItemsSourceProperty, b);
		}
		
		/// <summary>
		/// With a header text, the holder gets an auto row for the header, with icon if configured,
		/// and the grid in a star row below it. The holder is placed without a side label and
		/// registered as the collecting border, and an optional menu button goes in the last
		/// column, on the grid's row.
		/// </summary>
		private void HandleLabelForDataGridAndListView(ViewModelClass vclass, FrameworkElement dgv, Grid holder, string headerpresstring)
		{
			int displaycoloffset = 0;
			if (headerpresstring != "")
			{
				holder.ColumnDefinitions.Add(new ColumnDefinition());
				holder.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Auto)});
				holder.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(1, GridUnitType.Star)});
				var theheadertext = new TextBlock();
				theheadertext.Text = headerpresstring;

				var theicontobeused = CheckIconAndEmbedInStackIfUsed(vclass.RootColumn,theheadertext);

				holder.Children.Add(theicontobeused);
				Grid.SetRow(theicontobeused, 0);

				Grid.SetRow(dgv, 1);

				vclass.RootColumn.SpawnedArtifacts.Add("label", theheadertext);
				BindingForVisible(holder, vclass.RootColumn);
				AddAndPosition(vclass.RootColumn, holder, false);
				displaycoloffset = 1;
			}
			else
			{
				BindingForVisible(dgv, vclass.RootColumn);
				AddAndPosition(vclass.RootColumn, holder, false);
			}
			vclass.RootColumn.SpawnedArtifacts.Add("labelcontrolcollectingborder", holder);

			if (m_targetcontrol.MenuButtonOnGridAndGroup)
			{
				UIElement menuButton = GetMenuButton(vclass);
				Grid.SetColumn(menuButton, 1000);
				Grid.SetRow(menuButton, displaycoloffset);
				holder.Children.Add(menuButton);
			}
		}

		private void DoListViewWithPlacingContainer(ViewModelClass vclass)
		{
			DoListViewCommon(vclass, null, vclass.PlacingContainer, vclass.PlacingContainer.ChildContainers[0]);
		}

		private void DoListViewWithViewModel(ViewModelClass vclass, string viewmodelname)
		{
			DoListViewCommon(vclass, viewmodelname, null, null);
		}

		/// <summary>
		/// Builds a ListView for a list class whose rows are either placing-container rows or
		/// nested view-model controls.
		/// </summary>
		private void DoListViewCommon(ViewModelClass vclass, string viewmodelname, PlacingContainerRuntime pcToKeepRows, PlacingContainerRuntime pcForOneRow)
		{
			ListView listview = new ListView();
			listview.Tag = vclass;
			listview.ContextMenu = new ContextMenu();
			listview.ContextMenuOpening += vmControl_ContextMenuOpening;
			listview.IsSynchronizedWithCurrentItem = true;
			listview.HorizontalContentAlignment = HorizontalAlignment.Stretch;
			listview.VerticalContentAlignment = VerticalAlignment.Stretch;
			vclass.RootColumn.SpawnedArtifacts.Add("listview", listview);
			listview.Name = vclass.RootColumn.GetSuggestedNameForSpawnedGrid();
			AutomationProperties.SetAutomationId(listview, vclass.RootColumn.Identity);
			AutomationProperties.SetName(listview, vclass.RootColumn.OwningDisplayClass.RuntimeName + "." + vclass.RootColumn.RuntimeName  + "."+vclass.RuntimeName);
			listview.SelectionMode = SelectionMode.Single;
			// Selecting an item updates the class's current value.
			listview.SelectionChanged += (s, e) =>
			{
				if (e.AddedItems.Count > 0)
					vclass.UpdateVCurrentToCurrentValue();
			};
			Grid dummy = new GridForDatagridAndGroupBox();

			if (pcToKeepRows != null)
			{
				if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
				{
					dummy.Children.Add(listview); 
				}
				else
				{
					// At runtime an outer container's flex panel hosts the list view.
					var thatBuilderFrameWork = DoPlacingContainer(vclass, pcToKeepRows, dummy, true);
					FlexPanelLayout.Flexpanel theOuterFrameWork = (thatBuilderFrameWork as Border).Child as FlexPanelLayout.Flexpanel;

					dummy.Children.Add(thatBuilderFrameWork);
					theOuterFrameWork.Children.Add(listview);
				}

				HandleLabelForDataGridAndListView(vclass, listview, dummy, "");
			}
			else
			{
				dummy.Children.Add(listview);
				HandleLabelForDataGridAndListView(vclass, listview, dummy,vclass.RootColumn.PresentationString);
			}

			vclass.RootColumn.SpawnedArtifacts["control"] = listview;

			Binding b = new Binding() { Source = GetBindingSourceFor(vclass) };
			AddValidations(b, vclass.RootColumn);

			DataTemplate dt = new DataTemplate();
			FrameworkElementFactory uc = new FrameworkElementFactory(typeof(Grid));
			uc.Name = "VMHolderFactory";
			// Placing-container rows use a GUID registered with the user control so each row and
			// the items panel find this class.
			if (pcToKeepRows != null && pcForOneRow != null)
			{
				FrameworkElementFactory heregridnotboxus = new FrameworkElementFactory(typeof(PlacingContainerListViewRow));
				heregridnotboxus.SetValue(PlacingContainerListViewRow.RootObjectProperty, new Binding("Element"));

				var idforpostbox = System.Guid.NewGuid().ToString();
				m_targetcontrol.RegisterViewModelClassPostBoxInstanceId(idforpostbox, vclass, this);

				heregridnotboxus.SetValue(PlacingContainerListViewRow.ViewModelClassPostBoxInstanceIdProperty, idforpostbox);
				
				uc.AppendChild(heregridnotboxus);
				if (m_targetcontrol.Preview)
				{
					m_targetcontrol.PreviewGrids.Add(dummy); //so we can display selected state as grid ourselves..
					dummy.Tag = pcToKeepRows;
				}

				listview.ItemsPanel = new ItemsPanelTemplate();
				FrameworkElementFactory hvef = new FrameworkElementFactory(typeof(FlexPanelWithLateInit));
				hvef.SetValue(FlexPanelWithLateInit.ViewModelClassPostBoxInstanceIdProperty, idforpostbox);
				listview.ItemsPanel.VisualTree = hvef;

				// A wrapping row scrolls vertically only, a wrapping column horizontally only; no
				// wrap scrolls both; CanScroll false scrolls neither.
				if (pcToKeepRows.CanScroll)
				{
					if (pcToKeepRows.Wrap)
					{
						if (pcToKeepRows.IsRow)
						{
							ScrollViewer.SetHorizontalScrollBarVisibility(listview, ScrollBarVisibility.Disabled);
							ScrollViewer.SetVerticalScrollBarVisibility(listview, ScrollBarVisibility.Auto);
						}
						else
						{
							ScrollViewer.SetHorizontalScrollBarVisibility(listview, ScrollBarVisibility.Auto);
							ScrollViewer.SetVerticalScrollBarVisibility(listview, ScrollBarVisibility.Disabled);
						}
					}
					else
					{
						ScrollViewer.SetVerticalScrollBarVisibility(listview, ScrollBarVisibility.Auto);
						ScrollViewer.SetHorizontalScrollBarVisibility(listview, ScrollBarVisibility.Auto);
					}
				}
				else
				{
					ScrollViewer.SetVerticalScrollBarVisibility(listview, ScrollBarVisibility.Disabled);
					ScrollViewer.SetHorizontalScrollBarVisibility(listview, ScrollBarVisibility.Disabled);
				}
			}
			else
			{
				// Otherwise each item is a nested view-model control rooted on the row's Element,
				// named by its ViewModel value.
				FrameworkElementFactory vmcontrol = new FrameworkElementFactory(typeof (ViewModelWPFUserControl));
				vmcontrol.SetValue(ViewModelWPFUserControl.RootObjectProperty, new Binding("Element"));
				vmcontrol.SetValue(ViewModelWPFUserControl.ViewModelNameProperty, new Binding("ViewModel"));
				uc.AppendChild(vmcontrol);
			}

			
			dt.VisualTree = uc;
			listview.ItemTemplate = dt;

			// In design or preview a nested-view list shows a design-time visual instead; at
			// runtime the items are bound.
			if (m_targetcontrol.DesignMode || m_targetcontrol.Preview)
			{
				if (pcToKeepRows == null) //we only want to hook the inner level of the list here. 
					ListViewDesignTime(vclass, listview, dummy);
			}
			else
			{
				listview.SetBinding(ItemsControl.ItemsSourceProperty, b); //the actual data!
			}

			KeepDefaultSizeUntilMessured(listview, vclass.ViewModel, vclass.RootColumn);
		}

		/// <summary>
		/// Builds the controls of one list-view row. Row state is set, the column artifacts are
		/// cleared and the columns are iterated into a fresh catcher grid; postponed group-box adds
		/// are run and the row's first child placing container is added to the row grid. The flag
		/// and catcher grid are restored afterwards even if an exception occurs.
		/// </summary>
		internal void CallbackPerRowInListView(ViewModelClass viewModelClass, Grid therowgrid)
		{
			bool backup = _youAreInCreateListBoxRow;
			_youAreInCreateListBoxRow = true;
			_youAreInCreateListBoxRowAndThisIsDataContext = therowgrid.DataContext;
			_youAreInCreateListBoxRowAndThisIsItsViewModelClassIfThisIsNotYouYouNeedNewHandle = viewModelClass;

			Grid gridbackup = _listviewrowcontrolcatchergrid;
			_listviewrowcontrolcatchergrid = new Grid();
			try
			{

				foreach (var vc in viewModelClass.Columns)
					vc.SpawnedArtifacts.Clear();

				_spanXmlIterator.IterateAsListViewRow(this, viewModelClass);
				foreach (Action a in _postbonedActualAddingSinceGroupBoxMightnotBeAddedYet)
				{
					a();
				}

				_postbonedActualAddingSinceGroupBoxMightnotBeAddedYet.Clear();

				if (viewModelClass.PlacingContainer != null)
				{
					var x = DoPlacingContainer(viewModelClass, viewModelClass.PlacingContainer.ChildContainers[0],
						_listviewrowcontrolcatchergrid, false);
					therowgrid.Children.Add(x);

					var theorgParent = _listviewrowcontrolcatchergrid;
					// The catcher grid follows the built layout's DataContext, now and on each
					// change.
					theorgParent.DataContext = x.DataContext; //Datacontext just wasn't inherited.. this might be a performance problem in the future!

					x.DataContextChanged += (s, e) =>
						{
							theorgParent.DataContext = e.NewValue;
						};

				}
			}
			finally
			{
				_youAreInCreateListBoxRow = backup;
				_listviewrowcontrolcatchergrid = gridbackup;
			}
		}

		private void ListViewDesignTime(ViewModelClass vclass, ListView listview, Grid holder)
		{
			var vmcol = vclass.ColumnFromName("ViewModel");
			IEcoServiceProvider sp = vclass.ViewModel.EcoServiceProvider;
			string bestguessvmname = "";
			if (vmcol != null && sp != null)
			{
				var oce = EcoServiceHelper.GetOclTypeService(sp).ExpressionSyntacticParseTree(vmcol.Expression, vclass.IClass, false, vclass.ViewModel.GetIExternalVariableList()) as Ocl.Impl.OclEntry;
				if (oce != null)
				{
					if (oce.OclNode != null)
					{
						if (oce.OclNode is Ocl.Impl.TBoldOclMember)
						{
							bestguessvmname = (oce.OclNode as Ocl.Impl.TBoldOclMember).MemberName;
						}
						else if (oce.OclNode is Ocl.Impl.TBoldOclStrLiteral)
						{
							bestguessvmname = (oce.OclNode as Ocl.Impl.TBoldOclStrLiteral).StrValue;
						}
					}
				}
			}
			if (bestguessvmname == vclass.ViewModel.Name) //We shouldnt support recursion
				bestguessvmname = "";

			var v = GetDesignTimeSubViewVisual(bestguessvmname);

			// The list view is replaced by a grid in its row; a Grid visual is drawn twice,
			// stacked, through a visual brush, and a missing visual shows a message.
			holder.Children.Remove(listview);
			var subvcanvas = new Grid();
			holder.Children.Add(subvcanvas);
			Grid.SetRow(subvcanvas, Grid.GetRow(listview));

			if (v != null)
			{
				Canvas canvas = new Canvas();
				VisualBrush visualbrush = new VisualBrush();
				visualbrush.Visual = v;
				visualbrush.TileMode = TileMode.None;
				visualbrush.AlignmentX = AlignmentX.Left;
				visualbrush.AlignmentY = AlignmentY.Top;
				visualbrush.Stretch = Stretch.None;
				if (v is Grid)
				{
					Rectangle rect, rect2;
					rect = new Rectangle() { Height = (v as Grid).ActualHeight, Width = (v as Grid).ActualWidth };
					rect2 = new Rectangle() { Height = (v as Grid).ActualHeight, Width = (v as Grid).ActualWidth };
					Canvas.SetTop(rect, 0);
					Canvas.SetLeft(rect, 0);
					Canvas.SetTop(rect2, (v as Grid).ActualHeight);
					Canvas.SetLeft(rect2, 0);


					canvas.Children.Add(rect);
					canvas.Children.Add(rect2);

					subvcanvas.Children.Add(canvas);
					subvcanvas.ClipToBounds = true;
					rect.Fill = visualbrush;
					rect2.Fill = visualbrush;
				}
			}
			else
			{
				subvcanvas.Children.Add(new TextBlock { Text = "No ViewModel found for " + bestguessvmname + ", Maybe ok in runtime ", VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center });
			}
		}

		/// <summary>
		/// Strips the six-character "_Style" suffix to find the styled column, for example
		/// "Price_Style" gives Price, and returns its grid column.
		/// </summary>
		private static DataGridColumn LoopUpGridColumnToStyleFromViewModelColumnWithStyle(ViewModelColumn stylecol)
		{
			ViewModelColumn viewmodelcolumntoformat = stylecol.OwningDisplayClass.ColumnFromName(stylecol.RuntimeName.Substring(0, stylecol.RuntimeName.Length - 6));
			DataGridColumn dgc = null;
			if (viewmodelcolumntoformat != null)
				dgc = viewmodelcolumntoformat.SpawnedArtifacts["control"] as DataGridColumn;
			return dgc;
		}

		private Style TryFindCachedStyle(DataGrid dgv, Type t)
		{
			return TryFindCachedStyleNameOrType(dgv, null, t);
		}

		private Style TryFindCachedStyle(DataGrid dgv, string name)
		{
			return TryFindCachedStyleNameOrType(dgv, name, null);
		}

		/// <summary>
		/// Looks up a style by name, or by type with its Name as cache key, and caches misses too.
		/// </summary>
		private Style TryFindCachedStyleNameOrType(DataGrid dgv, string name, Type t)
		{
			if (name == null)
				name = t.Name;
			if (_cachedStyles.ContainsKey(name))
				return _cachedStyles[name];
			Style res = null;
			//this will pick up the XAML alias for the type if one is defined in the style
			if (t != null)
				res = dgv.TryFindResource(t) as Style;
			else
				res = dgv.TryFindResource(name) as Style;
			_cachedStyles.Add(name, res);
			return res;
		}
		
		/// <summary>
		/// Styles one grid cell from its style value. For a value "Warn" in a text column the
		/// element tries "Warn.gridelement.textblock.stylesinmodel", then
		/// "Warn.ElementStyle.DataGridTextColumn", then the element's type style; the cell tries
		/// "Warn.gridcell.stylesinmodel", then "Warn.CellStyle.DataGridTextColumn", then the
		/// DataGridCell style. Errors are traced.
		/// </summary>
		private void StyleCellInGrid(RenderedTuple row, RenderedTupleProperty cell, DataGridColumn dgc, DataGrid dgv)
		{
			string ret = cell.GetValue() as string;
			if (ret != null)
			{
				FrameworkElement fee = dgc.GetCellContent(row);
				if (fee != null)
				{

					try
					{
						string resourcekeytrimmed = ret + ".gridelement.textblock.stylesinmodel";
						if (fee is CheckBox)
							resourcekeytrimmed = ret + ".gridelement.checkbox.stylesinmodel";
						var foundstyle = TryFindCachedStyle(dgv, resourcekeytrimmed);
						if (foundstyle != null)
						{
							fee.SetResourceReference(FrameworkElement.StyleProperty, resourcekeytrimmed);
						}
						else
						{
							foundstyle = TryFindCachedStyle(dgv, ret + ".ElementStyle." + dgc.GetType().Name);
							if (foundstyle != null)
								fee.SetResourceReference(FrameworkElement.StyleProperty,
															 ret + ".ElementStyle." + dgc.GetType().Name);
							else
								//failed? lets rather try more general element typed styling
							{
								foundstyle = TryFindCachedStyle(dgv, fee.GetType());
								fee.Style = foundstyle;
							}
						}
						DataGridCell holderparent = fee.Parent as DataGridCell;
					
						if (holderparent != null)
						{
							Style s2 = TryFindCachedStyle(dgv, ret + ".gridcell.stylesinmodel");
							if (s2 != null)
							{
								holderparent.SetResourceReference(FrameworkElement.StyleProperty, ret + ".gridcell.stylesinmodel");

							}
							else
							{
								s2 = TryFindCachedStyle(dgv, ret + ".CellStyle." + dgc.GetType().Name);
								if (s2 != null)
									holderparent.SetResourceReference(FrameworkElement.StyleProperty,
																			  ret + ".CellStyle." +
																			  dgc.GetType().Name);
								else
									//failed? lets rather try more general element typed styling
								{
									s2 = TryFindCachedStyle(dgv, typeof(DataGridCell));
									holderparent.Style = s2;
								}
							}
						}
					}
					catch (Exception e)
					{
						System.Diagnostics.Trace.WriteLine("Exception in style StyleCellInGrid " + ret + " " + e.Message);
					}
				}
			}
		}

		/// <summary>
		/// Fixes a control at span times unit size, with an extra row for group boxes, and
		/// registers it so the size is released after the layout grid is measured.
		/// </summary>
		private void KeepDefaultSizeUntilMessured(Control c, Runtime.ViewModel viewModel, ViewModelColumn vcol)
		{
			c.Width = viewModel.ColWidth * vcol.ColSpan;
			c.Height = viewModel.RowHeight * vcol.RowSpan;
			if (c is GroupBox)
				c.Height += viewModel.RowHeight; // For groupbox the highlite border gets round - really should substract border thickness
			m_targetcontrol._controlToNullOutHardWidthAndHeightOnAfterLayoutGridIsMessured.Add(c);
		}

		/// <summary>
		/// Fills the shared tooltip when it is stale or last showed another grid. In cell
		/// selection, convertible non-string cells are summed: cells 2, 3 and "x" give Sum 5, Avg
		/// 2.5, Cells 2. Otherwise it shows the selected count of all rows, or the row count.
		/// </summary>
		private void Dgv_ToolTipOpening(object sender, ToolTipEventArgs e)
		{
			if(sender is DataGrid dg)
				if (dg.ToolTip == GetTheGridSelectionCommonTooltip())
				{
					string s = "";
					if ( _TheGridSelectionCommonTooltipInvalid || dg != _TheGridTooltipwasUpdatedFor)
					{
						double sumvalue = 0;
						int countrealvalues = 0;
						if (dg.SelectionUnit == DataGridSelectionUnit.Cell) 
						{
							foreach (DataGridCellInfo c in dg.SelectedCells)
							{
								object o = (c.Item as RenderedTuple).GetPropertyValue(c.Column.SortMemberPath);
								if (o is IConvertible)
								{
									try
									{
										if (!(o is string) && !(o is DBNull)) //Performance improvement
										{
											double val = (o as IConvertible).ToDouble(System.Globalization.CultureInfo.CurrentCulture);
											sumvalue += val;
											countrealvalues++;
										}
									}
									catch
									{
									}
								}
							}
							
							if (countrealvalues > 0)
								s = "Sum: " + sumvalue.ToString("#,#.##") + "   Avg: " +
									(sumvalue / countrealvalues).ToString("#,#.##") +
									"   Cells: " + countrealvalues.ToString() +"    ";
						}
						ToolTip pp = GetTheGridSelectionCommonTooltip();
						string stext = "No rows";
						if (dg.Items != null)
						{
							_TheGridSelectionCommonTooltipInvalid = false;
							if(dg.SelectedItems.Count>0)
								stext = dg.SelectedItems.Count.ToString() + " selected of " + dg.Items.Count.ToString();
							else
								stext = dg.Items.Count.ToString()+" rows";
							
						}

						if(string.IsNullOrEmpty(s))
							pp.Content = new TextBlock() { Text = stext};
						else
							pp.Content = new TextBlock() { Text = s};

						_TheGridTooltipwasUpdatedFor = dg;
					}
				}
			
		}

		/// <summary>
		/// Creates the shared tooltip once, placed below.
		/// </summary>
		private ToolTip GetTheGridSelectionCommonTooltip()
		{
			if (_TheGridSelectionCommonTooltip == null)
			{
				_TheGridSelectionCommonTooltip = new ToolTip();
				_TheGridSelectionCommonTooltip.Placement = PlacementMode.Bottom;
			}
			return _TheGridSelectionCommonTooltip;
		}

		private void UpdateTheGridSelectionCommonTooltip(Selector dataGrid)
		{
			_TheGridSelectionCommonTooltipInvalid = true;
		}
		
		/// <summary>
		/// In cell selection the current variable follows the current cell, then the selected
		/// variable and tooltip.
		/// </summary>
		private void Dgv_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
		{
			DataGrid datagrid = sender as DataGrid;
			if (datagrid != null && datagrid.SelectionUnit == DataGridSelectionUnit.Cell)
			{
				ViewModelClass vmc = datagrid.Tag as ViewModelClass;
				if (vmc != null)
				{
					new Eco.Handles.DisplayQueueThis(() =>
					{
						DataGridCellInfo curinfo = (sender as DataGrid).CurrentCell;
						var currentItem = datagrid.CurrentCell.Item;
						if (currentItem is IElementProvider && (currentItem as IElementProvider).Element is IObject)
						{
							vmc.ViewModel.SetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl(), (currentItem as IElementProvider).Element);
						}
						UpdateStandardvSelectedVariable(vmc, datagrid);
						UpdateTheGridSelectionCommonTooltip(datagrid);
					}
					);
				}
			}
		}

		private void dgv_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateCurrentForDataGrid(sender as DataGrid);
		}

		private void UpdateCurrentForDataGrid(DataGrid dataGrid)
		{
			ViewModelClass vmc = dataGrid.Tag as ViewModelClass;
			if (vmc != null)
				new Eco.Handles.DisplayQueueThis(() =>
					{
						UpdateStandardvSelectedVariable(vmc, dataGrid);
						UpdateTheGridSelectionCommonTooltip(dataGrid);
					});
		}

		/// <summary>
		/// Fills the class's selected-list variable with the selected rows' objects, or, with no
		/// rows selected, the distinct objects of the selected cells.
		/// </summary>
		private void UpdateStandardvSelectedVariable(ViewModelClass vmc, DataGrid dg)
		{
			if (vmc.ViewModel != null && !vmc.ViewModel.IsCleanedForFree) // still not updating when closing...
			{
				IElement vselected = vmc.ViewModel.GetOclVariableValueFromName(vmc.NameOfSelectedVariable_Ocl());
				if (vselected is IObjectList && vselected.Mutable && vselected.UmlType != null)
				{
					IObjectList vil = vselected as IObjectList;
					vil.Clear();
					bool foundselected = false;
					foreach (object o in dg.SelectedItems)
					{
						foundselected = true;
						if (o is IElementProvider && (o as IElementProvider).Element is IObject)
							vil.Add((IEcoObject) ((o as IElementProvider).Element as IObject));
					}
					if (!foundselected)
					{
						HashSet<object> objectsintheselectedcells = new HashSet<object>();
						foreach (DataGridCellInfo c in dg.SelectedCells)
						{
							if (!objectsintheselectedcells.Contains(c.Item))
								objectsintheselectedcells.Add(c.Item);
						}
						foreach (object o in objectsintheselectedcells)
						{
							if (o is IElementProvider && (o as IElementProvider).Element is IObject)
								vil.Add((IEcoObject)((o as IElementProvider).Element as IObject));
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Enabled switches the null row to AlwaysLast, disabled removes it.
		/// </summary>
		private void dummyButtonForGridActionEnable_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			ViewModelClass vmc = (sender as Button).Tag as ViewModelClass;
			if ((bool)e.NewValue)
				vmc.Handle.NullRowMode = NullRowMode.AlwaysLast;
			else
				vmc.Handle.NullRowMode = NullRowMode.NoNullRows;
		}

		/// <summary>
		/// Records the read-only state used by dgv_BeginningEdit, forwards it to the filter
		/// handler, and sets check-box columns read-only directly, always when they render an
		/// action.
		/// </summary>
		private void UpdateGridColumnReadOnly(DataGridColumn dataGridColumn, bool areadonly, ViewModelColumn viewc)
		{
			if (_gridReadOnlyDictionary.ContainsKey(dataGridColumn))
				_gridReadOnlyDictionary[dataGridColumn] = areadonly;
			else
				_gridReadOnlyDictionary.Add(dataGridColumn, areadonly);
			if (viewc != null && viewc.OwningDisplayClass != null && viewc.OwningDisplayClass.RootColumn != null)
			{
				if (viewc.OwningDisplayClass.RootColumn.SpawnedArtifacts.ContainsKey("filterhandler"))
				{
					(viewc.OwningDisplayClass.RootColumn.SpawnedArtifacts["filterhandler"] as FilterHandler).UpdateReadOnlySignal(areadonly, viewc);
				}
			}

			if (dataGridColumn is DataGridCheckBoxColumn)
			{
				//this is especially important for the case when the whole grid is runtime readonly
				//(it can't be worked around by setting the grid itself to readonly since that would make cells get readonly suddenly dynamically in certain circumstances, you can't turn it on again if the whole grid is readonly
				if (viewc.GetRendersAction() != null)
					areadonly = true;
				(dataGridColumn as DataGridCheckBoxColumn).IsReadOnly = areadonly;
			}
		}
	}
}
