namespace Eco.UmlRt
{
    /// <summary>
    /// A list of features, looked up by name.
    /// </summary>
    public interface IFeatureCollection : System.Collections.ICollection
    {
        /// <summary>Null when no feature has the name.</summary>
        IFeature GetItemByName(string name);

        IFeature this[int index] { get; }
    }
}
