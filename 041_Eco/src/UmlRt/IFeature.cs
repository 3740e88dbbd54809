namespace Eco.UmlRt
{
    /// <summary>
    /// A member of a classifier: an attribute, an association end or a method.
    /// </summary>
    public interface IFeature : IModelElement
    {
        IClassifier Owner { get; }
        FeatureType FeatureType { get; }
        string Id { get; }
        VisibilityKind Visibility { get; }
    }
}
