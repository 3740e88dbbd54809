namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// An element with members (an object or a tuple), reached through Properties.
    /// </summary>
    public interface IFeatured : IElement
    {
        IPropertyCollection Properties { get; }
    }
}
