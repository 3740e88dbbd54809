namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Something that stands for an element, such as a handle or a rendered row.
    /// </summary>
    public interface IElementProvider
    {
        IElement Element { get; }
    }
}
