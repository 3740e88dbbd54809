namespace Eco.UmlRt
{
    /// <summary>
    /// The OCL unordered collection without duplicates.
    /// </summary>
    public interface ISetType : ICollectionType
    {
    }
}
