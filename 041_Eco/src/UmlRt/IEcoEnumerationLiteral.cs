namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IEnumerationLiteral; all its properties moved to IEnumerationLiteral. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoEnumerationLiteral : IEnumerationLiteral
    {
    }
}
