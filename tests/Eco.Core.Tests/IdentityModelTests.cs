using System;
using System.IO;
using System.Linq;
using ASPNETIdentity;
using Eco.Handles;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Xunit;

namespace Eco.Core.Tests
{
  [EcoSpace]
  public class IdentityEcoSpace : DefaultEcoSpace
  {
    static ITypeSystemService typeSystem;
    protected ASPNETIdentityPackage IncludeEcoPackage_ASPNETIdentity_ASPNETIdentityPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      return typeSystem ?? (typeSystem = MakeTypeService(typeof(IdentityEcoSpace)));
    }

    protected override ITypeSystemService GetTypeSystemProvider() { return GetTypeSystemService(); }
  }

  public class IdentityModelTests
  {
    /// <summary>The generated model's association class SysUserRole is the link of SysUser.SysRoles.</summary>
    [Fact]
    public void UserWithRoleAndClaimIsSavedToSQLiteAndReadBack()
    {
      string file = Path.Combine(Path.GetTempPath(), "eco-identity-" + Guid.NewGuid().ToString("N") + ".db");
      Func<IdentityEcoSpace> open = () =>
      {
        var mapper = new PersistenceMapperSQLite();
        mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
        var s = new IdentityEcoSpace { PersistenceMapper = mapper };
        s.Active = true;
        return s;
      };
      try
      {
        var schema = new PersistenceMapperSQLite();
        schema.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
        schema.CreateDatabaseSchema(IdentityEcoSpace.GetTypeSystemService());

        var space = open();
        var user = new SysUser(space) { UserName = "ann" };
        var role = new SysRole(space) { Name = "Admin" };
        user.SysRoles.Add(role);
        new SysUserClaim(space) { ClaimType = "email", ClaimValue = "ann@example.org", SysUser = user };
        Assert.Single(user.SysUserRole);
        Assert.Same(role, user.SysUserRole[0].SysRoles);
        space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
        space.Active = false;

        space = open();
        var read = space.GetEcoService<IExtentService>().AllInstances<SysUser>().Single();
        Assert.Equal("ann", read.UserName);
        Assert.Equal("Admin", read.SysRoles.Single().Name);
        Assert.Same(read, read.SysUserRole.Single().SysUsers);
        Assert.Equal("ann@example.org", read.SysUserClaims.Single().ClaimValue);
        space.Active = false;
      }
      finally
      {
        System.Data.SQLite.SQLiteConnection.ClearAllPools();
        File.Delete(file);
      }
    }
  }
}
