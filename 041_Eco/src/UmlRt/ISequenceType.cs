namespace Eco.UmlRt
{
    /// <summary>
    /// The OCL ordered collection that allows duplicates.
    /// </summary>
    public interface ISequenceType : ICollectionType
    {
    }
}
