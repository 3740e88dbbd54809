namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Two objects, such as the link object and the object at the other end of an indirect link.
    /// </summary>
    public interface IObjectPair
    {
        IObject Obj1 { get; }
        IObject Obj2 { get; }
    }
}
