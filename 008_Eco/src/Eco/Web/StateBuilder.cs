/*
 * Builds web controls for an object's state machine and keeps subscriptions that watch the object.
 * BuildControls starts only for an object whose class has a state machine. BuildRegionContainer
 * adds method controls for triggers on a state's outgoing transitions, then one table row per
 * region. BuildRegion labels each region with its current state and either recurses into that
 * state's subregions or adds controls for the region's triggers. TriggerControlsRefresher
 * subscribes to the handle's element, its value and, when present, its state machine, deactivating
 * any earlier subscriber before resubscribing.
 */
namespace Eco.Web
{
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using Eco.UmlRt;

public sealed class TriggerControlsRefresher
{
	private Control m_TriggerHost;
	private EcoSpace m_EcoSpace;
	private ElementHandle m_Handle;
	private StateChangedSubscriber m_StateChangedSubscriber;

	public TriggerControlsRefresher(Control triggerHost, EcoSpace ecoSpace, ElementHandle handle)
	{			
		m_TriggerHost = triggerHost;
		m_EcoSpace = ecoSpace;
		m_Handle = handle;
		Resubscribe();
	}

	private void StateChanged()
	{
	}
	
	/// <summary>
	/// The handle subscription is registered even when the handle has no element. The value
	/// subscription follows only for a non-null element, and the state subscription only for an
	/// IObject that has a state machine.
	/// </summary>
	private void Resubscribe()
	{
		if (m_StateChangedSubscriber != null)
			m_StateChangedSubscriber.Deactivate();
		m_StateChangedSubscriber = new StateChangedSubscriber(this);
		m_Handle.SubscribeToElement(m_StateChangedSubscriber);
		
		if (m_Handle.Element == null)
			return;

		m_Handle.Element.SubscribeToValue(m_StateChangedSubscriber);
		
		IObject instance = m_Handle.Element as IObject;
		if (instance == null)
			return;
		IObjectStateMachine stateMachine = instance.ObjectInstance.StateMachine;
		if (stateMachine == null)
				return;
		stateMachine.SubscribeToState(m_StateChangedSubscriber);
	}

	private sealed class StateChangedSubscriber : 
		SubscriberAdapterBase
	{
		public StateChangedSubscriber(TriggerControlsRefresher subscriber):
			base(subscriber){}

		/// <summary>
		/// Forwards each notification to the refresher's StateChanged; a null actualSubscriber
		/// throws.
		/// </summary>
		protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
		{
			if (actualSubscriber == null)
				throw new ArgumentNullException("actualSubscriber");
			((TriggerControlsRefresher) actualSubscriber).StateChanged();
		}
	}
}

public sealed class StatePageBuilder
{
	/// <summary>
	/// The private constructor prevents instances; the class has only static members.
	/// </summary>
	private StatePageBuilder()
	{
	}
	
	/// <summary>
	/// Builds nothing and returns null when the element is not an IObject or its class has no state
	/// machine. Otherwise it builds the top-level region container from the instance's machine and
	/// returns a refresher subscribed to the handle.
	/// </summary>
	public static TriggerControlsRefresher BuildControls(Control hostControl,
		EcoSpace ecoSpace, ElementHandle handle, Table table,
		IList myMethodBindings, AutoForm autoForm, string controlPrefix, HttpResponse response, HttpRequest request, HttpSessionState session)
	{
		if (handle == null)
			throw new ArgumentNullException("handle");
		if (handle == null)
			throw new ArgumentNullException("hostControl");
		if (ecoSpace == null)
			throw new ArgumentNullException("ecoSpace");

		IObject instance = handle.Element as IObject;
		if (instance != null
			&& ((IClass)instance.UmlType).StateMachine != null)
		{
			BuildRegionContainer(hostControl, instance.ObjectInstance.StateMachine.StateMachine, ecoSpace, 
				handle, table, myMethodBindings, autoForm, controlPrefix, response, request, session);
			return new TriggerControlsRefresher(hostControl, ecoSpace, handle);
		}
		return null;
	}

	public static void BuildRegionContainer(Control hostControl, IRegionContainer regionContainer, 
		EcoSpace ecoSpace, ElementHandle handle, Table table,
		IList myMethodBindings, AutoForm autoForm, string controlPrefix, HttpResponse response, HttpRequest request, HttpSessionState session)
	{
		if (handle == null)
			throw new ArgumentNullException("handle");
		if (handle == null)
			throw new ArgumentNullException("hostControl");
		if (regionContainer == null)
			throw new ArgumentNullException("regionContainer");

        if (regionContainer is IState)
        { 
            IState state = regionContainer as IState;
            // The dictionary serves as a set, so a trigger shared by several outgoing transitions
            // gets controls only once. Those controls are named with the state name plus SM.
            Dictionary<IMethodTrigger, IMethodTrigger> methods = new Dictionary<IMethodTrigger, IMethodTrigger>();
            foreach (ITransition transition in state.Outgoing)
            {
                IMethodTrigger methodTrigger = transition.Trigger as IMethodTrigger;
                if (methodTrigger != null && !methods.ContainsKey(methodTrigger))
                {
                    methods[methodTrigger] = methodTrigger;
                    MethodCallBuilder.BuildControlsForMethod(hostControl, ecoSpace, handle,
                        (transition.Trigger as IMethodTrigger).Method,
                        table, myMethodBindings, autoForm, state.Name + "SM", response, request, session);
                }
            }
        }

        // Each region gets its own row named from controlPrefix, RowMeth and the region name, and
        // BuildRegion fills that row with a label cell and a control cell.
        foreach (IRegion region in regionContainer.Regions)
		{
			TableRow tableRow =  ControlBuilder.MakeNewTableRow(controlPrefix + "RowMeth" + region.Name, table);
			BuildRegion(hostControl, region, 
                ecoSpace, handle, tableRow, myMethodBindings, autoForm, controlPrefix, response, request, session);
		}
	}
	
	public static void BuildRegion(Control hostControl, IRegion region, 
		EcoSpace ecoSpace, ElementHandle handle, TableRow tableRow,
		IList myMethodBindings, AutoForm autoForm, string controlPrefix, HttpResponse response, HttpRequest request, HttpSessionState session)
	{
		if (handle == null)
			throw new ArgumentNullException("handle");
		if (hostControl == null)
			throw new ArgumentNullException("hostControl");
		if (region == null)
			throw new ArgumentNullException("region");

		// The two cells are created before the state machine checks, so a missing machine, or a
		// region the object is not in, leaves them empty.
		IObject instance = handle.Element as IObject;
		if (instance == null)
			return;

		// Add label cell
		TableCell tcLabel = ControlBuilder.MakeNewTableCell(controlPrefix + "CellLabelParam" + region.Name, tableRow);
		TableCell tc = ControlBuilder.MakeNewTableCell(controlPrefix + "CellControlParam" + region.Name, tableRow);
		tcLabel.CssClass = "EcoAutoFormLabelCell";
		tc.CssClass = "EcoAutoFormControlCell";

		IObjectStateMachine stateMachine = instance.ObjectInstance.StateMachine;
		if (stateMachine == null)
			return;

        if (!stateMachine.IsInRegion(region))
            return;

		// Get state for edit
		IState state = stateMachine.GetStates(region, StateFilter.All | StateFilter.NotDistinct)[0];
		
		// Add label
		Label ctrl = new Label();
		tcLabel.Controls.Add(ctrl);
		string stateMachineHeaderLabel = region.Name;
		// A state container with exactly one region labels with the state's name. Otherwise the
		// region name is used, or subregion_ plus the region's index if that name is empty. For
		// example, an unnamed second region in state Open shows as subregion_1.Open.
		if (System.Linq.Enumerable.Count(region.Container.Regions) == 1 && region.Container is IState)
			stateMachineHeaderLabel = (region.Container as IState).Name;
		else if (stateMachineHeaderLabel == string.Empty)
		{
			for (int i=0; i<region.Container.Regions.Count; i++)
				if (region.Container.Regions[i] == region)
					stateMachineHeaderLabel = "subregion_" + i.ToString(CultureInfo.InvariantCulture);
		}
		ctrl.Text = stateMachineHeaderLabel + "." + state.Name;

        // A composite current state recurses through BuildRegionContainer into a nested table,
        // adding its outgoing-trigger controls and a row per subregion. A simple state instead
        // gets controls for each trigger that GetTriggers returns for the region.
        if (System.Linq.Enumerable.Count(state.Regions) > 0)
        {
            Table newSubTable = ControlBuilder.MakeNewTable(controlPrefix + "TableRegion" + region.Name, tc);
            newSubTable.CssClass = "EcoAutoFormHeaderLabelCell";
            BuildRegionContainer(hostControl, state, ecoSpace, handle, newSubTable, myMethodBindings, autoForm, controlPrefix, response, request, session);
        }
        else
        {
            Table newSubTable = ControlBuilder.MakeNewTable(controlPrefix + "TableRegion" + region.Name, tc);
            newSubTable.CssClass = "EcoAutoFormHeaderLabelCell";
            foreach (IMethodTrigger methodTrigger in stateMachine.GetTriggers(region))
            {
                MethodCallBuilder.BuildControlsForMethod(hostControl, ecoSpace, handle,
                    methodTrigger.Method, newSubTable, myMethodBindings, autoForm, region.Name + "SM", response, request, session);
            }
        }
	}
}
}
