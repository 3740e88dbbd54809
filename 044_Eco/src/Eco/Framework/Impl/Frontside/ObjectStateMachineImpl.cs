/*
 * Reads and drives one object's state machine entirely through its owner's properties:
 * CurrentState reads a region's state attribute and looks the state up by name, and Enter writes
 * it back through the owner's IStateMachineAccess.SetState. Queries walk the regions recursively,
 * and a nested region counts only while its container state is current. FindTransition serves both
 * CanTrigger and Fire, scanning the top regions and, within each, the innermost current state
 * first. Guards are evaluated by the OCL service and actions by the action language service, both
 * seeing variables built from the trigger method's parameters.
 */
using System;
using System.Collections.Generic;
using Eco.FrameworkImpl.Frontside;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.Framework.Impl.Frontside
{
    /// <summary>
    /// The state machine of one object. The current state of each region is the value of the
    /// region's state attribute (a state name), so it is saved and read back with the object and
    /// its subscribers are those of that attribute. Firing a trigger runs, for the first
    /// outgoing transition of a current state whose guard holds: the exit actions of the states
    /// left, the effect, sets the state attribute and runs the entry actions, entering the
    /// initial states of a composite target.
    /// </summary>
    public sealed class ObjectStateMachineImpl : IObjectStateMachine
    {
        private readonly ObjectContentImpl m_Owner;
        private readonly Eco.UmlRt.Impl.UmlStateMachine m_StateMachine;

        internal ObjectStateMachineImpl(ObjectContentImpl owner, Eco.UmlRt.Impl.UmlStateMachine stateMachine)
        {
            m_Owner = owner;
            m_StateMachine = stateMachine;
        }

        public IStateMachine StateMachine
        {
            get { return m_StateMachine; }
        }

        private IStateMachineAccess Access
        {
            get { return m_Owner; }
        }

        /// <summary>The current state of the region, or null.</summary>
        private UmlState CurrentState(IRegion region)
        {
            UmlRegion r = region as UmlRegion;
            if (r == null || r.StateAttribute == null)
                return null;
            // A value that is not a string, or an empty one, means the region has no current
            // state.
            string name = m_Owner.GetProperty(r.StateAttribute).AsObject as string;
            return string.IsNullOrEmpty(name) ? null : r.StateByName(name);
        }

        public bool IsInRegion(IRegion region)
        {
            UmlState container = region.Container as UmlState;
            // A nested region is active only while its container state is current, and this check
            // recurses up to the top region.
            if (container != null && !IsActive(container))
                return false;
            return CurrentState(region) != null;
        }

        private bool IsActive(UmlState state)
        {
            return IsInRegion(state.Region) && CurrentState(state.Region) == state;
        }

        private void CollectStates(IRegion region, bool deep, List<IState> result)
        {
            UmlState state = CurrentState(region);
            if (state == null)
                return;
            result.Add(state);
            // With deep, it descends through the current state's nested regions, so outer states
            // come before inner ones.
            if (deep)
                foreach (IRegion inner in state.Regions)
                    CollectStates(inner, true, result);
        }

        public IState[] GetStates(StateFilter filter)
        {
            List<IState> result = new List<IState>();
            foreach (IRegion region in m_StateMachine.Regions)
                CollectStates(region, (filter & StateFilter.All) != 0, result);
            return result.ToArray();
        }

        /// <summary>The current state of the region first, then (with All) those of its nested regions.</summary>
        public IState[] GetStates(IRegion region, StateFilter filter)
        {
            List<IState> result = new List<IState>();
            if (IsInRegion(region))
                CollectStates(region, (filter & StateFilter.All) != 0, result);
            return result.ToArray();
        }

        public bool IsInState(IStateName stateName)
        {
            // Compares both the full name and the short name, ignoring case; a name of "open"
            // therefore matches a current state Open in any active region.
            foreach (UmlState state in GetStates(StateFilter.All))
                if (string.Equals(state.FullName, stateName.Name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(state.Name, stateName.Name, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        public void SubscribeToState(ISubscriber subscriber)
        {
            foreach (IRegion region in m_StateMachine.Regions)
                SubscribeToRegion(region, subscriber);
        }

        private void SubscribeToRegion(IRegion region, ISubscriber subscriber)
        {
            // Subscribes to the attributes of every region, including those nested in states that
            // are not current, so the subscriber hears any state change anywhere in the machine.
            if (region.StateAttribute != null)
                m_Owner.GetProperty(region.StateAttribute).SubscribeToValue(subscriber);
            foreach (IState state in region.States)
                foreach (IRegion inner in state.Regions)
                    SubscribeToRegion(inner, subscriber);
        }

        private IEnumerable<Eco.UmlRt.Impl.UmlTransition> OutgoingOfCurrent(IRegion region)
        {
            List<Eco.UmlRt.Impl.UmlTransition> result = new List<Eco.UmlRt.Impl.UmlTransition>();
            List<IState> states = new List<IState>();
            // With current state A and nested current state A1, the collected list [A, A1] becomes
            // [A1, A], so A1's transitions are listed first.
            if (IsInRegion(region))
                CollectStates(region, true, states);
            // inner states first: their transitions win over those of the enclosing state
            states.Reverse();
            foreach (IState state in states)
                foreach (Eco.UmlRt.Impl.UmlTransition t in state.Outgoing)
                    result.Add(t);
            return result;
        }

        public IList<ITrigger> GetTriggers()
        {
            List<ITrigger> result = new List<ITrigger>();
            foreach (IRegion region in m_StateMachine.Regions)
                foreach (ITrigger trigger in GetTriggers(region))
                    if (!result.Contains(trigger))
                        result.Add(trigger);
            return result;
        }

        public IList<ITrigger> GetTriggers(IRegion region)
        {
            List<ITrigger> result = new List<ITrigger>();
            foreach (Eco.UmlRt.Impl.UmlTransition t in OutgoingOfCurrent(region))
                if (t.Trigger != null && !result.Contains(t.Trigger))
                    result.Add(t.Trigger);
            return result;
        }

        public bool CanTrigger(ITrigger trigger, IElement[] parameters, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            object[] args = new object[parameters == null ? 0 : parameters.Length];
            for (int i = 0; i < args.Length; i++)
                args[i] = parameters[i] == null ? null : parameters[i].AsObject;
            return FindTransition(trigger, args, valueChangeSubscriber, resubscribeSubscriber) != null;
        }

        /// <summary>Whether the trigger of that name can fire now (the generated X_CanTrigger methods call this).</summary>
        public bool CanTrigger(string triggerName, params object[] parameters)
        {
            foreach (ITrigger trigger in GetTriggers())
                if (string.Equals(((IModelElement)trigger).Name, triggerName, StringComparison.OrdinalIgnoreCase))
                    return FindTransition(trigger, parameters, null, null) != null;
            return false;
        }

        private Eco.UmlRt.Impl.UmlTransition FindTransition(ITrigger trigger, object[] args, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            foreach (IRegion region in m_StateMachine.Regions)
                foreach (Eco.UmlRt.Impl.UmlTransition t in OutgoingOfCurrent(region))
                    if (t.Trigger == trigger && GuardHolds(t, args, valueChangeSubscriber, resubscribeSubscriber))
                        return t;
            return null;
        }

        private IModifiableVariableList Variables(Eco.UmlRt.Impl.UmlTransition transition, object[] args)
        {
            IModifiableVariableList vars = m_Owner.ServiceProvider.GetEcoService<IVariableFactoryService>().CreateVariableList();
            IMethodTrigger trigger = transition.Trigger as IMethodTrigger;
            // Trigger arguments are bound to the method's parameters by position; any extra
            // arguments are ignored.
            if (trigger != null && trigger.Method != null && args != null)
            {
                int i = 0;
                foreach (IParameter p in trigger.Method.Parameters)
                    if (i < args.Length)
                        vars.AddConstant(p.Name, args[i++]);
            }
            return vars;
        }

        private bool GuardHolds(Eco.UmlRt.Impl.UmlTransition transition, object[] args, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber)
        {
            IOclService ocl = m_Owner.ServiceProvider.GetEcoService<IOclService>();
            List<string> conditions = new List<string>();
            // The conditions are the guard body plus the class constraints the transition names.
            // With no conditions the guard holds.
            if (!string.IsNullOrEmpty(transition.Guard.Body))
                conditions.Add(transition.Guard.Body);
            foreach (string name in transition.GuardConstraints)
                foreach (IConstraint constraint in m_Owner.UmlClass.Constraints)
                    if (constraint.Name == name)
                        conditions.Add(constraint.Body.Body);
            foreach (string condition in conditions)
            {
                // Each condition gets a fresh variable list.
                IModifiableVariableList vars = Variables(transition, args);
                // When either subscriber is given, the evaluation also subscribes, so a CanTrigger
                // answer can be refreshed when the values it read change.
                IElement result = valueChangeSubscriber == null && resubscribeSubscriber == null
                    ? ocl.Evaluate(m_Owner, condition, vars)
                    : ocl.EvaluateAndSubscribe(m_Owner, vars, condition, valueChangeSubscriber, resubscribeSubscriber);
                // Anything other than a true bool fails the guard, whether it is a null result, a
                // non-bool value or false.
                if (!(result != null && result.AsObject is bool && (bool)result.AsObject))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Fires the trigger of the method: false, changing nothing, when no transition of the
        /// current states for it has a guard that holds.
        /// </summary>
        internal bool Fire(IMethod method, object[] args)
        {
            // The first of the method's triggers that has a firing transition is used, and the
            // others are not tried.
            foreach (ITrigger trigger in method.Triggers)
            {
                Eco.UmlRt.Impl.UmlTransition transition = FindTransition(trigger, args, null, null);
                if (transition == null)
                    continue;
                IModifiableVariableList vars = Variables(transition, args);
                // Runs the steps in a fixed order: exit the transition's whole region from its
                // current state down, run the effect, then enter the target, all sharing one
                // variable list.
                Exit(transition.Region, vars);
                Run(transition.Effect, vars);
                Enter(transition.Target, vars);
                return true;
            }
            return false;
        }

        private void Run(IActivity activity, IModifiableVariableList vars)
        {
            if (activity != null && !string.IsNullOrEmpty(activity.Body))
                m_Owner.ServiceProvider.GetEcoService<IActionLanguageService>().Evaluate(m_Owner, activity.Body, vars);
        }

        /// <summary>Leaves the current state of the region: the states nested in it first.</summary>
        private void Exit(IRegion region, IModifiableVariableList vars)
        {
            UmlState state = CurrentState(region);
            if (state == null)
                return;
            foreach (IRegion inner in state.Regions)
                Exit(inner, vars);
            Run(state.Exit, vars);
        }

        private void Enter(UmlState state, IModifiableVariableList vars)
        {
            // The state attribute is set before the entry action runs, so the entry action already
            // sees the new state.
            Access.SetState(state);
            Run(state.Entry, vars);
            foreach (UmlRegion inner in state.Regions)
                EnterInitial(inner, vars);
        }

        private void EnterInitial(UmlRegion region, IModifiableVariableList vars)
        {
            UmlState initial = region.Initial;
            // With no initial pseudo state, or one without outgoing transitions, the nested region
            // is entered without a state.
            if (initial == null || initial.Outgoing.Count == 0)
                return;
            // Only the first outgoing transition of the initial pseudo state is followed.
            foreach (Eco.UmlRt.Impl.UmlTransition t in initial.Outgoing)
            {
                Run(t.Effect, vars);
                Enter(t.Target, vars);
                return;
            }
        }

        /// <summary>
        /// Puts a new object in the initial states: each top region's state attribute is set to
        /// the target of its initial pseudo state (and so for the regions of a composite target).
        /// No action runs: the object is being made.
        /// </summary>
        internal static void SetInitialStates(Eco.UmlRt.Impl.UmlStateMachine stateMachine, Action<IAttribute, string> setValue)
        {
            foreach (UmlRegion region in stateMachine.Regions)
                SetInitialState(region, setValue);
        }

        private static void SetInitialState(UmlRegion region, Action<IAttribute, string> setValue)
        {
            UmlState initial = region.Initial;
            if (initial == null || region.StateAttribute == null)
                return;
            foreach (Eco.UmlRt.Impl.UmlTransition t in initial.Outgoing)
            {
                // Only the target's name is written; no effect or entry action runs here.
                setValue(region.StateAttribute, t.Target.Name);
                foreach (UmlRegion inner in t.Target.Regions)
                    SetInitialState(inner, setValue);
                return;
            }
        }
    }
}
