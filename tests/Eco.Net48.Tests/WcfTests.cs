using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Security;
using Eco.Persistence;
using Eco.Services;
using Eco.Wcf.Client;
using Eco.Wcf.Server;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Net48.Tests
{
  /// <summary>The server side: the example model's objects in an XML file.</summary>
  public class DemoPMP : PersistenceMapperProvider
  {
    public static string FileName;

    public DemoPMP()
    {
      EcoSpaceType = typeof(DemoEcoSpace);
      PersistenceMapper = new PersistenceMapperXml { FileName = FileName };
    }
  }

  /// <summary>
  /// Mono's OperationContext.ServiceSecurityContext throws NullReferenceException for a message without a
  /// SecurityMessageProperty (a binding without security), where .NET answers null; PersistenceMapperProviderWCF
  /// reads it on every call. This gives each incoming message an empty one, so that it answers null on Mono too
  /// (a service behavior of App.config: Mono's ServiceHost takes no behavior attributes but ServiceBehavior).
  /// </summary>
  public class MonoSecurityProperty : BehaviorExtensionElement, IServiceBehavior, IDispatchMessageInspector
  {
    public override Type BehaviorType { get { return typeof(MonoSecurityProperty); } }
    protected override object CreateBehavior() { return new MonoSecurityProperty(); }

    public void ApplyDispatchBehavior(ServiceDescription description, ServiceHostBase host)
    {
      foreach (ChannelDispatcher channel in host.ChannelDispatchers)
        foreach (EndpointDispatcher endpoint in channel.Endpoints)
          endpoint.DispatchRuntime.MessageInspectors.Add(this);
    }

    public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
    {
      if (request.Properties.Security == null)
        request.Properties.Security = new SecurityMessageProperty();
      return null;
    }

    public void AddBindingParameters(ServiceDescription description, ServiceHostBase host, Collection<ServiceEndpoint> endpoints, BindingParameterCollection parameters) { }
    public void Validate(ServiceDescription description, ServiceHostBase host) { }
    public void BeforeSendReply(ref Message reply, object correlationState) { }
  }

  /// <summary>The service class; its endpoint comes from App.config.</summary>
  public class DemoPMPService : PersistenceMapperProviderWCF<DemoPMP>
  {
  }

  // 039's PersistenceMapperProviderWCF served on 127.0.0.1 and 056's PersistenceMapperWCFClient under an EcoSpace
  public class WcfTests : IDisposable
  {
    readonly string directory = Path.Combine(Path.GetTempPath(), "eco-wcf-" + Guid.NewGuid().ToString("N"));
    readonly ServiceHost host;
    readonly string uri;

    public WcfTests()
    {
      Directory.CreateDirectory(directory);
      DemoPMP.FileName = Path.Combine(directory, "objects.xml");
      var listener = new TcpListener(IPAddress.Loopback, 0);
      listener.Start();
      int port = ((IPEndPoint)listener.LocalEndpoint).Port;
      listener.Stop();
      uri = "http://127.0.0.1:" + port + "/PMP";
      host = DemoPMPService.Register(typeof(DemoPMPService), uri);
    }

    public void Dispose()
    {
      host.Close();
      PersistenceMapperProvider.ReleaseInstance<DemoPMP>();
      try { Directory.Delete(directory, true); } catch (IOException) { }
    }

    DemoEcoSpace Open()
    {
      var space = new DemoEcoSpace();
      var client = new PersistenceMapperWCFClient { Uri = uri };
      // the client's own binding sets MaxBufferPoolSize = 0, which Mono refuses: the test hands it one
      client.WCFProvideBinding += (sender, e) =>
        e.BindingToUse = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, MaxBufferSize = int.MaxValue, ReaderQuotas = System.Xml.XmlDictionaryReaderQuotas.Max };
      space.PersistenceMapper = client;
      space.Active = true;
      return space;
    }

    [Fact]
    public void ObjectsAreSavedAndReadBackThroughTheWcfService()
    {
      var space = Open();
      var ann = new Person(space) { Name = "Ann", FavouriteColour = Colour.Green };
      new Car(space) { Plate = "AB-1", Owner = ann };
      new Car(space) { Plate = "CD-2", Owner = ann };
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      Assert.Equal(0, space.GetEcoService<IDirtyListService>().AllDirtyObjects().Count);
      space.Active = false;
      Assert.Contains("AB-1", File.ReadAllText(DemoPMP.FileName));

      space = Open();
      var person = space.GetEcoService<IExtentService>().AllInstances<Person>().Single();
      Assert.Equal("Ann", person.Name);
      Assert.Equal(Colour.Green, person.FavouriteColour);
      Assert.Equal(new[] { "AB-1", "CD-2" }, person.Cars.Select(c => c.Plate).OrderBy(p => p).ToArray());
      space.Active = false;
    }
  }
}
