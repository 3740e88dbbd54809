using System;
using System.Net;
using System.ServiceModel;
using System.Xml;
using System.ServiceModel.Channels;
using System.Drawing;
using System.ComponentModel;
using Eco.UmlRt;
using Eco.Persistence;
using Eco.Framework;
using Eco.DataRepresentation;
using Eco.Services;
using Eco.Wcf.Common;

namespace Eco.Wcf.Client
{
  public class WCFFactoryCreatedArgs : EventArgs
  {
    public ChannelFactory<IPersistenceMapperWCF> Factory;
  }
  public class WCFProvideBindingArgs : EventArgs
  {
    public Binding BindingToUse;
  }
  /// <summary>
  ///  A PersistenceMapper client class for using WCF as the transport mechanism
  /// </summary>
  [ToolboxBitmap(typeof(PersistenceMapperWCFClient))]
  [ToolboxItem(true)]
  public class PersistenceMapperWCFClient : PersistenceMapper, IPersistenceMapper
  {
    /// <summary>
    /// A callback for creation of the WCF factory, so you can do special stuff to manipulate it further.
    /// </summary>
    public event EventHandler<WCFFactoryCreatedArgs> WCFFactoryCreated;

    /// <summary>
    /// This event is triggered if you have set EndPointConfigurationName == null, and wish to 
    /// manipulate the machinery further.
    /// </summary>
    public event EventHandler<WCFProvideBindingArgs> WCFProvideBinding;

    private IEcoTypeSystem typeSystem;

    /// <summary>
    /// Set to null whenever the channel faults or looks unusable, which makes EnsureProxy reconnect
    /// on the next call.
    /// </summary>
    private WFCWrapProxyAndActSync proxy;

    /// <summary>
    /// The scheme://host:port/PersistenceMapperService
    /// </summary>
    public string Uri { get; set; }

    public long MaxReceivedMessageSize { get; set; }

    /// <summary>
    /// When this is set, all the WCF settings, binding type, and enpoint address is read from
    /// the config file (app.config or web.config)
    /// </summary>
    [Description("When this is set, all the WCF settings, binding type, and enpoint address is read from the config file (app.config or web.config)")]
    public string EndpointConfigurationName { get; set; }

    /// <summary>
    /// Set to None if you do not have server login, or use Basic if you do
    /// </summary>
    [Description("Set to None if you do not have server login, or use Basic if you do")]
    public HttpClientCredentialType ClientCredentialType { get; set; }

    public string WCFServerUserName { get; set; }

    public string WCFServerPassword { get; set; }

    /// <summary>
    /// When true WSHttpBinding is used, else BasicHttpBinding
    /// </summary>
    [Description("When true WSHttpBinding is used, else BasicHttpBinding")]
    public bool UseWSHttp { get; set; }

    /// <summary>
    /// Together with the next field, these are the defaults for the retry limits that RetryInfo
    /// reads.
    /// </summary>
    private int _FailedConnectionRetryTimes = 3;
    private int _FailedConnectionRetryMaxSeconds = 20;

    /// <summary>
    /// A PersistenceMapper client class for using WCF as the transport mechanism
    /// </summary>
    public PersistenceMapperWCFClient()
    {
      Uri = "http://localhost:8000/PMP";
      // Equal to Int32.MaxValue, the largest message the client will accept by default.
      MaxReceivedMessageSize = 2147483647;
      // Forces TLS 1.2 process-wide unless the OS default is already selected; this changes every
      // connection in the process, not just this one.
      if (System.Net.ServicePointManager.SecurityProtocol != SecurityProtocolType.SystemDefault)
        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
    }

    /// <summary>
    /// Retrieves the PersistenceMapperWCFClient that has been constructed by the .config creation
    /// </summary>
    /// <param name="typeSystemService">Eco ITypeSystemService</param>
    /// <returns>A .NET application .config created PersitenceMapperWCFClient</returns>
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      this.typeSystem = typeSystemService.TypeSystem;
      // Connects only once; later calls reuse the existing proxy.
      if (proxy == null) Connect();
      return this;
    }

    /// <summary>
    /// Called when client code has finished using the persistence mapper. This mapper still has
    /// no dispose pattern for the user, but this gives us an idea of how long we use it.
    /// </summary>
    /// <param name="persistenceMapper"></param>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
      // do nothing in this case, the config file system is read by constructor and so there is no need to ReturnObject
      // we should keep the match between Get and Return in case future change is needed.
    }

    /// <summary>
    /// Call this to have the valuesfrom your code (PersistenceMapperWCPClient()) or the .config read into the WCF machinery
    /// and then create the proxy that comes back when the server invokes existing methods.
    /// </summary>
    public void Connect()
    {
      ChannelFactory<IPersistenceMapperWCF> pmWCFProxy;

      // A named endpoint takes the binding from the config file, and the Uri property is used only
      // when that entry has no address.
      if (!string.IsNullOrEmpty(EndpointConfigurationName))
      {
        pmWCFProxy = new ChannelFactory<IPersistenceMapperWCF>(EndpointConfigurationName);
        if (pmWCFProxy.Endpoint != null && pmWCFProxy.Endpoint.Address == null)
        {
          // We have an EndpointConfigurationName but the endpoint has no address specified, probably
          // the entry in app.config was not filled with address info
          EndpointAddress ea = new EndpointAddress(new Uri(this.Uri));
          pmWCFProxy.Endpoint.Address = ea;
        }
        // otherwise let WCF sort out the config
      }
      else
      {
        WCFProvideBindingArgs wcfp = new WCFProvideBindingArgs();
        // Subscribers may supply a ready binding; when none is given, a default binding is built
        // below.
        if (WCFProvideBinding != null)
        {
          WCFProvideBinding(this, wcfp);
        }

        if (wcfp.BindingToUse == null)
        {
          Binding b;
          //we have not found anything in the App.config file, and no external binding has been provided, so we roll our own

          bool tlsSite = this.Uri.ToLower().Contains("https:");
          if (this.UseWSHttp)
          {
            WSHttpBinding binding = new WSHttpBinding();
            binding.MaxReceivedMessageSize = this.MaxReceivedMessageSize;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            // A pool size of zero means message buffers are not pooled.
            binding.MaxBufferPoolSize = 0;
            if (tlsSite)
            {
              // WS over TLS sends the user name and password in the message, protected by the
              // transport.
              binding.Security.Mode = SecurityMode.TransportWithMessageCredential;
              binding.Security.Message.ClientCredentialType = MessageCredentialType.UserName;
            }
            binding.Security.Transport.ClientCredentialType = this.ClientCredentialType;
            b = binding;
          }
          else
          {
            BasicHttpBinding binding = new BasicHttpBinding();
            binding.MaxReceivedMessageSize = this.MaxReceivedMessageSize;
            binding.ReaderQuotas = XmlDictionaryReaderQuotas.Max;
            // Buffered transfer needs the buffer as large as the largest message; Int32.MaxValue is
            // the largest buffer this property allows.
            binding.MaxBufferSize = (int)Math.Min(this.MaxReceivedMessageSize, Int32.MaxValue);
            binding.MaxBufferPoolSize = 0;
            binding.Security.Transport.ClientCredentialType = this.ClientCredentialType;
            if (tlsSite)
              binding.Security.Mode = BasicHttpSecurityMode.Transport;
            b = binding;
          }
          // Each send may take up to three minutes before it times out.
          b.SendTimeout = new TimeSpan(0, 3, 0);
          wcfp.BindingToUse = b;
        }
        EndpointAddress address = new EndpointAddress(new Uri(this.Uri));

        pmWCFProxy = new ChannelFactory<IPersistenceMapperWCF>(wcfp.BindingToUse, address);
        // These credentials are applied only on the code-built path; the config-file path leaves
        // credentials as the config sets them.
        pmWCFProxy.Credentials.UserName.UserName = this.WCFServerUserName;
        pmWCFProxy.Credentials.UserName.Password = this.WCFServerPassword;
      }

      // Must run before the channel is created so the custom serializer behaviour is applied to
      // the contract.
      EcoWCFPMapperSerializerOperationBehaviour.SetDataContractSerializerBehavior(pmWCFProxy.Endpoint.Contract);
      // This is the callback that may make isues in NorviRen if something in the future drops use of this provider
      if (WCFFactoryCreated != null)
      {
        // Raised before CreateChannel so subscribers can still change the factory.
        WCFFactoryCreated(this, new WCFFactoryCreatedArgs() { Factory = pmWCFProxy });
      }

      proxy = new WFCWrapProxyAndActSync(pmWCFProxy.CreateChannel());
      // A faulted channel cannot be reused, so the handler discards it.
      proxy.Faulted += new EventHandler<EventArgs>(proxy_Faulted);
    }

    void proxy_Faulted(object sender, EventArgs e)
    {
      if (proxy != null)
      {
        proxy.Abort();
        proxy = null;
      }
    }

    private void EnsureProxy()
    {
      // A proxy that no longer seems usable is dropped and replaced with a fresh connection.
      if (proxy != null && !proxy.SeemsOk())
        proxy = null;
      if (proxy == null) Connect();
    }

    /// <summary>
    /// Get or set the number of attempts to connect if a failure occurres when invoking WCF
    /// </summary>
    public int FailedConnectionRetryTimes
    {
      get
      {
        return _FailedConnectionRetryTimes;
      }
      set
      {
        _FailedConnectionRetryTimes = value;
      }
    }

    /// <summary>
    ///  Get or set the limit in seconds for retrying to invoke WCF, also see FailedConnectionRetryTimes
    /// </summary>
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
    SyncVersion IPersistenceMapper.CurrentSyncVersion
    {
      get
      {
        RetryInfo retryInfo = new RetryInfo(this);
        // Loops until the call succeeds, or until RetryInfo says to stop, in which case the last
        // exception is rethrown.
        while (true)
        {
          try
          {
            this.EnsureProxy();
            return proxy.CurrentSyncVersion();
          }
          // We catch this, since WCF often fails on the first connection attempt somehow
          catch
          {
            if (retryInfo.GiveUp())
              throw;
          }
        }
      }
    }

    void IPersistenceMapper.Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
    {
      // Same retry pattern as above: reconnect if needed, call, and retry on any exception.
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          this.EnsureProxy();
          proxy.Fetch(idList, memberIdList, fetchStrategy, out datablock);
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
          continue;
        }
        break;
      }
    }

    void IPersistenceMapper.FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          this.EnsureProxy();
          proxy.FetchIDListWithCondition(condition, maxResults, offset, out result);
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
          continue;
        }
        break;
      }
    }

    void IPersistenceMapper.GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          this.EnsureProxy();
          proxy.GetChangesSince(syncVersion, excludeList, out changes, out lastSyncVersion);
        }
        catch (Exception e)
        {
          // A server message containing this marker is not retried; the time is recorded for
          // callers and the exception is rethrown at once.
          if (e.Message.Contains("##RESTART-CLIENT##"))
          {
            NorviRenServerHasAdvisedRestartOfClient = DateTime.Now;
            throw;
          }
          if (retryInfo.GiveUp())
            throw;
          continue;
        }
        break;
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
            this.EnsureProxy();
            return proxy.SupportsSync();
          }
          // We catch this, since WCF often fails on the first connection attempt somehow
          catch
          {
            if (retryInfo.GiveUp())
              throw;
          }
        }
      }
    }

    /// <summary>
    /// Stays at DateTime.MinValue until the server has asked for a client restart.
    /// </summary>
    public DateTime NorviRenServerHasAdvisedRestartOfClient { get; private set; }

    void IPersistenceMapper.TimeForVersion(int version, out DateTime clockTime)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          this.EnsureProxy();
          clockTime = proxy.TimeForVersion(version);
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
          continue;
        }
        break;
      }
    }

    /// <summary>
    /// Update is retried only while connecting, so a call that failed after it was sent is not
    /// sent a second time.
    /// </summary>
    void IPersistenceMapper.Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          this.EnsureProxy();
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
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
          this.EnsureProxy();
          proxy.VersionForTime(clockTime, out version);
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
          continue;
        }
        break;
      }
    }

    void IPersistenceMapper.FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
    {
      RetryInfo retryInfo = new RetryInfo(this);
      while (true)
      {
        try
        {
          this.EnsureProxy();
          proxy.FetchDataBlockWithCondition(condition, maxResults, offset, out result);
        }
        catch
        {
          if (retryInfo.GiveUp())
            throw;
          continue;
        }
        break;
      }
    }
    /// <summary>
    /// Tracks attempts for a single call; it starts its clock when created, so each call gets its
    /// own budget.
    /// </summary>
    internal class RetryInfo
    {
      private PersistenceMapperWCFClient _cli;
      internal DateTime Time;
      internal int LoopCount = 0;
      internal RetryInfo(PersistenceMapperWCFClient cli)
      {
        this._cli = cli;
        this.Time = DateTime.Now;
      }
      /// <summary>
      /// Each failure counts as one attempt. With the defaults of 3 and 20, at most three retries
      /// 200 ms apart are made, all within 20 seconds of the first attempt; the fourth failure
      /// gives up.
      /// </summary>
      internal bool GiveUp()
      {
        LoopCount++;
        // A retry count of zero or less makes the first failure give up.
        if (LoopCount <= _cli.FailedConnectionRetryTimes && (DateTime.Now - this.Time) < TimeSpan.FromSeconds(_cli.FailedConnectionRetryMaxSeconds))
        {
          System.Threading.Thread.Sleep(200);
          return false;
        }
        return true;
      }
    }
  }
}
