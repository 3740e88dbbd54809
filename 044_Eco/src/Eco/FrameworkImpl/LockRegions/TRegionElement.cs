namespace Eco.FrameworkImpl.LockRegions
{
    /// <summary>
    /// One element covered by a lock region: a member of an object of the region.
    /// </summary>
    public sealed class TRegionElement
    {
    }
}
