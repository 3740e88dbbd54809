namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IAttribute; all its properties moved to IAttribute. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoAttribute : IAttribute, IEcoStructuralFeature
    {
    }
}
