namespace Eco.UmlRt
{

    /// <summary>
    /// Summary description for IClassCollection.
    /// </summary>
    public interface IClassCollection : System.Collections.ICollection, System.Collections.Generic.IEnumerable<IClass>
    {
        IClass GetItemByName(string name);

        IClass this[int index] { get; }
    }
}
