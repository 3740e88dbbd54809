/*
 * Carries the timing instance to handlers of both PersistenceTiming events.
 */
using System;

namespace Eco.Wcf.Server
{
    public class TimingCallbackArgs : EventArgs
    {
        public PersistenceTiming PersistenceTiming;
    }
}
