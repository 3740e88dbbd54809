/*
 * Bundles read-only access to the current auto subscriber, the type system, the variable and
 * object factory services, and a service provider.
 */
using Eco.UmlRt;
using Eco.Services;
using Eco.Subscription;

namespace Eco.ObjectRepresentation.Impl
{
    public interface IElementImplContext
    {
        ISubscriber CurrentAutoSubscriber { get; }
        IVariableFactoryService VariableFactoryService { get; }
        IEcoTypeSystem TypeSystem { get; }
        IObjectFactoryService ObjectFactoryService { get; }
        IEcoServiceProvider ServiceProvider { get; }
 
    }
}
