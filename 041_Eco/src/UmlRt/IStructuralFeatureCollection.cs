namespace Eco.UmlRt
{
    /// <summary>
    /// A list of structural features, looked up by name.
    /// </summary>
    public interface IStructuralFeatureCollection : IFeatureCollection
    {
        /// <summary>Null when no structural feature has the name.</summary>
        new IStructuralFeature GetItemByName(string name);

        new IStructuralFeature this[int index] { get; }
    }
}
