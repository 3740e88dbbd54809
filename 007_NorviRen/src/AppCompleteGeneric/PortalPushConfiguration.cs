/*
 * Serializable data contract holding two strings, portal settings and a signature, with no logic.
 */
using System.Runtime.Serialization;

namespace AppCompleteGeneric
{
    [DataContract]
    public class PortalPushConfiguration
    {
        [DataMember]
        public string PortalSettings { get; set; }
        [DataMember]
        public string PortalSignatureOfSettings { get; set; }
    }
}
