/*
 * Measures a named span of persistence work and reports it through two static events shared across
 * the process: one raised as each instance is constructed and one raised on Dispose with the
 * elapsed time. Callers create an instance, may set Condition and the sizes, then dispose it so
 * completion handlers see the final values. Both events add and remove handlers with lock-free
 * compare-and-swap loops.
 */
using System;
using Eco.Persistence;

namespace Eco.Wcf.Server
{
    public class PersistenceTiming : IDisposable
    {
        private static EventHandler<TimingCallbackArgs> timingCreateCallback;

        public PersistenceTiming(string name)
        {
            Name = name;
            // Duration is measured from this moment to the Dispose call.
            Start = DateTime.Now;
            // Creation handlers see Name and Start, but Duration is still zero at this point.
            if (timingCreateCallback != null)
                timingCreateCallback(this, new TimingCallbackArgs { PersistenceTiming = this });
        }

        public string Name { get; private set; }
        public DateTime Start { get; private set; }
        public TimeSpan Duration { get; private set; }

        public static event EventHandler<TimingCallbackArgs> TimingCreateCallback
        {
            add
            {
                EventHandler<TimingCallbackArgs> initialEvent;
                EventHandler<TimingCallbackArgs> summary;
                do
                {
                    // If another thread replaced the field after this read, the swap fails and the
                    // loop retries with the new list, so no concurrent subscription is lost.
                    initialEvent = timingCreateCallback;
                    summary = (EventHandler<TimingCallbackArgs>)Delegate.Combine(initialEvent, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler<TimingCallbackArgs>>(ref timingCreateCallback, summary, initialEvent) != initialEvent);
            }
            remove
            {
                EventHandler<TimingCallbackArgs> initialEvent;
                EventHandler<TimingCallbackArgs> left;
                do
                {
                    // Uses the same retry loop as add, so no concurrent removal or addition is
                    // lost.
                    initialEvent = timingCreateCallback;
                    left = (EventHandler<TimingCallbackArgs>)Delegate.Remove(initialEvent, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler<TimingCallbackArgs>>(ref timingCreateCallback, left, initialEvent) != initialEvent);
            }
        }

        private static EventHandler<TimingCallbackArgs> timingCallback;

        public static event EventHandler<TimingCallbackArgs> TimingCallback
        {
            add
            {
                EventHandler<TimingCallbackArgs> initialEvent;
                EventHandler<TimingCallbackArgs> summary;
                do
                {
                    initialEvent = timingCallback;
                    summary = (EventHandler<TimingCallbackArgs>)Delegate.Combine(initialEvent, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler<TimingCallbackArgs>>(ref timingCallback, summary, initialEvent) != initialEvent);
            }
            remove
            {
                EventHandler<TimingCallbackArgs> initialEvent;
                EventHandler<TimingCallbackArgs> left;
                do
                {
                    initialEvent = timingCallback;
                    left = (EventHandler<TimingCallbackArgs>)Delegate.Remove(initialEvent, value);
                }
                while (System.Threading.Interlocked.CompareExchange<EventHandler<TimingCallbackArgs>>(ref timingCallback, left, initialEvent) != initialEvent);
            }
        }

        public void Dispose()
        {
            // Duration is only computed when a completion handler is attached, so without
            // subscribers it stays TimeSpan.Zero.
            if (timingCallback != null)
            {
                Duration = DateTime.Now - Start;
                timingCallback(this, new TimingCallbackArgs { PersistenceTiming = this });
            }
        }

        /// <summary>
        /// Completion handlers can read these values only if the caller sets them before Dispose.
        /// </summary>
        public AbstractCondition Condition { get; set; }
        public int ResultSize { get; set; }
        public int InputSize { get; set; }
    }
}
