namespace Eco.Handles
{
    /// <summary>
    /// A handle that gets its value from a root handle.
    /// </summary>
    public interface IRooted
    {
        /// <summary>True when handle is the root of this handle or of any handle up its root chain.</summary>
        bool IsRootLinkedTo(IElementHandle handle);
    }
}
