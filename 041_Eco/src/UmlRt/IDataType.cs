namespace Eco.UmlRt
{
    /// <summary>
    /// A classifier whose values have no identity: simple, collection and tuple types.
    /// </summary>
    public interface IDataType : IClassifier
    {
    }
}
