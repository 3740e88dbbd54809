namespace Eco.Handles
{
    /// <summary>
    /// The definition of a tuple that is shown nested inside another tuple.
    /// </summary>
    public interface INesting
    {
        string Name { get; }
        string TypeName { get; }
        /// <summary>The IColumn definitions of the nested tuple.</summary>
        System.Collections.IEnumerable Columns { get; }
        bool AddDefaultProperties { get; }
        bool AddDefaultPropertiesSkipDelayedFetch { get; }
        bool AddDefaultNestings { get; }
        NullRowMode NullRowMode { get; }
    }
}
