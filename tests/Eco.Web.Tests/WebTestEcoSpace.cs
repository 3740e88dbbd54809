// The model the tests run on: 020's provider classes and an application's user model for 030's Identity 2
// store; kept in PostgreSQL.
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
  /// The user model an application gives 030's Identity 2 store (the classes and members SysUserManager and
  /// SysUserInModelImplementation reach by name), and SysCert for its certificate functions. The generated
  /// ASPNETIdentity classes (030 with 035) are not used: their association class SysUserRole is a link
  /// class, which Eco.Core's type system reader does not read yet.
  /// </summary>
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(SysUser))]
  [UmlMetaAttribute("ownedElement", typeof(SysRole))]
  [UmlMetaAttribute("ownedElement", typeof(SysUserClaim))]
  [UmlMetaAttribute("ownedElement", typeof(SysExternalLogin))]
  [UmlMetaAttribute("ownedElement", typeof(SysCert))]
  public abstract class IdentityPackage
  {
    [UmlElement("Association")] public class UserRoles { }
    [UmlElement("Association")] public class UserClaims { }
    [UmlElement("Association")] public class UserLogins { }
  }

  /// <summary>Loopback plumbing of the model classes below; members are strings or associations by index.</summary>
  public abstract class TestObject : ILoopBack3, ILoopBack2, ILoopBack, IObjectProvider, IEcoObject, INotifyPropertyChanged
  {
    protected IContent eco_Content;

    protected TestObject(IEcoServiceProvider serviceProvider)
    {
      serviceProvider.GetEcoService<IInternalObjectContentFactory>().CreateContent(this);
      eco_Content.LoopbackValid();
    }

    protected TestObject(IContent content)
    {
      eco_Content = content;
      content.AssertLoopbackUnassigned();
    }

    protected T Get<T>(int i) { return (T)eco_Content.get_MemberByIndex_OfflineAware(i, typeof(T)); }
    protected void Set(int i, object value, string name) { eco_Content.set_MemberByIndex_OfflineAware(i, value, name); }

    public virtual void set_MemberByIndex(int index, object value) { throw new IndexOutOfRangeException(); }
    public virtual object get_MemberByIndex(int index) { throw new IndexOutOfRangeException(); }
    IObject IObjectProvider.AsIObject() { return eco_Content.AsIObject(); }
    public IObjectInstance AsIObject() { return eco_Content.AsIObject(); }
    IContent ILoopBack3.GetContent() { return eco_Content; }
    void ILoopBack2.SetContent(IContent content) { eco_Content = content; }
    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { eco_Content.PropertyChanged += value; }
      remove { eco_Content.PropertyChanged -= value; }
    }
  }

  [UmlElement]
  public class SysUser : TestObject
  {
    public SysUser(IEcoServiceProvider sp) : base(sp) { }
    public SysUser(IContent content) : base(content) { }
    [UmlElement(Index = 0)] public string Id { get { return Get<string>(0); } set { Set(0, value, "Id"); } }
    [UmlElement(Index = 1)] public string UserName { get { return Get<string>(1); } set { Set(1, value, "UserName"); } }
    [UmlElement(Index = 2)] public string PasswordHash { get { return Get<string>(2); } set { Set(2, value, "PasswordHash"); } }
    [UmlElement(Index = 3)] public string SecurityStamp { get { return Get<string>(3); } set { Set(3, value, "SecurityStamp"); } }
    [UmlElement("AssociationEnd", Index = 4)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.UserRoles), Index = 0)]
    public IEcoList<SysRole> SysRoles { get { return Get<IEcoList<SysRole>>(4); } }
    [UmlElement("AssociationEnd", Index = 5)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.UserClaims), Index = 0)]
    public IEcoList<SysUserClaim> SysUserClaims { get { return Get<IEcoList<SysUserClaim>>(5); } }
    [UmlElement("AssociationEnd", Index = 6)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.UserLogins), Index = 0)]
    public IEcoList<SysExternalLogin> SysExternalLogins { get { return Get<IEcoList<SysExternalLogin>>(6); } }
    // model methods whose calls 030's PatternBasedMethodsPrio2 answers
    [UmlElement] public string HashPassword(string pwd) { throw new NotSupportedException(); }
    [UmlElement] public int VerifyHashedPassword(string hash, string pwd) { throw new NotSupportedException(); }
  }

  [UmlElement]
  public class SysRole : TestObject
  {
    public SysRole(IEcoServiceProvider sp) : base(sp) { }
    public SysRole(IContent content) : base(content) { }
    [UmlElement(Index = 0)] public string Name { get { return Get<string>(0); } set { Set(0, value, "Name"); } }
    [UmlElement("AssociationEnd", Index = 1)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.UserRoles), Index = 1)]
    public IEcoList<SysUser> SysUsers { get { return Get<IEcoList<SysUser>>(1); } }
  }

  [UmlElement]
  public class SysUserClaim : TestObject
  {
    public SysUserClaim(IEcoServiceProvider sp) : base(sp) { }
    public SysUserClaim(IContent content) : base(content) { }
    [UmlElement(Index = 0)] public string Issuer { get { return Get<string>(0); } set { Set(0, value, "Issuer"); } }
    [UmlElement(Index = 1)] public string ClaimType { get { return Get<string>(1); } set { Set(1, value, "ClaimType"); } }
    [UmlElement(Index = 2)] public string ClaimValue { get { return Get<string>(2); } set { Set(2, value, "ClaimValue"); } }
    [UmlElement(Index = 3)] public string ValueType { get { return Get<string>(3); } set { Set(3, value, "ValueType"); } }
    [UmlElement(Index = 4)] public string OriginalIssuer { get { return Get<string>(4); } set { Set(4, value, "OriginalIssuer"); } }
    [UmlElement("AssociationEnd", Index = 5)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.UserClaims), Index = 1)]
    public SysUser SysUser { get { return Get<SysUser>(5); } set { Set(5, value, "SysUser"); } }
  }

  [UmlElement]
  public class SysExternalLogin : TestObject
  {
    public SysExternalLogin(IEcoServiceProvider sp) : base(sp) { }
    public SysExternalLogin(IContent content) : base(content) { }
    [UmlElement(Index = 0)] public string LoginProvider { get { return Get<string>(0); } set { Set(0, value, "LoginProvider"); } }
    [UmlElement(Index = 1)] public string ProviderKey { get { return Get<string>(1); } set { Set(1, value, "ProviderKey"); } }
    [UmlElement("AssociationEnd", Index = 2)]
    [UmlMetaAttribute("association", typeof(IdentityPackage.UserLogins), Index = 1)]
    public SysUser SysUser { get { return Get<SysUser>(2); } set { Set(2, value, "SysUser"); } }
  }

  /// <summary>An RSA key pair by key id, as 030's SysUserManager reads and writes it (all members base64 text).</summary>
  [UmlElement]
  public class SysCert : TestObject
  {
    public SysCert(IEcoServiceProvider sp) : base(sp) { }
    public SysCert(IContent content) : base(content) { }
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

  [EcoSpace]
  public class WebTestEcoSpace : DefaultEcoSpace
  {
    static ITypeSystemService typeSystemProvider;

    protected EcoAspProviderPackage IncludeEcoPackage_Eco_Web_AspProviders_EcoAspProviderPackage;
    protected IdentityPackage IncludeEcoPackage_Eco_Web_Tests_IdentityPackage;

    public WebTestEcoSpace()
    {
      PersistenceMapper = Pg.Mapper();
    }

    public static ITypeSystemService GetTypeSystemService()
    {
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
      if ((Persistence != null) && (DirtyList != null))
        Persistence.UpdateDatabaseWithList(DirtyList.AllDirtyObjects());
    }

    public static WebTestEcoSpace Open()
    {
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
    static readonly string ConnectionString = (Environment.GetEnvironmentVariable("ECO_TEST_PG")
      ?? "Host=127.0.0.1;Port=5432;Database=eco_test;Username=eco;Password=eco");

    public static PersistenceMapperPostgreSQL Mapper()
    {
      var mapper = new PersistenceMapperPostgreSQL();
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
      Mapper().CreateDatabaseSchema(WebTestEcoSpace.GetTypeSystemService());
    }
  }
}
