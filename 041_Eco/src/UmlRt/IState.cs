namespace Eco.UmlRt
{
    /// <summary>
    /// A state of a state machine; a composite state has regions of its own.
    /// </summary>
    public interface IState : IVertex, IRegionContainer
    {
        IActivity Entry { get; }
        IActivity Exit { get; }
        bool IsComposite { get; }
    }
}
