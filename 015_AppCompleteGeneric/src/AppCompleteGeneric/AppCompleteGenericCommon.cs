/*
 * Data contracts for a sync-block request and its reply, both built on the web API args/result
 * base type, plus an enumeration of server modes.
 */
using System;
using System.Collections.Concurrent;
using System.Linq.Expressions;
using Eco.Handles;
using Eco.ModelLayer;
using System.Runtime.Serialization;
using System.Net.WebSockets;
using System.Security.Principal;

namespace AppCompleteGeneric {
    [DataContract]
    public class NorviRenSyncBlockArgs : NorviRen.WebApi.Client.WebApiArgsAndResultBase {
         [DataMember]
         public string Appslot { get; set; }
         [DataMember]
         public Int32 CursorVersionId { get; set; }
		 public NorviRenSyncBlockArgs() {
		 }
	}

	[DataContract]
	public class NorviRenSyncBlockResult : NorviRen.WebApi.Client.WebApiArgsAndResultBase {
         /// <summary>
         /// Only members marked DataMember are serialized under DataContract, so a new property
         /// must carry the attribute to be sent or received.
         /// </summary>
         [DataMember]
         public NorviRenSyncBlock[] Blocks { get; set; }
         [DataMember]
         public Boolean ThereAreMoreBlocks { get; set; }
		 public NorviRenSyncBlockResult() {
		 }
	}

	public enum ServerMode { 
	   		/// <summary>
	   		/// Normal is 0, so a ServerMode field that is never set reads as Normal.
	   		/// </summary>
	   		Normal=0,
	   		Master=1,
	   		ReadOnlySlave=2,
	   		ReadWriteSlave=3,
	   		HistorySlave=4,
	}
}

namespace AppCompleteGenericCommon {
}


#pragma warning restore 1591
