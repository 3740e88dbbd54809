namespace Eco.Persistence.ORMapping
{
    /// <summary>
    /// Tells whether a class key is covered by a column set, and if so by which coverage kind.
    /// </summary>
    public enum KeyCoverage
    {
        /// <summary>
        /// Not covered by any column sets.
        /// Includes single column non nullable indexes (like UniqueIDIndex)
        /// </summary>
        NotCovered,
        /// <summary>
        /// Covered by a column set with coverage = coverDatabaseAssigned
        /// </summary>
        CoveredByDbAssigned,
        /// <summary>
        /// Covered by a column set with coverage = coverFrozen
        /// </summary>
        CoveredByFrozen,
    }
}
