/*
 * Event payload for one timed KPI value, identified by database, group and name.
 */
using System;

namespace NorviRen.NorviRenServer
{
    public class KPICreateArgs : EventArgs
    {
        public DateTime Time;
        public int Value;
        public string DatabaseIdentity;
        public string GroupName;
        public string Name;
    }
}
