using System;
using Eco.Subscription;

namespace Eco.Services.Impl
{
    /// <summary>
    /// The context started by AutoSubscriptionServiceImpl.StartSubscribe: while it is the active
    /// context of its thread, values read there subscribe its subscriber. Disposing it ends it and
    /// makes the context that was active before active again; a second Dispose does nothing.
    /// </summary>
    internal sealed class AutoSubscriptionContextImpl : IAutoSubscriptionContext
    {
        private readonly AutoSubscriptionServiceImpl m_Service;
        private readonly ISubscriber m_Subscriber;
        private readonly string m_AutoSubscriberTagname;
        private bool m_Ended;

        public AutoSubscriptionContextImpl(AutoSubscriptionServiceImpl service, ISubscriber subscriber, string autoSubscriberTagname)
        {
            if (service == null)
                throw new ArgumentNullException("service");
            m_Service = service;
            m_Subscriber = subscriber;
            m_AutoSubscriberTagname = autoSubscriberTagname;
        }

        public ISubscriber Subscriber
        {
            get { return m_Subscriber; }
        }

        /// <summary>The name the starter gave the subscriber, for tracing.</summary>
        public override string ToString()
        {
            return m_AutoSubscriberTagname ?? base.ToString();
        }

        public void Dispose()
        {
            if (m_Ended)
                return;
            m_Ended = true;
            m_Service.EndSubscribe(this);
        }
    }
}
