namespace Eco.UmlRt
{
    /// <summary>
    /// Any named element of the runtime model: classes, features, associations, packages and the type system itself.
    /// </summary>
    public interface IModelElement
    {
        string Name { get; }
        /// <summary>The name as given in the model, before any renaming for code.</summary>
        string ModeledName { get; }
        ITaggedValueCollection TaggedValues { get; }
        IConstraintCollection Constraints { get; }
        /// <summary>The package that owns the element, or null.</summary>
        IPackage Package { get; }
        /// <summary>True when both refer to the same model element.</summary>
        bool IsSame(IModelElement element);
        /// <summary>A hash code that agrees with IsSame.</summary>
        int GetIsSameHashCode();
    }
}
