/*
 * Event payload carrying a log message and an exception.
 */
using System;

namespace NorviRen.NorviRenServer
{
    public class LogArgs : EventArgs
    {
        public string Log;
        public Exception Exception;
    }
}
