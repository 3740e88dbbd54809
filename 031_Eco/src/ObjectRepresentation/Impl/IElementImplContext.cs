/*
 * Groups the services that element implementations use: the current auto-subscriber, the variable
 * and object factory services, and the type system.
 */
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl {
    public interface IElementImplContext {
        ISubscriber CurrentAutoSubscriber { get; }

        IVariableFactoryService VariableFactoryService { get; }

        IEcoTypeSystem TypeSystem { get; }

        IObjectFactoryService ObjectFactoryService { get; }
    }
}
