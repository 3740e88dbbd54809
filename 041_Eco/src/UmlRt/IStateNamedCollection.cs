namespace Eco.UmlRt
{
    /// <summary>
    /// A list of states with unique names.
    /// </summary>
    public interface IStateNamedCollection : IStateCollection
    {
    }
}
