/*
 * Event payload for a realtime subscription: hub name, event id and cookie, settable only inside
 * this assembly.
 */
using System;
#nullable disable

namespace NorviRen.NorviRenServer
{
    public class RealtimeSubscribeArgs : EventArgs
    {
        public string RealtimeHub { get; internal set; }
        
        public string EventGuid { get; internal set; }
        public string EventCookie { get; internal set; }
    }
}
