namespace Eco.UmlRt
{
    /// <summary>
    /// Whether a feature belongs to each instance or to the classifier (static). The other names are
    /// used by older code.
    /// </summary>
    public enum ScopeKind
    {
        Instance,
        Classifier,
        ObjectScope = Instance,
        ClassScope = Classifier,
        ClassifierLevel = Classifier,
        skClass = Classifier
    }
}
