namespace Eco.UmlRt
{
    /// <summary>
    /// The state machine of a class; its top level regions hold the states and transitions.
    /// </summary>
    public interface IStateMachine : IRegionContainer
    {
    }
}
