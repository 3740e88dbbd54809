using System;
using Eco.Framework;
using Eco.Subscription;

namespace Eco.Services
{
    /// <summary>
    /// Returns a context with a subscriber that if created repeatedly will publish the same subscriber tag name. 
    /// For this to work properly during manual testing Eco's SlowQuery tracing is highly recommended to get the 
    /// name of the offending subscriber (it will only tell you if you have not removed the red filtering of it).
    /// If this class is not enough for you you should be able to track the AutoSubscriberTagname through 
    /// the source code in Eco to make a custom solution that is simpler or better adapted to your needs.
    /// </summary>
    public interface IAutoSubscriptionContext : IDisposable {
        /// <summary>
        /// Subscriber held for the lifetime of the context; disposing the context ends it.
        /// </summary>
        ISubscriber Subscriber { get; }
    }
}
