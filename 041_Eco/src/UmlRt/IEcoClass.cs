namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IClass; all its properties moved to IClass. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoClass : IClass, IEcoClassifier
    {
    }
}
