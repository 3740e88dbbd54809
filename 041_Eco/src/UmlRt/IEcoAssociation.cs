namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IAssociation; all its properties moved to IAssociation. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoAssociation : IAssociation
    {
    }
}
