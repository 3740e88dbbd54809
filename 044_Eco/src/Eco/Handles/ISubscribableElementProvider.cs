using Eco.ObjectRepresentation;
using Eco.Subscription;

namespace Eco.Handles
{
    /// <summary>
    /// Gives an element and tells subscribers when it changes.
    /// </summary>
    public interface ISubscribableElementProvider : IElementProvider
    {
        void SubscribeToElement(ISubscriber subscriber);
    }
}
