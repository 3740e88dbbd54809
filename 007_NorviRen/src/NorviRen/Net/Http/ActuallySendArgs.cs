/*
 * Event data with a settable ActuallySend flag and an integer SuggestedMinSecApart.
 */
using System;

namespace NorviRen.Net.Http
{
    public class ActuallySendArgs : EventArgs
    {
        public bool ActuallySend { get; set; }
        public int SuggestedMinSecApart { get; set; }
    }
}
