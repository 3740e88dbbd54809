namespace Eco.Handles
{
    /// <summary>
    /// Implemented by a context that wants to be notified when idle.
    /// </summary>
    public interface INotifyOnIdle
    {
        /// <summary>
        /// Called when the system becomes idle.
        /// </summary>
        void NotifyOnIdle();
    }
}
