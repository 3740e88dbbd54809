namespace Eco.Modlr.VisualStudioSupport
{
    /// <summary>Which projects of the solution ProjectFileFinder looks in.</summary>
    public enum FilterProjects
    {
        NoFilter,
        OnlySilverlight,
        OnlyNonSilverlight
    }
}
