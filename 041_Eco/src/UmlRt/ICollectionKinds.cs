namespace Eco.UmlRt
{
    /// <summary>
    /// Contains the collection types, allowing them to be retrieved in a typed manner.
    /// </summary>
    public interface ICollectionKinds
    {
        /// <summary>
        /// Gives each collection kind a typed getter, so callers need no cast from ICollectionType.
        /// </summary>
        ICollectionType CollectionType
        { get; }

        ISetType SetType
        { get; }

        IBagType BagType
        { get; }

        ISequenceType SequenceType
        { get; }

        IOrderedSetType OrderedSetType
        { get; }
    }
}
