namespace Eco.DataRepresentation
{
    /// <summary>
    /// Whether the object that an ObjectContents describes exists. The names in pairs are the same
    /// value under the two spellings the persistence code uses.
    /// </summary>
    public enum ExistenceState
    {
        /// <summary>The object exists in the store (the default).</summary>
        Existing = 0,
        Exists = Existing,
        /// <summary>The object is new: it is to be created in the store.</summary>
        Created = 1,
        NotCreated = Created,
        /// <summary>The object does not exist: deleted, or missing from the store.</summary>
        Deleted = 2,
        NotExisting = Deleted,
        NotExists = Deleted
    }
}
