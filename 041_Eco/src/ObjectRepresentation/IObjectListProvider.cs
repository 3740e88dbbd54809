namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Something that stands for an object list, such as a typed list of model objects.
    /// </summary>
    public interface IObjectListProvider
    {
        IObjectList AsIObjectList { get; }
    }
}
