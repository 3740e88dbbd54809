/*
 * Starts an auto-subscription context for a subscriber, with an empty tag name by default, and
 * exposes the active context and subscriber.
 */
using Eco.Framework;
using Eco.Subscription;

namespace Eco.Services {
    public interface IAutoSubscriptionService {
        IAutoSubscriptionContext StartSubscribe(ISubscriber subscriber, string AutoSubscriberTagname="");
        IAutoSubscriptionContext ActiveContext { get; }
        ISubscriber ActiveSubscriber { get; }
    }
}
