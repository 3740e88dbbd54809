/*
 * Tests the key mappers: when each one hands out ids, what their ids look like, how the default
 * Int32 mapper reads keys back from fields, and that it takes new ids from the database's id
 * table. Create makes a mapper by name from the test config and initialises it with the
 * single-column mappings named in its signature. Contents and Field build the object contents and
 * raw fields that the mappers read. The final test uses a real SQLite file, which it deletes after
 * taking its ids.
 */
using System;
using System.Collections;
using System.Linq;
using Eco.DataRepresentation;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Xunit;

namespace Eco.Core.Tests
{
  public class KeyMapperTests
  {
    /// <summary>
    /// Each getter converts Value at the time it is read, so Value = 12 yields 12 from AsInt16,
    /// AsInt32 and AsInt64 alike.
    /// </summary>
    class Field : IField
    {
      public object Value { get; set; }
      public short AsInt16 { get { return Convert.ToInt16(Value); } }
      public int AsInt32 { get { return Convert.ToInt32(Value); } }
      public long AsInt64 { get { return Convert.ToInt64(Value); } }
    }

    /// <summary>Made and initialized the way ClassPersistenceMapper sets up a key definition.</summary>
    static IKeyMapper Create(string name, params string[] signature)
    {
      var config = TestModel.Config();
      var mappers = config.PersistenceMappers.GetMapperDictionary();
      // Looks up the mapper type registered under the name, creates it with its parameterless
      // constructor and casts it to IKeyMapper.
      var mapper = (IKeyMapper)Activator.CreateInstance(config.KeyMappers.FindByName(name).Mapper);
      // Resolves each signature name, in order, to its single-column attribute mapping and passes
      // the list to Initialize.
      mapper.Initialize(config, new ArrayList(signature.Select(s => mappers.FindEnsuredSingleColumnMappingByName(s)).ToArray()));
      return mapper;
    }

    /// <summary>
    /// Member i is set to members[i]; members past the array's end are never set, which the
    /// missing-attribute test relies on.
    /// </summary>
    static ObjectContents Contents(ObjectId id, params object[] members)
    {
      var contents = new ObjectContents(id);
      for (int i = 0; i < members.Length; i++)
        contents.SetMember(i, members[i]);
      return contents;
    }

    /// <summary>
    /// Maps member 0 to column 0 and member 1 to column 1; the attribute key tests read their key
    /// from these two members.
    /// </summary>
    static readonly ArrayList FirstTwoMembers = new ArrayList { new MemberIndexColumnIndex(0, 0, false), new MemberIndexColumnIndex(1, 1, false) };

    [Fact]
    public void EachKeyMapperGivesIdsAtItsOwnTime()
    {
      // A new object's id with key -5 and class 2; the asserts check that class 2 carries over
      // into the ids the mappers make from it.
      var newId = new DefaultId(-5, 2);
      IKeyMapper guid = Create("Guid", "System.Guid");
      Assert.Equal(IdAllocationMode.PreUpdate, guid.GetIdAllocationMode());
      ObjectId guidId = guid.NewIdPreUpdate(null, newId);
      Assert.IsType<Guid>(guidId.Key);
      Assert.Equal(2, guidId.ClassId);

      IKeyMapper autoInc = Create("AutoInc", "AutoInc");
      // AutoInc hands out no id before the update, so NewIdPreUpdate returns null, and its key
      // column type is "INT".
      Assert.Equal(IdAllocationMode.PostUpdate, autoInc.GetIdAllocationMode());
      Assert.Null(autoInc.NewIdPreUpdate(null, newId));
      Assert.Equal("INT", autoInc.ColumnType(null, 0));

      IKeyMapper attribute = Create("Attribute", "System.Int32", "System.String");
      Assert.Equal(IdAllocationMode.FromAttributes, attribute.GetIdAllocationMode());
      // The key is a ContentEqualArray of the member values, so { 7, "x" } compares equal by
      // content to the key the mapper builds.
      Assert.Equal(new DefaultId(new ContentEqualArray(new object[] { 7, "x" }), 2),
        attribute.NewIdFromAttributes(Contents(newId, 7, "x"), FirstTwoMembers, new IdTranslationList()));
    }

    [Fact]
    public void GuidIdIsKept()
    {
      var id = new DefaultId(Guid.NewGuid(), 2);
      // The id passed in already has a Guid key, and the mapper returns that same instance rather
      // than a new Guid.
      Assert.Same(id, Create("Guid", "System.Guid").NewIdPreUpdate(null, id));
    }

    [Fact]
    public void AttributeKeyNeedsEveryKeyMemberAssigned()
    {
      // Only member 0 is set, to 7, so the second key member is missing and the mapper must throw.
      IKeyMapper attribute = Create("Attribute", "System.Int32", "System.String");
      Assert.Throws<InvalidOperationException>(() =>
        attribute.NewIdFromAttributes(Contents(new DefaultId(-5, 2), 7), FirstTwoMembers, new IdTranslationList()));
    }

    [Fact]
    public void Int32KeyReadsTheInternalNullKeyAsNoObjectAndOldVersionsAsTimestamped()
    {
      IKeyMapper int32 = Create(DefaultEcoIdMapper.DefaultKeyMapperName, "System.Int32");
      // With int.MaxValue as the last argument, 12 reads as a plain DefaultId(12, 2) and -1 reads
      // as null; with 40, the same 12 reads as a TimestampedDefaultId.
      Assert.Equal(new DefaultId(12, 2), int32.IdFromFields(new IField[] { new Field { Value = 12 } }, null, 2, int.MaxValue));
      Assert.Null(int32.IdFromFields(new IField[] { new Field { Value = -1 } }, null, 2, int.MaxValue));
      Assert.IsType<TimestampedDefaultId>(int32.IdFromFields(new IField[] { new Field { Value = 12 } }, null, 2, 40));
    }

    /// <summary>Two sessions ask for ids without a reservation: each id comes from the id table, so none repeats.</summary>
    [Fact]
    public void Int32KeyTakesIdsFromTheIdTableWithoutAReservation()
    {
      string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
      var sqlite = new PersistenceMapperSQLite { Connection = new System.Data.SQLite.SQLiteConnection("Data Source=" + file) };
      // The demo model's schema includes the id table that the default mapper draws its ids from.
      sqlite.CreateDatabaseSchema(ObjectSpaceDemo.DemoEcoSpace.GetTypeSystemService());
      IDatabase db = sqlite.ConnectionPool.RetrieveDatabaseConnection(true);
      db.Open();
      // Both mappers share this one-item list holding the Int32 column mapping.
      var int32 = new ArrayList { sqlite.SqlDatabaseConfig.PersistenceMappers.GetMapperDictionary().FindEnsuredSingleColumnMappingByName("System.Int32") };
      // Two mappers initialised the same way play the two sessions; neither one reserves ids
      // ahead.
      var first = new DefaultEcoIdMapper();
      first.Initialize(sqlite.SqlDatabaseConfig, int32);
      var second = new DefaultEcoIdMapper();
      second.Initialize(sqlite.SqlDatabaseConfig, int32);
      var newId = new DefaultId(-5, 2);

      // Two ids come from the first mapper and one from the second, all on the same connection;
      // all three must be positive and different.
      int[] ids = { (int)first.NewIdPreUpdate(db, newId).Key, (int)first.NewIdPreUpdate(db, newId).Key, (int)second.NewIdPreUpdate(db, newId).Key };
      sqlite.ConnectionPool.ReturnDatabaseConnection(db);
      System.IO.File.Delete(file);

      Assert.All(ids, id => Assert.True(id > 0));
      Assert.Equal(3, ids.Distinct().Count());
    }
  }
}
