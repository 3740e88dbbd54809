using System;
using Eco.Subscription;

namespace Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Holds the handlers of <see cref="IElement.ValueChanged"/> for an element implementation and
  /// raises them from the element's own subscriptions: with the first handler it subscribes to the
  /// value of the element, and each event the element publishes calls the handlers with the
  /// element as sender. The element keeps this object, and this object keeps its subscriber, so
  /// the subscription lasts as long as the element.
  /// </summary>
  internal sealed class ElementValueChangedEvent
  {
    private readonly IElement m_Element;
    private EventHandler m_Handlers;
    private ValueChangedSubscriber m_Subscriber;

    public ElementValueChangedEvent(IElement element)
    {
      if (element == null)
        throw new ArgumentNullException("element");
      m_Element = element;
    }

    public void Add(EventHandler handler)
    {
      if (handler == null)
        return;
      if (m_Subscriber == null)
      {
        m_Subscriber = new ValueChangedSubscriber(this);
        m_Element.SubscribeToValue(m_Subscriber);
      }
      m_Handlers += handler;
    }

    public void Remove(EventHandler handler)
    {
      m_Handlers -= handler;
    }

    private void Raise(EventArgs e)
    {
      EventHandler handlers = m_Handlers;
      if (handlers != null)
        handlers(m_Element, e);
    }

    private sealed class ValueChangedSubscriber : SubscriberAdapterBase
    {
      public ValueChangedSubscriber(ElementValueChangedEvent owner)
        : base(owner)
      {}

      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        ((ElementValueChangedEvent)actualSubscriber).Raise(e);
      }
    }
  }
}
