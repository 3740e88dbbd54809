namespace Eco.UmlRt
{
    /// <summary>
    /// The OCL unordered collection that allows duplicates.
    /// </summary>
    public interface IBagType : ICollectionType
    {
    }
}
