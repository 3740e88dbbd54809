/*
 * Carries one server-side job setting as a data contract of four strings, two ints and two
 * nullable flags; UpdateServerSideJobsArgs sends an array of these for an app slot.
 */
using System.Runtime.Serialization;

namespace AppCompleteGeneric
{
    [DataContract]
    public class ServerSideJobDefinition
    {
        [DataMember]
        public string ViewModelName { get; set; }
        [DataMember]
        public string SelectOcl { get; set; }
        [DataMember]
        public int Interval { get; set; }
        [DataMember]
        public int MaxItemsPerBatch { get; set; }
        [DataMember]
        public string PreEAL { get; set; }
        [DataMember]
        public string Variables { get; set; }
        /// <summary>
        /// Nullable, so an unset flag stays distinct from false on the wire.
        /// </summary>
        [DataMember]
        public bool? Blocking { get; set; }
        [DataMember]
        public bool? CachedAndAutoUpdated { get; set; }

    }

}
