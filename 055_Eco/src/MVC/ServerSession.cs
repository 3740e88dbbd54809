namespace Eco.MVC
{
    /// <summary>
    /// Server id - used for cache invalidation on server restart etc.
    /// </summary>
    public static class ServerSession
    {
        /// <summary>
        /// A new id is created on every process start, so values keyed by it become stale after a
        /// restart.
        /// </summary>
        public static string Id { get; } = System.Guid.NewGuid().ToString();
    }
}
