/*
 * Data-contract message with two settings strings and a restart flag, all marked as DataMember so
 * DataContractSerializer includes them.
 */
using System.Runtime.Serialization;

namespace TurnkeyInterfaces
{
    [DataContract]
    public class PortalPushMessage
    {
        [DataMember]
        public string PortalSignatureOfSettings;

        [DataMember]
        public string PortalSuggestsSettings;

        [DataMember]
        public bool PortalSuggestsRestart;
    }
}
