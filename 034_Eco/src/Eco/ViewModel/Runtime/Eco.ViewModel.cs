/*
 * Declares the contracts and enumerations used by view model runtime code. These cover bringing up
 * views and reports for a triggering action, building handles, columns, actions and master-detail
 * links for a view model, and rendering columns, grids, combos, popups and actions as UI. They
 * also cover hooks for external UI components, component factories, bindable components and a
 * dispatcher timer. Two delegate types let a caller decide how a typed VMClass is created and
 * which Type to use for a descriptor.
 */
using System;
using System.Collections.Generic;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Actions.Runtime;
using Eco.Subscription;
using Eco.Ocl;
using Eco.DataRepresentation;
using NorviRen.NorviRenServer;
using Newtonsoft.Json;

namespace Eco.ViewModel.Runtime
{
	public enum ActionRenderPositionEnum
	{
		LeftSide,
		ContextMenu,
		ToolBarLeft,
		ToolBarRight,
		ButtonOnly
	}
	public interface IViewFactoryService
	{
		/// <summary>
		/// Both methods take the same four inputs: the action that triggered, the column giving
		/// view model context, the target element, and the object list produced by executing the
		/// root expression.
		/// </summary>
		void BringUpView(AbstractActionRuntime actionThatTriggered, ViewModelColumn ViewModelContext, IElement actiontarget, IObjectList dirtyListAsAResultOfRootExpressionExecute);
		void BringUpReport(AbstractActionRuntime actionThatTriggered, ViewModelColumn ViewModelContext, IElement actiontarget, IObjectList dirtyListAsAResultOfRootExpressionExecute);
	}
	public interface IViewDataCreator
	{
		RootedHandle CreateHandle(ViewModel vm, string name);
		/// <summary>
		/// The column and action variants share one signature; the trailing notes are the only
		/// thing telling them apart.
		/// </summary>
		void AddViewModelColumn(ViewModelClass vclass, ViewModelColumn vcol); //column
		void AddViewModelAction(ViewModelClass vclass, ViewModelColumn vcol); //action
		void SetExpressionOnHandle(string exp, ViewModelClass vclass);
		void ConnectMasterDetail(ViewModelClass vclassMaster, ViewModelClass vclassDetail);
		bool GetIsPreview();
	}
	public enum TabOrder
	{
		DisplayOrderYBeforeX,
		DisplayOrderXBeforeY,
		ColumnDesignOrder,
		UiLogical
	}
	public interface IViewUICreator
	{
		bool ReadOnly { get; }

		void PrepareDisplayGrid(ViewModel vm);
		void SimpleUIFor(ViewModelColumn vcol);
		void GridFor(ViewModelClass vclass);
		void Combobox(ViewModelColumn vcol);
		/// <summary>
		/// The caller hands in the callback to run when the rendered action is executed.
		/// </summary>
		void Action(ViewModelColumn vcol, System.Action onExecute);
		void InPlacePopup(ViewModelColumn vcol);
		void FinalizeUI(ViewModel vm);
		void NeedNewTreeBuildingData(ViewModelClass viewmodelclass);
	}
	public interface IExternalWECPOFUIComponent
	{
		string TheRequirementsToShowDeveloperInDesignTime();
		void InstallYourSelf(ViewModelColumn vmc, bool isDesignTime);
	}
	public enum VMMemberKind
	{
		Attribute,
		SingleAssociation,
		ManyAssociation,
		Action,
		Attribute_AsExternalId,
		vCurrent,
		vSelected,
		ComboboxPresentation,
		Button
	}
	/// <summary>
	/// Receives the descriptor, the service provider, the owning VMClass, the content element and
	/// the external variable list, and returns the VMClass built from them.
	/// </summary>
	public delegate VMClass CreateTypedVMClassDelegate(VMClassDescriptor desc, IEcoServiceProvider sp, VMClass ownedBy, IElement content, IExternalVariableList vars);
	public delegate Type GetVMClassTypeDelegate(VMClassDescriptor desc);
	public interface IUIComponentFactory
	{
		/// <summary>
		/// Keys are strings mapped to component Types.
		/// </summary>
		Dictionary<string, Type> GetComponentTypes();
	}
	public enum ViewModelUIComponentType
	{
		simple, combo, grid, action, gridCol, Content, DataGrid, VMGrid
	}
	public interface IUIComponent
	{
		void BindTo(VMAbstractMember member);
	}

	/// <summary>
	/// Abstracts a dispatcher-style timer so callers depend only on an interval, a Tick event and
	/// Start and Stop.
	/// </summary>
	public interface IDispatcherTimerImplementor
	{
		event EventHandler Tick;
		TimeSpan Interval { get; set; }

		void Start();
		void Stop();
	}
}
