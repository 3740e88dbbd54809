namespace Eco.Framework.Impl
{
    /// <summary>
    /// Interface to handle the logic in an indirect "role". The indirect role logic is 
    /// separated in 2 parts:
    /// 1. The logic for handling the effects on current value, this is in the IndirectRole class
    /// 2. The logic for handling the effects on fetched value, this is here in the IIndirectController
    /// </summary>
    public interface IIndirectController
    {
        /// <summary>
        /// Adjusts the fetched value of an indirect role when an object is linked to the owning
        /// object.
        /// </summary>
        void AdjustIndirectAdd(CacheLocator ReferredLocator, CacheLocator OwningObject);
        /// <summary>
        /// The counterpart to AdjustIndirectAdd, called when a link is removed from the owning
        /// object.
        /// </summary>
        void AdjustIndirectRemove(CacheLocator ReferredLocator, CacheLocator OwningObject);
        /// <summary>
        /// Called before the owning object's indirect role changes.
        /// </summary>
        void PreChange(CacheLocator OwningObject);
    }
}
