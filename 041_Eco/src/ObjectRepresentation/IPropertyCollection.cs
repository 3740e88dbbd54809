namespace Eco.ObjectRepresentation
{
    using Eco.UmlRt;

    /// <summary>
    /// The members of an object or tuple, by index, by name or by model feature.
    /// </summary>
    public interface IPropertyCollection
    {
        int Count { get; }
        IProperty this[int index] { get; }
        IProperty this[string name] { get; }
        IProperty this[IStructuralFeature feature] { get; }
        /// <summary>The member with that name, or null when there is none.</summary>
        IProperty TryGetName(string name);
    }
}
