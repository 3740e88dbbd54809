namespace Eco.Persistence
{
    /// <summary>
    /// Marks an attribute mapping as the preferred one for its column type when a model is built
    /// back from an existing database.
    /// </summary>
    public interface IDefaultReverseMapping
    {
    }
}
