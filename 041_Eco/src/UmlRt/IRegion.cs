namespace Eco.UmlRt
{
    /// <summary>
    /// A region of a state machine or composite state. Its current state is kept in a state attribute.
    /// </summary>
    public interface IRegion : IModelElement
    {
        IRegionContainer Container { get; }
        /// <summary>The states directly in the region.</summary>
        IStateNamedCollection States { get; }
        /// <summary>The states of the region and of its nested regions.</summary>
        IStateCollection AllStates { get; }
        ITransitionCollection Transitions { get; }
        IAttribute StateAttribute { get; }
    }
}
