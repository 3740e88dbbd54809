namespace Eco.ObjectRepresentation
{
    using Eco.UmlRt;

    /// <summary>
    /// An element that holds objects of a class: a single object reference (Count 0 or 1) or an
    /// object list.
    /// </summary>
    public interface IObjectContainer
    {
        int Count { get; }
        IClass UmlClass { get; }
        IObjectList GetAsList();
    }
}
