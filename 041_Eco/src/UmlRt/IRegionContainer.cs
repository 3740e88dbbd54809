namespace Eco.UmlRt
{
    /// <summary>
    /// An element that owns regions: a state machine or a composite state.
    /// </summary>
    public interface IRegionContainer
    {
        IRegionCollection Regions { get; }
    }
}
