/*
 * A rendering context that exposes a service provider through a read-only property.
 */
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
    public interface IRenderingContext
    {
        IEcoServiceProvider ServiceProvider { get; }
    }
}
