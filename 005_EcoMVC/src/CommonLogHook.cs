/*
 * Forwards log messages to whatever LoggerAction is assigned, and silently drops them while it is
 * null.
 */
using System;

namespace Eco.MVC
{
    public static class CommonLogHook
    {
        public static Action<String> LoggerAction { get; set; }

        public static void LogOppurtunity(String message)
        {
            if (LoggerAction != null)
                LoggerAction(message);
        }
    }
}
