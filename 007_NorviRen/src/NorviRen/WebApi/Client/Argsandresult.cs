/*
 * Defines the request and result messages for the web API calls, all deriving from one empty base
 * class. Each operation has an _Args class for what the client sends and a _Result class for what
 * comes back. Apart from Login, the pairs in the first namespace block have fields that match the
 * parameters and out values of the IPersistenceMapper members in PersistenceMapperWEBAPIClient.
 * The second block adds pairs for model submission, server-side job updates and admin database
 * transfer. Every class is marked both [Serializable] and [DataContract], and for the data
 * contract serializer only [DataMember] fields and properties travel.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Framework;

namespace NorviRen.WebApi.Client
{
    /// <summary>
    /// The KnownType list lets the data contract serializer accept any of the ten listed
    /// Args/Result pairs where a WebApiArgsAndResultBase is declared. It covers the login and
    /// persistence pairs only, not the classes in the second namespace block.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(Login_Args))]
    [KnownType(typeof(Login_Result))]
    [KnownType(typeof(CurrentSyncVersion_Args))]
    [KnownType(typeof(CurrentSyncVersion_Result))]
    [KnownType(typeof(Fetch_Args))]
    [KnownType(typeof(Fetch_Result))]
    [KnownType(typeof(FetchIDListWithCondition_Args))]
    [KnownType(typeof(FetchIDListWithCondition_Result))]
    [KnownType(typeof(GetChangesSince_Args))]
    [KnownType(typeof(GetChangesSince_Result))]
    [KnownType(typeof(SupportsSync_Args))]
    [KnownType(typeof(SupportsSync_Result))]
    [KnownType(typeof(TimeForVersion_Args))]
    [KnownType(typeof(TimeForVersion_Result))]
    [KnownType(typeof(Update_Args))]
    [KnownType(typeof(Update_Result))]
    [KnownType(typeof(VersionForTime_Args))]
    [KnownType(typeof(VersionForTime_Result))]
    [KnownType(typeof(FetchDataBlockWithCondition_Args))]
    [KnownType(typeof(FetchDataBlockWithCondition_Result))]
    public class WebApiArgsAndResultBase
    {
    }

    /// <summary>
    /// Both credentials travel as plain string fields of the message; Login_Result answers with one
    /// string.
    /// </summary>
    [Serializable]
    [DataContract]
    public class Login_Args : WebApiArgsAndResultBase
    {
        [DataMember]
        public string User;
        [DataMember]
        public string Password;
    }

    [Serializable]
    [DataContract]
    public class Login_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public string Result;
    }

    /// <summary>
    /// Has no members, so the call itself is the whole request; SupportsSync_Args works the same
    /// way.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CurrentSyncVersion_Args : WebApiArgsAndResultBase
    {

    }

    [Serializable]
    [DataContract]
    public class CurrentSyncVersion_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public SyncVersion SyncVersion;
    }

    [Serializable]
    [DataContract]
    public class Fetch_Args : WebApiArgsAndResultBase
    {
        /// <summary>
        /// IdList and MemberIdList start empty rather than null on instances built with new. A
        /// deserializer that bypasses constructors, as the data contract serializer does, leaves
        /// them null when the incoming data omits them.
        /// </summary>
        [DataMember]
        public ObjectIdList IdList = new ObjectIdList();
        [DataMember]
        public int[] MemberIdList = new int[] { };
        [DataMember]
        public FetchStrategy FetchStrategy;
    }

    [Serializable]
    [DataContract]
    public class Fetch_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public Datablock Datablock;
    }

    [Serializable]
    [DataContract]
    public class FetchIDListWithCondition_Args : WebApiArgsAndResultBase
    {
        /// <summary>
        /// Condition, MaxResults and Offset mirror the condition, maxResults and offset arguments
        /// of the mapper's FetchIDListWithCondition.
        /// </summary>
        [DataMember]
        public AbstractCondition Condition;
        [DataMember]
        public int MaxResults;
        [DataMember]
        public int Offset;
    }

    [Serializable]
    [DataContract]
    public class FetchIDListWithCondition_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public ObjectIdList Result = new ObjectIdList();
    }

    [Serializable]
    [DataContract]
    public class GetChangesSince_Args : WebApiArgsAndResultBase
    {
        [DataMember]
        public SyncVersion SyncVersion;
        /// <summary>
        /// Typed as IEnumerable but initialised with a List, so a fresh instance carries an empty
        /// exclusion set; the mapper's SyncVersion[] parameter also fits this type.
        /// </summary>
        [DataMember]
        public IEnumerable<SyncVersion> ExcludeList = new List<SyncVersion>();
    }

    [Serializable]
    [DataContract]
    public class GetChangesSince_Result : WebApiArgsAndResultBase
    {
        /// <summary>
        /// LastSyncVersion comes back beside Changes, matching the mapper's two out values for
        /// GetChangesSince.
        /// </summary>
        [DataMember]
        public SyncVersion LastSyncVersion;
        [DataMember]
        public DBChangeCollection Changes = new DBChangeCollection();
    }

    [Serializable]
    [DataContract]
    public class SupportsSync_Args : WebApiArgsAndResultBase
    {
    }

    [Serializable]
    [DataContract]
    public class SupportsSync_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public bool SupportsSync;
    }

    [Serializable]
    [DataContract]
    public class TimeForVersion_Args : WebApiArgsAndResultBase
    {
        /// <summary>
        /// An int version goes in and a DateTime comes out; VersionForTime_Args and
        /// VersionForTime_Result form the inverse pair.
        /// </summary>
        [DataMember]
        public int Version;
    }

    [Serializable]
    [DataContract]
    public class TimeForVersion_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public DateTime TimeForVersion;
    }

    [Serializable]
    [DataContract]
    public class Update_Args : WebApiArgsAndResultBase
    {
        [DataMember]
        public Datablock Datablock;
        [DataMember]
        public UpdatePrecondition Precondition;
    }

    [Serializable]
    [DataContract]
    public class Update_Result : WebApiArgsAndResultBase
    {
        /// <summary>
        /// Update_Result holds all four out values of the mapper's Update; TranslationList starts
        /// empty on construction.
        /// </summary>
        [DataMember]
        public IdTranslationList TranslationList = new IdTranslationList();
        [DataMember]
        public int Version;
        [DataMember]
        public SyncVersion SyncVersion;
        [DataMember]
        public UpdateResult Result;
    }

    [Serializable]
    [DataContract]
    public class VersionForTime_Args : WebApiArgsAndResultBase
    {
        [DataMember]
        public DateTime ClockTime;
    }

    [Serializable]
    [DataContract]
    public class VersionForTime_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public int Version;
    }

    [Serializable]
    [DataContract]
    public class FetchDataBlockWithCondition_Args : WebApiArgsAndResultBase
    {
        /// <summary>
        /// Same paging fields as FetchIDListWithCondition_Args, but the result is a whole Datablock
        /// instead of an id list.
        /// </summary>
        [DataMember]
        public AbstractCondition Condition;
        [DataMember]
        public int MaxResults;
        [DataMember]
        public int Offset;
    }

    [Serializable]
    [DataContract]
    public class FetchDataBlockWithCondition_Result : WebApiArgsAndResultBase
    {
        [DataMember]
        public Datablock Result;
    }

}


namespace NorviRen.WebApi.Client
{
    /// <summary>
    /// The second group uses auto-properties instead of public fields.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SubmitNewModelArgs : WebApiArgsAndResultBase
    {
        /// <summary>
        /// The payload travels as one byte array inside the message, so its length sets the size of
        /// the request.
        /// </summary>
        [DataMember]
        public byte[] Modlrcontent { get; set; }
        [DataMember]
        public string AppSlot { get; set; }
        [DataMember]
        public bool AutomatedDeploy { get; set; }
        [DataMember]
        public string TwoFactorUploadCode { get; set; }
    }
    [Serializable]
    [DataContract]

    public class SubmitNewModelResult : WebApiArgsAndResultBase
    {
        [DataMember]
        public string Result { get; set; }
    }




    [Serializable]
    [DataContract]
    public class UpdateServerSideJobsArgs : WebApiArgsAndResultBase
    {
        [DataMember]
        public string AppSlot { get; set; }
        /// <summary>
        /// Each ServerSideJobDefinition can leave Blocking or CachedAndAutoUpdated unset through
        /// its nullable flags.
        /// </summary>
        [DataMember]
        public AppCompleteGeneric.ServerSideJobDefinition[] Jobs { get; set; }

    }
    [Serializable]
    [DataContract]

    public class UpdateServerSideJobsResult : WebApiArgsAndResultBase
    {
        [DataMember]
        public string Result { get; set; }
    }

    [Serializable]
    [DataContract]
    public class InjectAdminDBArgs : WebApiArgsAndResultBase
    {
        /// <summary>
        /// The whole database travels as one byte array; InjectAdminDBResult answers with one
        /// string.
        /// </summary>
        [DataMember]
        public byte[] Newdb { get; set; }

    }
    [Serializable]
    [DataContract]

    public class InjectAdminDBResult : WebApiArgsAndResultBase
    {
        [DataMember]
        public string Result { get; set; }
    }


    [Serializable]
    [DataContract]
    public class ExtractAdminDBCopyArgs : WebApiArgsAndResultBase
    {
        /// <summary>
        /// The only member, so the request carries no other input.
        /// </summary>
        [DataMember]
        public string Dummy { get; set; }

    }
    [Serializable]
    [DataContract]

    public class ExtractAdminDBCopyResult : WebApiArgsAndResultBase
    {
        [DataMember]
        public string Info { get; set; }
        /// <summary>
        /// The copy comes back as a byte array beside the Info string.
        /// </summary>
        [DataMember]
        public byte[] DownloadedDB { get; set; }
    }

}
