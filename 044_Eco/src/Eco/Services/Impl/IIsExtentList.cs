namespace Eco.Services.Impl
{
    /// <summary>
    /// Marks an object list that is the extent (all instances) of a class.
    /// </summary>
    public interface IIsExtentList
    {
    }
}
