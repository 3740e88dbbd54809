/*
 * Event payload carrying the settings for one email to send.
 */
using System;

namespace NorviRen.NorviRenServer
{
    public class EmailArgs : EventArgs
    {
        public EmailSettings EmailSettings;
    }
}
