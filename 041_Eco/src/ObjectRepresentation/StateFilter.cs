namespace Eco.ObjectRepresentation
{
    using System;

    /// <summary>
    /// Selects which states IObjectStateMachine.GetStates returns.
    /// </summary>
    [Flags]
    public enum StateFilter
    {
        /// <summary>Only states that are state machines or sub machines.</summary>
        StateMachineOrSubMachine = 1,
        /// <summary>Every active state.</summary>
        All = 2,
        /// <summary>Keeps states that are listed more than once.</summary>
        NotDistinct = 4
    }
}
