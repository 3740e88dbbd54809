using System.ComponentModel;

namespace Eco.Persistence
{
    /// <summary>
    /// A component that a designer can wire to another component (a connection) dropped on the
    /// same surface.
    /// </summary>
    public interface IAutoHookable
    {
        bool CanHookup(Component component);
        void AutoHookup(Component component);
        bool IsHookedUpTo(Component component);
    }
}
