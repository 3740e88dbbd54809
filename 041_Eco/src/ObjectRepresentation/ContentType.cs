namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// The kind of value an element holds.
    /// </summary>
    public enum ContentType
    {
        None,
        ObjectReference,
        ObjectList,
        Collection
    }
}
