/*
 * Plain container for an outgoing mail: server host, port, password and SSL flag, the sender
 * address with separate login and display names, recipients including Cc and Bcc, subject, body
 * and attachments. Attachments is a view-model association settable only inside this assembly.
 */
using Eco.ViewModel.Runtime;
namespace NorviRen.NorviRenServer
{
    public class EmailSettings
    {
        public string Host { get; set; }
        public int HostPort { get; set; }
        public string HostPwd { get; set; }
        public bool HostSsl { get; set; }
        public string From { get; set; }
        public string FromToUseAsLogin { get; set; }
        public string FromPresentation { get; set; }
        public string To { get; set; }
        public string Bcc { get; set; }
        public string Cc { get; set; }
        public string ToPresentation { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool UseDefaultCredentials { get; set; }
        public VMManyAssociation Attachments { get; internal set; }
    }
}
