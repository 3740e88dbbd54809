namespace Eco.Cache
{
    /// <summary>
    /// State of a member value in an <see cref="ICache"/> compared with the stored value.
    /// Loaded, Persistent and Saved are other names of Current, and Invalidated of Invalid.
    /// </summary>
    public enum PersistenceState
    {
        /// <summary>
        /// The value must be fetched before it is used: it was never fetched, or it may have
        /// changed in storage.
        /// </summary>
        Invalid,
        /// <summary>
        /// The value is the stored one.
        /// </summary>
        Current,
        /// <summary>
        /// The value was changed in memory and is not saved yet.
        /// </summary>
        Modified,
        Loaded = Current,
        Persistent = Current,
        Saved = Current,
        Invalidated = Invalid
    }
}
