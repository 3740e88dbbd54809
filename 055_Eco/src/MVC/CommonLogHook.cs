/*
 * Static hook that forwards each log message to an assigned delegate; while none is assigned,
 * messages are dropped.
 */
using Eco.Logging;

namespace Eco.MVC
{
    // Sample use:
    //    Eco.MVC.CommonLogHook.LoggerAction = (message) =>
    //    {
    //        Console.WriteLine("CommonLogHook LoggerAction: " + message);
    //    };
    //    Eco.MVC.CommonLogHook.LogOppurtunity("CommonLogHook: Test1");

    public static class CommonLogHook
    {
        /// <summary>
        /// Because it is static, one handler is shared process-wide, and assigning a new one
        /// replaces the earlier handler instead of adding to it.
        /// </summary>
        public static System.Action<string> LoggerAction { get; set; }

        public static void LogOppurtunity(string message)
        {
            if (LoggerAction != null)
                LoggerAction.Invoke(message);
        }
    }
}
