// The model the tests run on: 020's provider classes, the generated ASPNETIdentity model for 030's Identity 2
// store and the tests' SysCert; kept in PostgreSQL.
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Collections.Generic;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Eco.Web.AspProviders;
using Npgsql;
using NorviRen.Persistence;

namespace Eco.Web.Tests
{
  /// <summary>
  /// What the tests add to the generated ASPNETIdentity model (projects/NorviRen.IdentityModel) for 030: SysCert,
  /// which SysUserManager's certificate functions reach by name, and the two methods an application's model gives
  /// SysUser for 030's PatternBasedMethodsPrio2 (the generated SysUser declares none).
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(SysCert))]
  [UmlMetaAttribute("ownedElement", typeof(SysUserMethods))]
  public abstract class IdentityTestPackage
  {
  }

  /// <summary>Loopback plumbing of the model classes below; members are strings or associations by index.</summary>
  public abstract class TestObject : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
  {
    /// <summary>
    /// Assigned either by the framework through SetContent while CreateContent runs, or directly by
    /// the content constructor; Get and Set both go through it.
    /// </summary>
    protected IContent eco_Content;

    protected TestObject(IEcoServiceProvider serviceProvider)
    {
      serviceProvider.GetEcoService<IInternalObjectContentFactory>().CreateContent(this);
      // LoopbackValid is called on eco_Content, so CreateContent must already have assigned it
      // through SetContent; otherwise it would still be null here.
      eco_Content.LoopbackValid();
    }

    protected TestObject(IContent content)
    {
      eco_Content = content;
      // The content handed in must not already have a loopback assigned.
      content.AssertLoopbackUnassigned();
    }

    /// <summary>
    /// i is the member's UmlElement Index, e.g. Get&lt;string&gt;(1) reads SysCert.Modulus; the
    /// value is cast to T.
    /// </summary>
    protected T Get<T>(int i) { return (T)eco_Content.get_MemberByIndex_OfflineAware(i, typeof(T)); }
    /// <summary>
    /// The member name is passed along with the index; both must name the same member.
    /// </summary>
    protected void Set(int i, object value, string name) { eco_Content.set_MemberByIndex_OfflineAware(i, value, name); }

    /// <summary>
    /// Every index throws IndexOutOfRangeException, so members are reached only through the content
    /// via Get and Set.
    /// </summary>
    public virtual void set_MemberByIndex(int index, object value) { throw new IndexOutOfRangeException(); }
    public virtual object get_MemberByIndex(int index) { throw new IndexOutOfRangeException(); }
    IObject IObjectProvider.AsIObject() { return eco_Content.AsIObject(); }
    public IObjectInstance AsIObject() { return eco_Content.AsIObject(); }
    IContent ILoopBack3.GetContent() { return eco_Content; }
    void ILoopBack2.SetContent(IContent content) { eco_Content = content; }
    /// <summary>
    /// Subscriptions are forwarded to the content, which raises the change events for this object.
    /// </summary>
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { eco_Content.PropertyChanged += value; }
      remove { eco_Content.PropertyChanged -= value; }
    }
  }

  /// <summary>SysUser's model methods as an application's model declares them.</summary>
  [UmlElement]
  public class SysUserMethods : TestObject
  {
    public SysUserMethods(IEcoServiceProvider sp) : base(sp) { }
    public SysUserMethods(IContent content) : base(content) { }
    /// <summary>
    /// Both bodies throw NotSupportedException; only the signatures take part in the model.
    /// </summary>
    [UmlElement] public string HashPassword(string pwd) { throw new NotSupportedException(); }
    [UmlElement] public int VerifyHashedPassword(string hash, string pwd) { throw new NotSupportedException(); }
  }

  /// <summary>An RSA key pair by key id, as 030's SysUserManager reads and writes it (all members base64 text).</summary>
  [UmlElement]
  public class SysCert : TestObject
  {
    public SysCert(IEcoServiceProvider sp) : base(sp) { }
    public SysCert(IContent content) : base(content) { }
    /// <summary>
    /// Indices 0 to 9 must stay distinct and match the index each getter and setter passes; the
    /// longer base64 members get a length of 1000.
    /// </summary>
    [UmlElement(Index = 0)] public string KId { get { return Get<string>(0); } set { Set(0, value, "KId"); } }
    [UmlElement(Index = 1)] [UmlTaggedValue("Eco.Length", "1000")] public string Modulus { get { return Get<string>(1); } set { Set(1, value, "Modulus"); } }
    [UmlElement(Index = 2)] public string Exponent { get { return Get<string>(2); } set { Set(2, value, "Exponent"); } }
    [UmlElement(Index = 3)] [UmlTaggedValue("Eco.Length", "1000")] public string D { get { return Get<string>(3); } set { Set(3, value, "D"); } }
    [UmlElement(Index = 4)] [UmlTaggedValue("Eco.Length", "1000")] public string P { get { return Get<string>(4); } set { Set(4, value, "P"); } }
    [UmlElement(Index = 5)] [UmlTaggedValue("Eco.Length", "1000")] public string Q { get { return Get<string>(5); } set { Set(5, value, "Q"); } }
    [UmlElement(Index = 6)] [UmlTaggedValue("Eco.Length", "1000")] public string DP { get { return Get<string>(6); } set { Set(6, value, "DP"); } }
    [UmlElement(Index = 7)] [UmlTaggedValue("Eco.Length", "1000")] public string DQ { get { return Get<string>(7); } set { Set(7, value, "DQ"); } }
    [UmlElement(Index = 8)] [UmlTaggedValue("Eco.Length", "1000")] public string InverseQ { get { return Get<string>(8); } set { Set(8, value, "InverseQ"); } }
    [UmlElement(Index = 9)] public string LastSeenError { get { return Get<string>(9); } set { Set(9, value, "LastSeenError"); } }
  }

  /// <summary>
  /// A space over the three packages, each instance persisted in PostgreSQL through its own mapper
  /// and all sharing one type system.
  /// </summary>
  [EcoSpace]
  public class WebTestEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// Built at most once and shared by every WebTestEcoSpace and by Pg.Reset.
    /// </summary>
    static ITypeSystemService typeSystemProvider;

    protected EcoAspProviderPackage IncludeEcoPackage_Eco_Web_AspProviders_EcoAspProviderPackage;
    protected ASPNETIdentity.ASPNETIdentityPackage IncludeEcoPackage_ASPNETIdentity_ASPNETIdentityPackage;
    protected IdentityTestPackage IncludeEcoPackage_Eco_Web_Tests_IdentityTestPackage;

    public WebTestEcoSpace()
    {
      // Each space gets a new mapper and with it a new connection.
      PersistenceMapper = Pg.Mapper();
    }

    public static ITypeSystemService GetTypeSystemService()
    {
      // Double-checked: the outer test avoids locking once the service exists, and the inner one
      // stops two threads that both saw null from building it twice.
      if (typeSystemProvider == null)
        lock (typeof(WebTestEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(WebTestEcoSpace));
      return typeSystemProvider;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }

    public void UpdateDatabase()
    {
      // Does nothing without persistence or a dirty list; otherwise all dirty objects are written
      // in one call.
      if ((Persistence != null) && (DirtyList != null))
        Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
    }

    public static WebTestEcoSpace Open()
    {
      // Returned already active, ready for use.
      var space = new WebTestEcoSpace();
      space.Active = true;
      return space;
    }
  }

  /// <summary>
  /// The tests' PostgreSQL database (ECO_TEST_PG, default the one .ci/databases creates); Reset drops every
  /// table (the mapper lists the tables of schema public) and creates the model's.
  /// </summary>
  public static class Pg
  {
    /// <summary>
    /// ECO_TEST_PG overrides the default local connection string.
    /// </summary>
    static readonly string ConnectionString = (Environment.GetEnvironmentVariable("ECO_TEST_PG")
      ?? "Host=127.0.0.1;Port=5432;Database=eco_test;Username=eco;Password=eco");

    public static PersistenceMapperPostgreSQL Mapper()
    {
      var mapper = new PersistenceMapperPostgreSQL();
      // Applies the PostgreSQL engine settings to the mapper's SQL configuration before the
      // connection is set.
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.PostgreSQL, mapper.SqlDatabaseConfig);
      mapper.Connection = new NpgsqlConnection(ConnectionString);
      return mapper;
    }

    public static void Reset()
    {
      using (var connection = new NpgsqlConnection(ConnectionString))
      {
        connection.Open();
        using (var command = connection.CreateCommand())
        {
          command.CommandText = "DO $$ DECLARE t text; BEGIN FOR t IN SELECT table_name FROM information_schema.tables WHERE table_schema = 'public' LOOP EXECUTE format('DROP TABLE %I CASCADE', t); END LOOP; END $$";
          command.ExecuteNonQuery();
        }
      }
      // A fresh mapper then creates the model's tables from the shared type system in the emptied
      // schema.
      Mapper().CreateDatabaseSchema(WebTestEcoSpace.GetTypeSystemService());
    }
  }
}
