namespace Eco.UmlRt
{
    /// <summary>
    /// Obsolete view of IClassifier; all its properties moved to IClassifier. Kept so existing code still compiles.
    /// </summary>
    public interface IEcoClassifier : IClassifier
    {
    }
}
