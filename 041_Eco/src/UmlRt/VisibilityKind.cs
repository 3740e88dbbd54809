namespace Eco.UmlRt
{
    /// <summary>
    /// The visibility of a feature.
    /// </summary>
    public enum VisibilityKind
    {
        Public,
        Protected,
        Private,
        Package
    }
}
