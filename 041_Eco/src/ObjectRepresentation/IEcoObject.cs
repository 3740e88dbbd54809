namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Implemented by the classes generated from a model; gives access to the object's
    /// representation in its object space.
    /// </summary>
    public interface IEcoObject
    {
        IObjectInstance AsIObject();
    }
}
