namespace Eco.UmlRt
{
    /// <summary>
    /// Summary description for IAssociationCollection.
    /// </summary>
    public interface IAssociationCollection : System.Collections.ICollection
    {
        IAssociation GetItemByName(string name);

        IAssociation this[int index] { get; }
    }
}
