namespace Eco.UmlRt
{
    /// <summary>
    /// The OCL ordered collection without duplicates.
    /// </summary>
    public interface IOrderedSetType : ICollectionType
    {
    }
}
