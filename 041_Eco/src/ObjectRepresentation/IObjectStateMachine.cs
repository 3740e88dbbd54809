namespace Eco.ObjectRepresentation
{
    using System.Collections.Generic;
    using Eco.Subscription;
    using Eco.UmlRt;

    /// <summary>
    /// The running state machine of one object: its current states and the triggers it accepts.
    /// </summary>
    public interface IObjectStateMachine
    {
        /// <summary>The model state machine that this one runs.</summary>
        IStateMachine StateMachine { get; }
        void SubscribeToState(ISubscriber subscriber);
        bool IsInRegion(IRegion region);
        IState[] GetStates(StateFilter filter);
        IState[] GetStates(IRegion region, StateFilter filter);
        /// <summary>The triggers that can fire in the current states.</summary>
        IList<ITrigger> GetTriggers();
        IList<ITrigger> GetTriggers(IRegion region);
        bool CanTrigger(ITrigger trigger, IElement[] parameters, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber);
        /// <summary>Whether the trigger of that name can fire now with the arguments (generated X_CanTrigger methods).</summary>
        bool CanTrigger(string triggerName, params object[] parameters);
        /// <summary>True when the state (a constant of the generated Eco_StateMachineConsts) is a current state.</summary>
        bool IsInState(IStateName stateName);
    }
}
