using System;
using System.Windows.Forms;
using Eco.Logging;
using Eco.Ide;
using Eco.Handles.Design;

namespace Eco.Handles.Design
{
    /// <summary>
    /// Singleton used to track all Eco land traces while running inside Visual Studio.
    /// </summary>
    public sealed class DesignTimeLogger
    {
        // No instances needed...
        private DesignTimeLogger()
        {
        }

        static public void Initialize()
        {
            // The handler is attached before listening starts, so no early trace is missed.
            EcoListener.Singleton.OnTraceLog += OnTraceLog;
            EcoListener.StartListening();
        }

        static private void OnTraceLog(object sender, TraceEventArgs e)
        {
            if (e == null)
                throw new ArgumentNullException("e");
            // Separator traces are not forwarded; other messages have their trailing whitespace
            // trimmed before being sent to the IDE.
            if (!e.Message.Equals(EcoTraceCategories.Separator))
                MessageHelper.AddMessage(e.ToString().TrimEnd());
        }
    }
}
