using Eco.UmlRt;

namespace Eco.Handles
{
    /// <summary>
    /// A component that knows the type system its type names are chosen from.
    /// </summary>
    public interface IHasTypeSystem
    {
        IEcoTypeSystem TypeSystem { get; }
        /// <summary>True when the component is connected so that TypeSystem can be read.</summary>
        bool IsHookedUp { get; }
    }
}
