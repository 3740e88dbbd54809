/*
 * Implements the Eco IPersistenceMapper contract on the client by forwarding each persistence call
 * to a WEBAPIProxy, and defines the data-contract request and response types exchanged with the
 * server. Every interface member follows the same loop: create a RetryInfo, call EnsureProxy to
 * get a usable proxy, invoke the proxy, and on an exception ask RetryInfo whether to try again or
 * rethrow. The proxy field is the shared state: GetPersistenceMapper connects it lazily, the
 * Faulted handler and EnsureProxy discard it, and the next attempt reconnects. Each Args/Result
 * class carries the inputs or outputs of one operation and derives from WebApiArgsAndResultBase.
 */
using System;
using System.Collections.Generic;
using Eco.Persistence;
using Eco.DataRepresentation;
using Eco.UmlRt;
using Eco.Services;
using System.Threading;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Runtime.Serialization;
using System.Net.Http;

namespace NorviRen.WebApi.Client
{
  /// <summary>
  /// Hands itself out as the mapper and keeps a single proxy for all calls; Uri and the credential
  /// properties are plain settings with no logic here, and this instance is passed to every new
  /// proxy.
  /// </summary>
  [ToolboxBitmap(typeof(PersistenceMapperWEBAPIClient), "NorviRen.Handles.netStandard.Resources.PersistenceMapperWEBAPIClient.bmp")]
  [ToolboxItem(true)]
  public class PersistenceMapperWEBAPIClient : PersistenceMapper, IPersistenceMapper
  {
    /// <summary>
    /// Overwritten from the type system service on every GetPersistenceMapper call.
    /// </summary>
    IEcoTypeSystem typeSystem;
    /// <summary>
    /// Null means not connected; every operation rebuilds it through EnsureProxy before use.
    /// </summary>
    WEBAPIProxy proxy;

    public string Uri { get; set; }
    public string ServerUserName { get; set; }
    public string ServerPassword { get; set; }

    public PersistenceMapperWEBAPIClient()
    {
      // ServicePointManager settings are process-wide, so constructing any instance changes the
      // allowed TLS protocol set for all connections it governs in the process, not only this
      // mapper's.
      ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
    }

    /// <summary>
    /// Always returns this same object, so all callers share one proxy; a connection is made only
    /// on the first call or after the proxy was discarded, while later calls just refresh the type
    /// system reference.
    /// </summary>
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      typeSystem = typeSystemService.TypeSystem;
      if (proxy == null)
        Connect(); //If not connected , connect at instantiation
      return this;
    }

    /// <summary>
    /// Nothing to release, because GetPersistenceMapper hands out this object itself rather than a
    /// pooled mapper.
    /// </summary>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
    }

    /// <summary>
    /// Replaces any existing proxy unconditionally; the Faulted subscription lets the proxy report
    /// a broken connection so it gets dropped.
    /// </summary>
    public void Connect()
    {
      proxy = new WEBAPIProxy(this);
      proxy.Faulted += proxy_Faulted;
    }

    /// <summary>
    /// Null until a proxy exists, for example before the first GetPersistenceMapper call or right
    /// after a fault.
    /// </summary>
    public HttpClient UsedHttpClient
    {
      get
      {
        if (proxy == null)
          return null;
        return proxy.UsedHttpClient;
      }
    }

    /// <summary>
    /// Only aborts and forgets the proxy; reconnecting is left to the next operation's EnsureProxy.
    /// </summary>
    void proxy_Faulted(object sender, EventArgs e)
    {
      if (proxy != null)
      {
        proxy.Abort();
        proxy = null;
      }
    }

    /// <summary>
    /// Runs at the start of every attempt: a proxy whose SeemsOk check fails is dropped and a fresh
    /// one created, so a retry after an exception gets a new connection when the old one looks
    /// broken.
    /// </summary>
    void EnsureProxy()
    {
      if (proxy != null)
        if (!proxy.SeemsOk())
          proxy = null;
      if (proxy == null)
        Connect();
    }

    /// <summary>
    /// Attempt limit read by RetryInfo.GiveUp; both this and the time limit must still hold for
    /// another attempt.
    /// </summary>
    private int _FailedConnectionRetryTimes = 3;
    public int FailedConnectionRetryTimes
    {
      get { return _FailedConnectionRetryTimes; }
      set { _FailedConnectionRetryTimes = value; }
    }
    private int _FailedConnectionRetryMaxSeconds = 20;
    public int FailedConnectionRetryMaxSeconds
    {
      get
      {
        return _FailedConnectionRetryMaxSeconds;
      }
      set
      {
        _FailedConnectionRetryMaxSeconds = value;
      }
    }



    /// <summary>
    /// Per-call retry state; each operation creates a new one, so the count and time window start
    /// when the call begins.
    /// </summary>
    internal class RetryInfo
    {
      PersistenceMapperWEBAPIClient _cli;
      internal DateTime Time;
      internal int LoopCount = 0;
      internal RetryInfo(PersistenceMapperWEBAPIClient cli)
      {
        _cli = cli;
        // Elapsed time uses the local clock, so changing the system time shifts the window.
        Time = DateTime.Now;
      }
      /// <summary>
      /// Returns false after sleeping 200 ms and counting while LoopCount is at most
      /// FailedConnectionRetryTimes and less than FailedConnectionRetryMaxSeconds have passed. With
      /// the defaults 3 and 20, counts 0, 1, 2 and 3 allow retries, so a call failing every time
      /// makes five attempts with about 0.8 s of sleep, then rethrows. A count of 0 still allows
      /// one retry; a time limit of 0 allows none.
      /// </summary>
      internal bool GiveUp()
      {
        if (LoopCount <= _cli.FailedConnectionRetryTimes && DateTime.Now - Time < TimeSpan.FromSeconds(_cli.FailedConnectionRetryMaxSeconds))
        {
          Thread.Sleep(200);
          LoopCount++;
          return false;
        }
        else
          return true;
      }
    }

    #region IPersistenceMapper Members

    /// <summary>
    /// Any exception, including one from EnsureProxy, loops back to reconnect and retry; once
    /// GiveUp returns true, the bare throw rethrows the last exception with its stack trace intact.
    /// </summary>
    SyncVersion IPersistenceMapper.CurrentSyncVersion
    {
      get
      {
        RetryInfo retryInfo = new RetryInfo(this);
        while (true)
        {
          try
          {
            EnsureProxy();
            return proxy.CurrentSyncVersion();
          }
          catch
          {
            if (retryInfo.GiveUp())
              throw;
          }
        }
      }
    }

    /// <summary>
    /// Each attempt resends the whole fetch, so the out value always comes from the last successful
    /// proxy call.
    /// </summary>
    void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, Eco.Framework.FetchStrategy fetchStrategy)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
          proxy.Fetch(idList, memberIdList, fetchStrategy, out datablock);
          break;
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
        }
      }
    }

    void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
          proxy.FetchIDListWithCondition(condition, maxResults, offset, out result);
          break;
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
        }
      }
    }

    void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
          proxy.GetChangesSince(syncVersion, excludeList, out changes, out lastSyncVersion);
          break;
        }
        catch (Exception e)
        {
          // A message containing the restart marker is never retried: the time is recorded in
          // NorviRenServerHasAdvisedRestartOfClient and the exception goes straight to the caller.
          if (e.Message.Contains("##RESTART-CLIENT##"))
          {
            NorviRenServerHasAdvisedRestartOfClient = System.DateTime.Now;
            throw;
          }
          // A canceled task inside the exception is treated as a timeout; if the retry budget is
          // used up at this check, the caller gets a new exception with a timeout message instead
          // of the original one.
          if (e.InnerException != null)
            if (e.InnerException.Message == "A Task was canceled.")
            {
              if (retryInfo.GiveUp())
                throw new Exception("Server not responding - request timed out");
            }
          if (retryInfo.GiveUp())
            throw;
        }
      }
    }

    bool IPersistenceMapper.SupportsSync
    {
      get
      {
        RetryInfo retryInfo = new RetryInfo(this);
        while (true)
        {
          try
          {
            EnsureProxy();
            return proxy.SupportsSync();
          }
          catch
          {
            if (retryInfo.GiveUp())
              throw;
          }
        }
      }
    }
    /// <summary>
    /// Stays at DateTime.MinValue until GetChangesSince sees the restart marker, so a later value
    /// shows the server asked for a restart.
    /// </summary>
    public DateTime NorviRenServerHasAdvisedRestartOfClient { get; private set; }

    void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
          clockTime = proxy.TimeForVersion(version);
          break;
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
        }
      }
    }

    /// <summary>
    /// Only obtaining the proxy is retried; once proxy.Update runs, any exception from it
    /// propagates at once, so one call sends the update at most once.
    /// </summary>
    void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
          // Skips the update and goes back to EnsureProxy for another attempt.
          continue;
        }
        proxy.Update(datablock, precondition, out translationList, out version, out syncVersion, out result);
        break;
      }
    }

    void IPersistenceMapper.VersionForTime(DateTime clockTime, out int version)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
          proxy.VersionForTime(clockTime, out version);
          break;
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
        }
      }
    }

    /// <summary>
    /// Same retry loop as FetchIDListWithCondition, but the proxy returns a Datablock instead of an
    /// id list.
    /// </summary>
    void IPersistenceMapper.FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          EnsureProxy();
          proxy.FetchDataBlockWithCondition(condition, maxResults, offset, out result);
          break;
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
        }
      }
    }

    #endregion
  }

  /// <summary>
  /// KnownType lets DataContractSerializer accept each listed subclass wherever
  /// WebApiArgsAndResultBase is the declared type; the list covers the login and persistence
  /// Args/Result pairs.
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
  /// Each class is one message body: an _Args type holds a request's inputs and the matching
  /// _Result its outputs, mirroring the parameters of the IPersistenceMapper member of the same
  /// name where one exists.
  /// </summary>
  [Serializable]
  [DataContract]
  public class Login_Args : WebApiArgsAndResultBase
  {
    [DataMember]
    public String User;
    [DataMember]
    public String Password;
  }
  [Serializable]
  [DataContract]
  public class Login_Result : WebApiArgsAndResultBase
  {
    [DataMember]
    public String Result;
  }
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
    [DataMember]
    public Eco.Framework.FetchStrategy FetchStrategy;
    /// <summary>
    /// These initializers run only for objects built in code; DataContractSerializer does not run
    /// field initializers when deserializing, so a received instance can still hold null if the
    /// member was absent.
    /// </summary>
    [DataMember]
    public ObjectIdList IdList = new ObjectIdList();
    [DataMember]
    public int[] MemberIdList = new int[0];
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
    /// <summary>
    /// Same initializer caveat as in Fetch_Args applies to received results.
    /// </summary>
    [DataMember]
    public ObjectIdList Result = new ObjectIdList();
  }
  [Serializable]
  [DataContract]

  public class GetChangesSince_Args : WebApiArgsAndResultBase
  {
    [DataMember]
    public SyncVersion SyncVersion;
    [DataMember]
    public IEnumerable<SyncVersion> ExcludeList = new List<SyncVersion>();
  }
  [Serializable]
  [DataContract]

  public class GetChangesSince_Result : WebApiArgsAndResultBase
  {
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
    [DataMember]
    public int Version;
    [DataMember]
    public SyncVersion SyncVersion;
    [DataMember]
    public UpdateResult Result;
    /// <summary>
    /// Holds id translations from the server; like the other initialized members, a deserialized
    /// instance may carry null.
    /// </summary>
    [DataMember]
    public IdTranslationList TranslationList = new IdTranslationList();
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



  /// <summary>
  /// The remaining pairs derive from the base class but are not among its KnownType entries.
  /// </summary>
  [Serializable]
  [DataContract]
  public class SubmitNewModelArgs : WebApiArgsAndResultBase
  {
    [DataMember] public byte[] Modlrcontent { get; set; }
    [DataMember] public string AppSlot { get; set; }

    [DataMember] public bool AutomatedDeploy { get; set; }
    [DataMember] public string TwoFactorUploadCode { get; set; }
  }

  [Serializable]
  [DataContract]
  public class SubmitNewModelResult : WebApiArgsAndResultBase
  {
    [DataMember] public string Result { get; set; }
  }

  [Serializable]
  [DataContract]
  public class UpdateServerSideJobsArgs : WebApiArgsAndResultBase
  {
    [DataMember] public string AppSlot { get; set; }
    /// <summary>
    /// A null array is serialized as null, not as an empty list, so the receiver must handle both.
    /// </summary>
    [DataMember] public AppCompleteGeneric.ServerSideJobDefinition[] Jobs { get; set; }
  }

  [Serializable]
  [DataContract]
  public class UpdateServerSideJobsResult : WebApiArgsAndResultBase
  {
    [DataMember] public string Result { get; set; }
  }

  [Serializable]
  [DataContract]
  public class InjectAdminDBArgs : WebApiArgsAndResultBase
  {
    [DataMember] public byte[] Newdb { get; set; }
  }

  [Serializable]
  [DataContract]
  public class InjectAdminDBResult : WebApiArgsAndResultBase
  {
    [DataMember] public string Result { get; set; }
  }


  [Serializable]
  [DataContract]
  public class ExtractAdminDBCopyArgs : WebApiArgsAndResultBase
  {
    [DataMember] public string Dummy { get; set; }
  }

  [Serializable]
  [DataContract]
  public class ExtractAdminDBCopyResult : WebApiArgsAndResultBase
  {
    [DataMember] public string Info { get; set; }
    /// <summary>
    /// The whole payload travels as one byte array inside a single message, with no chunking.
    /// </summary>
    [DataMember] public byte[] DownloadedDB { get; set; }
  }
}
