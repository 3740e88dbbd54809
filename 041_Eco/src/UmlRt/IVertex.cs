namespace Eco.UmlRt
{
    /// <summary>
    /// A node of a state machine that transitions connect.
    /// </summary>
    public interface IVertex : IModelElement
    {
        ITransitionCollection Outgoing { get; }
    }
}
