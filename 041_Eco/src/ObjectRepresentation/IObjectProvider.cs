namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// Something that stands for an object of an object space.
    /// </summary>
    public interface IObjectProvider
    {
        IObject AsIObject();
    }
}
