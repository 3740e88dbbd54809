namespace Eco.UmlRt
{
    /// <summary>
    /// A classifier whose instances carry structural features (classes and tuples).
    /// </summary>
    public interface IFeaturedType
    {
        /// <summary>Own and inherited structural features, inherited first.</summary>
        IStructuralFeatureCollection AllStructuralFeatures { get; }
    }
}
