namespace Eco.UmlRt
{
    /// <summary>
    /// Summary description for IAttributeCollection.
    /// </summary>
    public interface IAttributeCollection : System.Collections.ICollection
    {
        IAttribute GetItemByName(string name);

        IAttribute this[int index] { get; }

    }
}
