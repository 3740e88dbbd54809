/*
 * Checks the database structure validator against PostgreSQL. A schema created from the demo model
 * passes with no remedy. After a column and a table are dropped, it fails and proposes one
 * statement for each. StructureValidator builds and validates the mapping for the demo model,
 * takes a connection from the mapper's pool and hands it back to the caller through db.
 */
using Eco.Persistence;
using Eco.Persistence.Connection;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Validator;
using Npgsql;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  // 039's TBoldDbStructureValidator on PostgreSQL (with the other server tests of this class). Not on SQLite:
  // System.Data.SQLite's GetOrdinal answers -1 for a missing column instead of throwing, so 062's FieldByName
  // finds every column there.
  public partial class PersistenceTests
  {
    static TBoldDbStructureValidator StructureValidator(PersistenceMapperDb mapper, out IDatabase db)
    {
      var ts = DemoEcoSpace.GetTypeSystemService();
      var builder = new DefaultORMappingBuilder();
      builder.Initialize(ts.TypeSystem, null, mapper.SqlDatabaseConfig, true);
      // The mapping is built and validated the way a new database's mapping is, so the validator
      // compares against what CreateDatabaseSchema made.
      builder.Mapping.Validate(mapper.SqlDatabaseConfig, ts.TypeSystem);
      db = mapper.ConnectionPool.RetrieveDatabaseConnection(true);
      var databases = new Eco.Persistence.Connection.DatabaseCollection(null);
      // The validator sees one database, registered under an empty name.
      databases.Add(db, "");
      return new TBoldDbStructureValidator(db, new SystemPersistenceMapper(ts, builder.Mapping, databases));
    }

    [Fact]
    public void StructureValidatorReportsWhatTheDatabaseLacks()
    {
      EmptyPg();
      var mapper = PgMapper();
      mapper.CreateDatabaseSchema(DemoEcoSpace.GetTypeSystemService());
      IDatabase db;
      var validator = StructureValidator(mapper, out db);
      Assert.True(validator.Execute());
      Assert.Empty(validator.Remedy);
      // The connection goes back to the pool before the schema is altered outside the mapper.
      mapper.ConnectionPool.ReturnDatabaseConnection(db);

      using (var connection = new NpgsqlConnection(PgConnectionString))
      {
        connection.Open();
        // A plain Npgsql connection removes one column and one table behind the mapper's back.
        using (var command = new NpgsqlCommand("ALTER TABLE Car DROP COLUMN Plate; DROP TABLE Person", connection))
          command.ExecuteNonQuery();
      }
      validator = StructureValidator(PgMapper(), out db);
      Assert.False(validator.Execute());
      // Two remedies, one for the dropped column and one for the dropped table.
      Assert.Equal(2, validator.Remedy.Count);
      Assert.Contains(validator.Remedy, r => r.StartsWith("ALTER TABLE Car ADD Plate "));
      Assert.Contains(validator.Remedy, r => r.StartsWith("CREATE TABLE Person"));
    }
  }
}
