/*
 * Event payload that fires a realtime event: its id, its data and whether to remove it after
 * sending, settable only inside this assembly.
 */
using System;
#nullable disable

namespace NorviRen.NorviRenServer
{
    public class RealtimeTriggerArgs : EventArgs
    {
        public string EventGuid { get; internal set; }
        public string EventData { get; internal set; }
        public bool EventRemoveAfterSend { get; internal set; }
    }
}
