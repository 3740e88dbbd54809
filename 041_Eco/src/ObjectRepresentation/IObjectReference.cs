namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// A single link: an element that refers to one object, or to none. Element gives the
    /// referred object.
    /// </summary>
    public interface IObjectReference : IObject, IElementProvider
    {
    }
}
