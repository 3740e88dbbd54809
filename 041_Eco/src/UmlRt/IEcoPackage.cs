namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IPackage; all its properties moved to IPackage. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoPackage : IPackage
    {
    }
}
