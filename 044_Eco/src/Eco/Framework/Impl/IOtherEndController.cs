namespace Eco.Framework.Impl
{
    /// <summary>
    /// Interface to handle the logic of keeping the other end of an association consistent and in
    /// sync. It is called from the MultiRole:s and BasicSingleRole:s whenever links with the role 
    /// are added or removed.
    /// </summary>
    public interface IOtherEndController
    {
        /// <summary>
        /// The Current variants act on the current value, the fetched variants act on the value
        /// read from storage, and CurrentAndFetched acts on both.
        /// </summary>
        void Unlink_CurrentAndFetched(CacheLocator OldLocator, CacheLocator OwningObject);
        void Unlink_Current(CacheLocator OldLocator, CacheLocator OwningObject);
        void Unlink_fetched(CacheLocator OldLocator, CacheLocator OwningObject);
        /// <summary>
        /// Links the other end to the owning object; it mirrors Unlink so that both association
        /// ends stay consistent.
        /// </summary>
        void LinkTo_CurrentAndFetched(CacheLocator NewLocator, CacheLocator OwningObject);
        void LinkTo_Current(CacheLocator NewLocator, CacheLocator OwningObject);
        void LinkTo_fetched(CacheLocator NewLocator, CacheLocator OwningObject);
    }
}
