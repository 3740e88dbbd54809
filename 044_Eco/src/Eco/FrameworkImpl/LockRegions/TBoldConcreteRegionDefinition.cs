namespace Eco.FrameworkImpl.LockRegions
{
    /// <summary>
    /// The definition that a lock region is made from, as it applies to the class of the region's
    /// root object.
    /// </summary>
    public sealed class TBoldConcreteRegionDefinition
    {
    }
}
