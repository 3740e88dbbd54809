/*
 * A writable collection element that implements IVariable and reports ReadOnly as false, yet still
 * does not support adding new items. Subscribers register through SubscribeToValue, which creates
 * a Publisher on first use. ValueChanged forwards each change to them as an
 * ElementChangedEventArgs carrying this instance.
 */
using System;

using Eco.Subscription;
using Eco.UmlRt;

namespace Eco.ObjectRepresentation.Impl
{
  internal sealed class ElementCollectionVariableImpl : ElementCollectionImpl, IVariable
  {
    /// <summary>
    /// Stays null until the first subscription, so changes made before anyone subscribes are not
    /// published.
    /// </summary>
    private Publisher m_Publisher;

    public ElementCollectionVariableImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType, Object initialValue)
      : base(elementImplContext, umlCollectionType, initialValue)
    {}

    /// <summary>
    /// Same as the three-argument constructor with a null initial value.
    /// </summary>
    public ElementCollectionVariableImpl(IElementImplContext elementImplContext, ICollectionType umlCollectionType)
      : base(elementImplContext, umlCollectionType, null)
    {}

    public ElementCollectionVariableImpl(IElementImplContext elementImplContext, ElementCollectionImpl value)
      : base(elementImplContext, value)
    {}

    public override Boolean ReadOnly
    {
      get
      {
        return false;
      }
    }

    public override Boolean SupportsAddNew
    {
      get
      {
        return false;
      }
    }

    protected override IElement CloneToConstantImpl()
    {
      return new ElementCollectionConstantImpl(ElementImplContext, this);
    }

    protected override IElement CloneToVariableImpl()
    {
      return new ElementCollectionVariableImpl(ElementImplContext, this);
    }

    public override void SubscribeToValue(ISubscriber subscriber)
    {
      if (m_Publisher == null)
        m_Publisher = new Publisher();

      m_Publisher.AddSubscription(subscriber);
    }

    protected override void ValueChanged()
    {
      // The null check covers collections that never had a subscriber.
      if (m_Publisher != null)
        m_Publisher.Send(this, new ElementChangedEventArgs(this));
    }
  }
}
