namespace Eco.Persistence.Impl
{
    /// <summary>
    /// Controls whether a fetch may overwrite loaded members and mapping timestamps. Only Compare
    /// leaves both untouched.
    /// </summary>
    public enum FetchMode
    {
        /// <summary>
        /// Fetches the members from the db (also compares with existing member timestamps)<br/>
        /// Will not overwrite changed members<br/>
        /// Overwrites Timestamps in mapping if necessary
        /// </summary>
        Normal,
        /// <summary>
        /// Fetches the members from the db (also compares with existing member timestamps and values)<br/>
        /// Will write into a separate memberbuffer
        /// Overwrites no members and none of the timestamps in mapping
        /// </summary>
        Compare,
        /// <summary>
        /// Checks timestamps and retrieves the members from the db whose timestamps are not current<br/>
        /// Will overwrite changed members
        /// Overwrites Timestamps in mapping if necessary
        /// </summary>
        TimestampCompare
    }
}
