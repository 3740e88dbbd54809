namespace Eco.ObjectRepresentation
{
    using Eco.UmlRt;

    /// <summary>
    /// A member of an object or tuple, as an element; Element gives its value as an element of
    /// its own.
    /// </summary>
    public interface IProperty : IElement, IElementProvider
    {
        IStructuralFeature StructuralFeature { get; }
        /// <summary>The object or tuple the member belongs to.</summary>
        IFeatured Owner { get; }
        /// <summary>Same as Element.</summary>
        IElement AsElement { get; }
    }
}
