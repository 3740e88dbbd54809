/*
 * Keeps the latest server status for one ViewData by copying each ServerUpdateCommand_AppInfo into
 * public fields. Some changes also cause side effects: a new window header updates the page title,
 * an error flag shows a notification, and a non-empty global action list is pushed to the
 * StreamingAppClient.
 */
using System;

namespace NorviRen.Turnkey.ClientCSharp
{
    public class AppInfo
    {
        ViewData ViewData;
        public bool isDirty;
        public int ServerQueueLength;
        public int MessagesReceivedFromClient;
        public int? NumVmsInApp;
        public string ServerInfoText;
        public bool Debugmode;
        public bool Error;
        public bool LostContext;
        public DateTime ServerAliveAt;

        /// <summary>
        /// Set only from the incoming command's MNo.
        /// </summary>
        public int MNo { get; private set; }
        /// <summary>
        /// These defaults hold until the first app-info command arrives: a one-second polling
        /// interval, and -1 or empty strings for the counters and texts.
        /// </summary>
        public int SuggestedPollingIntervalInSecs = 1;
        public int InstanceId = -1;
        public int ServersHighestMNo = -1;
        public string ServerStatus = "";
        public string WindowHeader = "";
        public string RootObjectStatus = "";
        public int AsyncQueueCount = -1;
        public int MarkersForActionsRunning = -1;

        public AppInfo(ViewData viewData)
        {
            this.ViewData = viewData;
        }

        public void ServerUpdateCommand_AppInfo(ServerUpdateCommand_AppInfo appInfo)
        {
            isDirty = appInfo.IsDirty;
            ServerQueueLength = appInfo.ServerQueueLength;
            MessagesReceivedFromClient = appInfo.MessagesReceivedFromClient;
            SuggestedPollingIntervalInSecs = appInfo.SuggestCallbackInSecs;
            NumVmsInApp = appInfo.NumVmsInApp;
            InstanceId = appInfo.InstanceId;
            ServersHighestMNo = appInfo.ServersHighestMNo;
            ServerStatus = appInfo.ServerStatus;
            // PageTitleChanged is called only when the header text differs, so a poll that repeats
            // the same header causes no title update.
            if(WindowHeader!= appInfo.WindowHeader)
            {
                WindowHeader=appInfo.WindowHeader;
                TheClientSingleton.GetClientSingleton().PageTitleChanged(ViewData);
            }

            WindowHeader = appInfo.WindowHeader;
            MNo = appInfo.MNo;
            RootObjectStatus = appInfo.RootObjectStatus;
            AsyncQueueCount = appInfo.AsyncQueueCount;
            MarkersForActionsRunning = appInfo.MarkersForActionsRunning;
            ServerInfoText = appInfo.ServerInfoText;
            Debugmode = appInfo.Debugmode;
            Error = appInfo.Error;
            // The notification comes with every command whose Error is true, not only when the
            // flag first turns on, so repeated error polls repeat it.
            if (appInfo.Error)
            {
                TheClientSingleton.GetClientSingleton().BringUpNotification("Server error: "+ appInfo.ServerInfoText, "error");
            }
            LostContext = appInfo.LostContext;
            ServerAliveAt = appInfo.ServerAliveAt;
            // An empty name list leaves the previous global actions and their timestamp untouched;
            // otherwise all three lists are replaced, stamped with local time and invalidated.
            if (appInfo.GlobalActionEorVName.Count>0)
            {

                ViewData.StreamingAppClient.GlobalActionEorVName = appInfo.GlobalActionEorVName;
                ViewData.StreamingAppClient.GlobalActionEorVEnable = appInfo.GlobalActionEorVEnable;
                ViewData.StreamingAppClient.GlobalActionEorVVisible = appInfo.GlobalActionEorVVisible;
                ViewData.StreamingAppClient.GlobalActionUpdated = DateTime.Now;
                ViewData.StreamingAppClient.GlobalActionsInvalidated();
            }
            else
            {
                
            }
        }

        

        
    }
}
