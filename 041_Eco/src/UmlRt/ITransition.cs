namespace Eco.UmlRt
{
    /// <summary>
    /// A transition between two vertices, fired by its trigger when its guard holds.
    /// </summary>
    public interface ITransition
    {
        ITrigger Trigger { get; }
        IExpression Guard { get; }
        IActivity Effect { get; }
        IRegion Region { get; }
    }
}
