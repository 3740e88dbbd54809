namespace Eco.UmlRt
{
    /// <summary>
    /// A package of the model, owning classes, associations and sub-packages.
    /// </summary>
    public interface IPackage : IModelElement
    {
        string Id { get; }
        IClassCollection Classes { get; }
        IPackageCollection Packages { get; }
        IAssociationCollection Associations { get; }
    }
}
