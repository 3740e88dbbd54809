/*
 * Rebuilds a host's trigger controls whenever the handle's element, the element's value or its
 * state machine's state changes. Resubscribe discards any previous subscriber and attaches a new
 * one at each of those levels that exists. A notification deactivates the subscriber and queues it
 * once on the DisplayQueue; when idle, StateChanged clears the host, rebuilds through
 * StatePageBuilder with this same refresher, and subscribes again.
 */
using System;
using System.Windows.Forms;
using Eco.Subscription;
using Eco.Handles;
using Eco.ObjectRepresentation;

namespace Eco.Windows.Forms
{
  public sealed class TriggerControlsRefresher
  {
    private readonly Control m_TriggerHost;
    private readonly EcoSpace m_EcoSpace;
    private readonly ElementHandle m_Handle;
    private StateChangedSubscriber m_StateChangedSubscriber;

    public TriggerControlsRefresher(Control triggerHost, EcoSpace ecoSpace, ElementHandle handle)
    {
      m_TriggerHost = triggerHost;
      m_EcoSpace = ecoSpace;
      m_Handle = handle;
      Resubscribe();
    }

    private void StateChanged()
    {
      // Clearing first keeps controls from the earlier layout from stacking under the new one.
      m_TriggerHost.Controls.Clear();
      StatePageBuilder.BuildControls(m_TriggerHost, m_EcoSpace, m_Handle, this);
      Resubscribe();
    }

    public void Resubscribe()
    {
      // The old subscriber is deactivated so its earlier subscriptions no longer trigger rebuilds.
      if (m_StateChangedSubscriber != null)
        m_StateChangedSubscriber.Deactivate();
      m_StateChangedSubscriber = new StateChangedSubscriber(this);
      m_Handle.SubscribeToElement(m_StateChangedSubscriber);
      // Stops early when there is no element, no object or no state machine; the element
      // subscription alone still reports when the handle later gets an element.
      if (m_Handle.Element == null)
        return;

      m_Handle.Element.SubscribeToValue(m_StateChangedSubscriber);
      IObject obj = m_Handle.Element as IObject;
      if (obj == null)
        return;
      IObjectStateMachine machine = obj.ObjectInstance.StateMachine;
      if (machine == null)
        return;
      machine.SubscribeToState(m_StateChangedSubscriber);
    }


    private sealed class StateChangedSubscriber : SubscriberAdapterBase, INotifyOnIdle
    {
      private TriggerControlsRefresher refresher;
      private bool m_InDisplayQueue;

      public StateChangedSubscriber(TriggerControlsRefresher subscriber)
        : base(subscriber)
      {
        refresher = subscriber;
      }

      protected override void DoReceive(object sender, EventArgs e, object actualSubscriber)
      {
        if (actualSubscriber == null)
          throw new ArgumentNullException("actualSubscriber");
        // Deactivating on the first event means later events before idle do nothing, and the flag
        // keeps the subscriber from being queued twice.
        Deactivate();
        if (!m_InDisplayQueue)
        {
          DisplayQueue.Add(this);
          m_InDisplayQueue = true;
        }
      }

      void INotifyOnIdle.NotifyOnIdle()
      {
        // The flag is cleared before the rebuild, and the rebuild replaces this subscriber with a
        // new one.
        m_InDisplayQueue = false;
        refresher.StateChanged();
      }
    }
  }
}
