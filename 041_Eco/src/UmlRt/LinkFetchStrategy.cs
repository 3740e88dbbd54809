namespace Eco.UmlRt
{
    /// <summary>
    /// How the links of an association end are fetched (tag Eco.LinkFetchStrategy). EagerSingle and
    /// LazySingle are the values of the obsolete space-wide setting.
    /// </summary>
    public enum LinkFetchStrategy
    {
        Default,
        IdsOnly,
        FetchObjects,
        EagerSingle,
        LazySingle
    }
}
