namespace Eco.ObjectRepresentation
{
    /// <summary>
    /// A tuple value, whose parts are reached through Properties.
    /// </summary>
    public interface ITuple : IFeatured
    {
    }
}
