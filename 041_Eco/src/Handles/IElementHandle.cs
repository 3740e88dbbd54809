namespace Eco.Handles
{
    using Eco.ObjectRepresentation;
    using Eco.Services;
    using Eco.Subscription;

    /// <summary>
    /// A handle: a component that gives an element together with the static context (type and
    /// variables) it is known by, and the services of its object space.
    /// </summary>
    public interface IElementHandle : IStaticContext, IEcoServiceProvider
    {
        IElement Element { get; }
        bool EffectiveEnabled { get; }
        /// <summary>True when the members of the element type are shown as columns by default.</summary>
        bool AddDefaultProperties { get; }
        void SubscribeToElement(ISubscriber subscriber);
    }
}
