namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IMethod; all its properties moved to IMethod. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoMethod : IMethod
    {
    }
}
