/*
 * Keeps a process-wide on/off flag for draining DisplayQueue. When active, OnIdle steps the thread
 * cursor, subscribes to the queue-not-empty event, then displays everything queued. That event
 * handler unsubscribes itself and calls HookIdle.
 */
using Eco.Handles;
using Eco.Services;

namespace Eco.ViewModel.Runtime
{
    public class PortableDequeuer
    {
        private static readonly object c_ActiveLock = new object();
        private static bool c_Active;

        private static void OnIdle()
        {
            if (Active)
            {
                DisplayQueue.StepCurrentThreadCursor();
                DisplayQueue.OnQueueNotEmpty += OnDisplayQueueNotEmpty;
                DisplayQueue.DisplayAll();
            }
        }

        private static void OnDisplayQueueNotEmpty()
        {
            DisplayQueue.OnQueueNotEmpty -= OnDisplayQueueNotEmpty;
            HookIdle();
        }

        private static void HookIdle()
        {
        }
        public static bool Active
        {
            get => c_Active;
            set
            {
                if (value == c_Active)
                    return;
                // The value is compared again inside the lock, so racing setters run HookIdle at
                // most once, and the flag changes only after HookIdle returns.
                lock (c_ActiveLock)
                {
                    if (value == c_Active) return;
                    if (value)
                    {
                        HookIdle();
                    }
                    c_Active = value;
                }
            }
        }
    }
}
