/*
 * Tests one space saved over two SQLite databases. A mapping file puts class Car and its table in
 * database B and everything else in database A. Each test instance makes its own temporary
 * directory and deletes it in Dispose. WriteSplitMapping must write mapping.xml before any MultiDb
 * mapper is used, because the mapper's FileMappingProvider reads that file. Each MultiDb call
 * builds new mappers on the same a.db and b.db. The test creates each schema, saves, reopens and
 * saves again, and checks rows and ids directly with SQL.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Eco.Handles;
using Eco.Persistence;
using Eco.Persistence.ORMapping;
using Eco.Services;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  // 039's PersistenceMapperMultiDb: one space over two SQLite databases
  public class MultiDbTests : IDisposable
  {
    /// <summary>
    /// One directory per test class instance, holding mapping.xml, a.db and b.db.
    /// </summary>
    readonly string directory = Path.Combine(Path.GetTempPath(), "eco-multidb-" + Guid.NewGuid().ToString("N"));

    public MultiDbTests() { Directory.CreateDirectory(directory); }

    public void Dispose()
    {
      // An IOException on delete leaves the directory behind instead of failing the test.
      try { Directory.Delete(directory, true); } catch (IOException) { }
    }

    static PersistenceMapperSQLite SQLiteMapper(string file)
    {
      var mapper = new PersistenceMapperSQLite();
      mapper.Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file);
      return mapper;
    }

    /// <summary>The model's default mapping with class Car and its table moved from database A to database B.</summary>
    void WriteSplitMapping()
    {
      var builder = new DefaultORMappingBuilder();
      // The default mapping of the demo model, built from a fresh SQLite mapper's config.
      builder.Initialize(DemoEcoSpace.GetTypeSystemService().TypeSystem, null, new PersistenceMapperSQLite().SqlDatabaseConfig, true);
      XmlDocument doc = new ORMappingXmlGenerator().GenerateMappingXml(builder.Mapping);
      // The generated mapping's first Database element is renamed A.
      var a = (XmlElement)doc.SelectSingleNode("/ORMapping/Database");
      a.SetAttribute("Name", "A");
      var b = doc.CreateElement("Database");
      b.SetAttribute("Name", "B");
      // AppendChild moves the Car table out of A into B, so A no longer has it.
      b.AppendChild(a.SelectSingleNode("Table[@Name='Car']"));
      // B's objects take their root rows in B
      b.AppendChild(a.SelectSingleNode("Table[@Name='DemoEcoSpaceRoot']").CloneNode(true));
      doc.DocumentElement.AppendChild(b);
      // Each ClassDef and AliasDef whose name starts with "Car" goes to B and every other one to
      // A, e.g. "Car" to B and "Person" to A.
      foreach (XmlElement e in doc.SelectNodes("//ClassDef|//AliasDef"))
        e.SetAttribute("Database", e.GetAttribute("Name").StartsWith("Car") ? "B" : "A");
      doc.Save(Path.Combine(directory, "mapping.xml"));
    }

    PersistenceMapperMultiDb MultiDb()
    {
      var multi = new PersistenceMapperMultiDb { TransactionMode = TransactionMode.Local };
      multi.RunTimeMappingProvider = new FileMappingProvider { FileName = Path.Combine(directory, "mapping.xml") };
      // A is marked versioned and B is not.
      multi.PersistenceMappers.Add(new PMapperDef { Name = "A", Mapper = SQLiteMapper(Path.Combine(directory, "a.db")), IsVersioned = true });
      multi.PersistenceMappers.Add(new PMapperDef { Name = "B", Mapper = SQLiteMapper(Path.Combine(directory, "b.db")) });
      return multi;
    }

    /// <summary>
    /// Opens its own connection for each call and returns the first column of the first row.
    /// </summary>
    static object Sql(string file, string sql)
    {
      using (var connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file))
      {
        connection.Open();
        using (var command = connection.CreateCommand())
        {
          command.CommandText = sql;
          return command.ExecuteScalar();
        }
      }
    }

    static void Save(DemoEcoSpace space)
    {
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
    }

    static long Count(string file, string table)
    {
      // COUNT(*) comes back from SQLite as a long.
      return (long)Sql(file, "SELECT COUNT(*) FROM " + table);
    }

    [Fact]
    public void OneSpaceIsSavedOverTwoDatabases()
    {
      var ts = DemoEcoSpace.GetTypeSystemService();
      WriteSplitMapping();
      // each database gets its own tables
      MultiDb().CreateDatabaseSchema(ts, "A");
      // B's schema is made from the same mapping file, so each database gets only its own tables.
      MultiDb().CreateDatabaseSchema(ts, "B");
      // a.db must have no Car table, and b.db no Person table and no ECO_ID table.
      Assert.Equal(0L, Sql(Path.Combine(directory, "a.db"), "SELECT COUNT(*) FROM sqlite_master WHERE name = 'Car'"));
      Assert.Equal(0L, Sql(Path.Combine(directory, "b.db"), "SELECT COUNT(*) FROM sqlite_master WHERE name IN ('Person', 'ECO_ID')"));

      var space = new DemoEcoSpace { PersistenceMapper = MultiDb() };
      space.Active = true;
      var ann = new Person(space) { Name = "Ann" };
      new Car(space) { Plate = "AB-1", Owner = ann };
      new Car(space) { Plate = "CD-2", Owner = ann };
      Save(space);
      space.Active = false;

      Assert.Equal(1, Count(Path.Combine(directory, "a.db"), "Person"));
      Assert.Equal(2, Count(Path.Combine(directory, "b.db"), "Car"));

      // A fresh space loads Ann from A and her cars from B through the links.
      space = new DemoEcoSpace { PersistenceMapper = MultiDb() };
      space.Active = true;
      var person = space.GetEcoService<IExtentService>().AllInstances<Person>().Single();
      Assert.Equal("Ann", person.Name);
      Assert.Equal(new[] { "AB-1", "CD-2" }, person.Cars.Select(c => c.Plate).OrderBy(p => p).ToArray());
      // later saves: three new cars (B alone), then a person (A) with a car (B); ids come from one counter
      for (int i = 3; i <= 5; i++)
        new Car(space) { Plate = "C-" + i, Owner = person };
      Save(space);
      new Car(space) { Plate = "C-6", Owner = new Person(space) { Name = "Bo" } };
      Save(space);
      space.Active = false;

      // Joins every id from both tables. Two people and six cars make eight ids, so all eight must
      // differ.
      string ids = Sql(Path.Combine(directory, "a.db"), "SELECT group_concat(ECO_ID) FROM Person") + "," + Sql(Path.Combine(directory, "b.db"), "SELECT group_concat(ECO_ID) FROM Car");
      Assert.Equal(8, ids.Split(',').Distinct().Count());
      space = new DemoEcoSpace { PersistenceMapper = MultiDb() };
      space.Active = true;
      var people = space.GetEcoService<IExtentService>().AllInstances<Person>().OrderBy(p => p.Name).ToArray();
      // Each entry is the person's name followed by their plates in sorted order.
      Assert.Equal(new[] { "Ann:AB-1,C-3,C-4,C-5,CD-2", "Bo:C-6" },
        people.Select(p => p.Name + ":" + string.Join(",", p.Cars.Select(c => c.Plate).OrderBy(c => c))));
      space.Active = false;
    }
  }
}
