namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// An element that refers to an object of an object space.
    /// </summary>
    public interface IObject : IFeatured, IObjectContainer, IEcoObject
    {
        /// <summary>The object itself, with no reference or link in between.</summary>
        IObjectInstance ObjectInstance { get; }
        string DefaultStringRepresentation { get; }
        bool Deleted { get; }
        bool IsDeletable { get; }
        void Delete();
    }
}
