/*
 * Tests that the identity model's users, roles, claims and the SysUserRole link objects between
 * users and roles are saved to a SQLite file and read back, and that a data validator flags two
 * link rows joining the same user and role. IdentityEcoSpace keeps one type system service in a
 * static field, and both tests use it both to write the schema and to run their spaces. Each test
 * works on its own temporary database file. It writes the schema first, then opens a space, saves
 * all dirty objects and deactivates the space. Only then does it read the data back or change it,
 * and its finally block releases pooled connections before deleting the file.
 */
using System;
using System.IO;
using System.Linq;
using ASPNETIdentity;
using Eco.Handles;
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Validator;
using Eco.Services;
using Eco.UmlCodeAttributes;
using Xunit;

namespace Eco.Core.Tests
{
  [EcoSpace]
  public class IdentityEcoSpace : DefaultEcoSpace
  {
    /// <summary>
    /// Built on the first call to GetTypeSystemService and reused from then on by every
    /// IdentityEcoSpace and by the schema and mapping code in the tests.
    /// </summary>
    static ITypeSystemService typeSystem;
    protected ASPNETIdentityPackage IncludeEcoPackage_ASPNETIdentity_ASPNETIdentityPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      return typeSystem ?? (typeSystem = MakeTypeService(typeof(IdentityEcoSpace)));
    }

    /// <summary>
    /// Every instance returns the shared service, so a space runs on the same type system that the
    /// schema was created from.
    /// </summary>
    protected override ITypeSystemService GetTypeSystemProvider() { return GetTypeSystemService(); }
  }

  public class IdentityModelTests
  {
    /// <summary>The generated model's association class SysUserRole is the link of SysUser.SysRoles.</summary>
    [Fact]
    public void UserWithRoleAndClaimIsSavedToSQLiteAndReadBack()
    {
      // A new Guid goes into each file name, so tests running at the same time never share a
      // database.
      string file = Path.Combine(Path.GetTempPath(), "eco-identity-" + Guid.NewGuid().ToString("N") + ".db");
      // Each call makes a new mapper and connection on the same file, so the second space sees
      // only what the first one saved.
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
        // Adding the role through SysRoles makes exactly one SysUserRole link object, whose
        // SysRoles end is the role; the two asserts below check this before saving.
        user.SysRoles.Add(role);
        new SysUserClaim(space) { ClaimType = "email", ClaimValue = "ann@example.org", SysUser = user };
        Assert.Single(user.SysUserRole);
        Assert.Same(role, user.SysUserRole[0].SysRoles);
        // One call saves the user, the role, the link object and the claim together.
        space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
        // Deactivating drops the loaded objects, so the next space must load everything from the
        // file.
        space.Active = false;

        space = open();
        // Single also checks that exactly one user was stored.
        var read = space.GetEcoService<IExtentService>().AllInstances<SysUser>().Single();
        Assert.Equal("ann", read.UserName);
        Assert.Equal("Admin", read.SysRoles.Single().Name);
        // The link object's SysUsers end must point back at the same reloaded user instance.
        Assert.Same(read, read.SysUserRole.Single().SysUsers);
        Assert.Equal("ann@example.org", read.SysUserClaims.Single().ClaimValue);
        space.Active = false;
      }
      finally
      {
        // Pooled SQLite connections are cleared first so that the file is released before it is
        // deleted.
        System.Data.SQLite.SQLiteConnection.ClearAllPools();
        File.Delete(file);
      }
    }

    /// <summary>Two SysUserRole rows that link the same user and role are reported as duplicates.</summary>
    [Fact]
    public void DataValidatorReportsDuplicateLinkObjects()
    {
      string file = Path.Combine(Path.GetTempPath(), "eco-identity-" + Guid.NewGuid().ToString("N") + ".db");
      try
      {
        var mapper = new PersistenceMapperSQLite();
        mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
        // This one mapper writes the schema, serves the space and later lends its pooled
        // connection to the validator.
        mapper.CreateDatabaseSchema(IdentityEcoSpace.GetTypeSystemService());
        var space = new IdentityEcoSpace { PersistenceMapper = mapper };
        space.Active = true;
        // The saved data is one user, one role and one SysUserRole row joining them.
        new SysUser(space) { UserName = "ann" }.SysRoles.Add(new SysRole(space) { Name = "Admin" });
        space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
        space.Active = false;
        using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file))
        {
          connection.Open();
          using (var command = connection.CreateCommand())
          {
            // Copies every SysUserRole row with ECO_ID raised by 100. From one row with id n, the
            // table gets a second row, n+100, that has the same SysRoles and SysUsers values.
            command.CommandText = "INSERT INTO SysUserRole (ECO_ID, ECO_TYPE, SysRoles, SysUsers) SELECT ECO_ID + 100, ECO_TYPE, SysRoles, SysUsers FROM SysUserRole";
            command.ExecuteNonQuery();
          }
        }

        var ts = IdentityEcoSpace.GetTypeSystemService();
        // Builds the model's default OR mapping against the mapper's database config and validates
        // it, so the validator gets a checked mapping.
        var builder = new DefaultORMappingBuilder();
        builder.Initialize(ts.TypeSystem, null, mapper.SqlDatabaseConfig, true);
        builder.Mapping.Validate(mapper.SqlDatabaseConfig, ts.TypeSystem);
        // The connection borrowed here is returned to the pool after the validator has run.
        IDatabase db = mapper.ConnectionPool.RetrieveDatabaseConnection(true);
        // The collection holds only this database, registered under the empty name.
        var databases = new Eco.Persistence.Connection.DatabaseCollection(null);
        databases.Add(db, "");
        var validator = new NorviRenDbDataValidator(db, new SystemPersistenceMapper(ts, builder.Mapping, databases), false);
        validator.Execute();
        mapper.ConnectionPool.ReturnDatabaseConnection(db);
        // Passes if any remedy line starts with the duplicate-link message for SysUserRole.
        Assert.Contains(validator.Remedy, r => r.StartsWith("The following link objects are duplicates:: SysUserRole "));
      }
      finally
      {
        System.Data.SQLite.SQLiteConnection.ClearAllPools();
        File.Delete(file);
      }
    }
  }
}
