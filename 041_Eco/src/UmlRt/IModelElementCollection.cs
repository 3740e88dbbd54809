namespace Eco.UmlRt
{
    /// <summary>
    /// A list of model elements, looked up by name.
    /// </summary>
    public interface IModelElementCollection : System.Collections.ICollection
    {
        IModelElement GetItemByName(string name);

        IModelElement this[int index] { get; }

        bool Contains(IModelElement item);
    }
}
