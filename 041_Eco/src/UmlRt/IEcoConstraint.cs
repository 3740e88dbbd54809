namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IConstraint; all its properties moved to IConstraint. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoConstraint : IConstraint
    {
    }
}
