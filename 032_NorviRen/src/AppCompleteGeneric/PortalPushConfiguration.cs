/*
 * Carries two string properties through DataContract serialization; only members marked DataMember
 * get serialized.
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
