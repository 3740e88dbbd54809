namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IStructuralFeature; all its properties moved to IStructuralFeature. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoStructuralFeature : IStructuralFeature
    {
    }
}
