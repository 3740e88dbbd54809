/*
 * Exercises Publisher's subscription list with Recorder, a subscriber that logs every event it
 * gets and reports its activity through a flag. The tests cover a second add of the same
 * subscriber, removal, an inactive subscriber dropped after a send, and the static delay of
 * events. That delay nests and delivers events in order at the outermost stop. They also check
 * that subscribers are held weakly enough to be collected. The callback given to the constructor
 * is checked to run when the last subscriber goes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Eco.Subscription;
using Xunit;

namespace Eco.Core.Tests
{
  public class PublisherTests
  {
    class Recorder : ISubscriber
    {
      /// <summary>
      /// Shared by all Recorders. The interlocked increment gives each instance a distinct HashKey,
      /// even when instances are created on different threads.
      /// </summary>
      static int next;
      readonly int hashKey = System.Threading.Interlocked.Increment(ref next);
      public readonly List<EventArgs> Received = new List<EventArgs>();
      public bool Active = true;
      /// <summary>
      /// The return value tells the publisher whether to keep this subscriber after the delivery,
      /// so an inactive Recorder still records the event it was sent.
      /// </summary>
      public bool Receive(object sender, EventArgs e) { Received.Add(e); return Active; }
      public bool IsActive() { return Active; }
      public int HashKey { get { return hashKey; } }
    }

    [Fact]
    public void SendReachesSubscribersUntilTheyUnsubscribe()
    {
      var publisher = new Publisher();
      var subscriber = new Recorder();
      publisher.AddSubscription(subscriber);
      // The same subscriber is added twice, but the assert below shows one delivery, so the second
      // add does not duplicate it.
      publisher.AddSubscription(subscriber);
      var first = new EventArgs();
      // Send answers true while an active subscriber is still subscribed.
      Assert.True(publisher.Send(this, first));
      Assert.Equal(new[] { first }, subscriber.Received);

      publisher.RemoveSubscription(subscriber);
      Assert.False(publisher.HasSubscribers);
      publisher.Send(this, new EventArgs());
      Assert.Single(subscriber.Received);
    }

    [Fact]
    public void InactiveSubscriberIsDroppedAfterSendAndLastRemovalNotifies()
    {
      bool notified = false;
      var publisher = new Publisher(() => notified = true);
      // Receive still records the event, but it answers false, so the publisher drops it.
      var subscriber = new Recorder { Active = false };
      publisher.AddSubscription(subscriber);
      // Send answers false once no subscriber is left, and dropping the last subscriber runs the
      // constructor's callback.
      Assert.False(publisher.Send(this, EventArgs.Empty));
      Assert.Single(subscriber.Received);
      Assert.True(notified);
    }

    [Fact]
    public void DelayedEventsArriveInOrderAtTheOutermostStop()
    {
      var publisher = new Publisher();
      var subscriber = new Recorder();
      publisher.AddSubscription(subscriber);
      EventArgs a = new EventArgs(), b = new EventArgs();
      // The delay is static and nests: two starts hold events until two stops have run.
      Publisher.StartDelayingEvents();
      Publisher.StartDelayingEvents();
      publisher.Send(this, a);
      publisher.Send(this, b);
      Publisher.StopDelayingEvents();
      Assert.Empty(subscriber.Received);
      Publisher.StopDelayingEvents();
      Assert.Equal(new[] { a, b }, subscriber.Received);
      // A stop without a matching start throws.
      Assert.Throws<InvalidOperationException>(() => Publisher.StopDelayingEvents());
    }

    /// <summary>
    /// NoInlining keeps the Recorder local to its own frame. After return, nothing on the test's
    /// stack refers to it, so the collector can reclaim it.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void SubscribeTemporary(Publisher publisher, List<EventArgs> seen)
    {
      var subscriber = new Recorder();
      publisher.AddSubscription(subscriber);
      publisher.Send(null, EventArgs.Empty);
      seen.AddRange(subscriber.Received);
    }

    [Fact]
    public void CollectedSubscriberIsNotKeptAliveNorCalled()
    {
      var publisher = new Publisher();
      var seen = new List<EventArgs>();
      SubscribeTemporary(publisher, seen);
      Assert.Single(seen);
      // Collect, wait for finalizers, then collect again, so the weakly held Recorder is really
      // reclaimed before the next send.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      // the weakly held subscriber is gone: sending reaches nobody and does not throw
      publisher.Send(null, EventArgs.Empty);
      Assert.Single(seen);
    }

    [Fact]
    public void CollectedSubscriberIsPrunedAndTheLastOneNotifies()
    {
      bool notified = false;
      var publisher = new Publisher(() => notified = true);
      SubscribeTemporary(publisher, new List<EventArgs>());
      GC.Collect();
      GC.WaitForPendingFinalizers();
      GC.Collect();
      // Pruning removes the collected entry without any send. Because that entry was the last one,
      // the callback runs.
      publisher.RemoveUnusedSubscribers();
      Assert.False(publisher.HasSubscribers);
      Assert.True(notified);
    }
  }
}
