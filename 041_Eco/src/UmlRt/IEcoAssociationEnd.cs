namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IAssociationEnd; all its properties moved to IAssociationEnd. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoAssociationEnd : IAssociationEnd, IEcoStructuralFeature
    {
    }
}
