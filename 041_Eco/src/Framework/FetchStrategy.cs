namespace Eco.Framework
{
    /// <summary>
    /// Passed with a fetch to steer how much the persistence mapper reads in the same round
    /// trip. EagerSingle and LazySingle are the settings of an EcoSpace for single links; the
    /// other values are chosen by the callers inside the persistence layer.
    /// </summary>
    public enum FetchStrategy
    {
        /// <summary>
        /// The ordinary fetch: links are read together with the members of the objects at their
        /// other end.
        /// </summary>
        Normal,
        /// <summary>
        /// Objects at the end of single links are fetched along with the link.
        /// </summary>
        EagerSingle,
        /// <summary>
        /// Objects at the end of single links are fetched when first used.
        /// </summary>
        LazySingle,
        Single,
        /// <summary>
        /// Only ids and links are read, no members of other objects.
        /// </summary>
        Minimal,
        Intelligent,
        Always,
        Promiscuous
    }
}
