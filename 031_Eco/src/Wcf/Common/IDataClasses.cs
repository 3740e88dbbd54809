/*
 * Defines two serializable WCF result records: one pairs a change collection with a sync version,
 * the other carries an id translation list, an integer version, a sync version and an update
 * result.
 */
using Eco.DataRepresentation;
using Eco.Persistence;
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Eco.Wcf.Common
{
    [Serializable, DataContract]
    public class ResultFromGetChanges
    {
        [DataMember]
        public DBChangeCollection changes { get; set; }
        [DataMember]
        public SyncVersion lastSyncVersion { get; set; }
    }

    [Serializable, DataContract]
    public class ResultFromEndUpdate
    {
        /// <summary>
        /// The data contract serializer sends only members marked DataMember, so a property added
        /// without it is dropped on the wire.
        /// </summary>
        [DataMember]
        public IdTranslationList translationList { get; set; }
        [DataMember]
        public int version { get; set; }
        [DataMember]
        public SyncVersion syncVersion { get; set; }

        [DataMember]
        public UpdateResult updateResult { get; set; }
    }
}
