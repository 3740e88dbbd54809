namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of ISimpleType; all its properties moved to ISimpleType. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoSimpleType : ISimpleType, IEcoClassifier
    {
    }
}
