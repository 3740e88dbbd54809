/*
 * Builds model-layer packages from the rev_ tables read off MariaDB, and checks the renaming
 * passes that run on such a package. Each server test creates the tables through
 * ReverseServerTests.MySqlTablesCreated, reads them with MySqlReflector, lets DbAnalysis mark keys
 * and link tables, and hands a chosen set of tables or columns to ModelBuilder; disposing the
 * tables drops them again. The NameBeautifier and NameUniquer tests build a package by hand in a
 * fresh model space and need no server. A renamed element keeps its database name as a tagged
 * value, Eco.TableName or Eco.ColumnName.
 */
using System.Collections.Generic;
using System.Linq;
using Eco.ModelLayer;
using Eco.Modlr.DbReverse;
using Xunit;

namespace Eco.DbReverse.Tests
{
  /// <summary>ModelBuilder and NameBeautifier on a model-layer package; shares the rev_ tables with ReverseServerTests, so not in parallel with them.</summary>
  [Collection("rev_ tables")]
  public class ModelBuilderTests
  {
    static EcoModelLayerSpace NewModelSpace()
    {
      // The model space is built over an empty TypeDictionary and activated before any element is
      // created in it.
      var space = new EcoModelLayerSpace(new TypeDictionary(), null);
      space.Active = true;
      return space;
    }

    static string Tv(ModelElement me, string tag)
    {
      // Returns null when the tag is absent; SingleOrDefault throws if the tag occurs twice on the
      // element.
      return me.TaggedValue.Where(t => t.Tag == tag).Select(t => t.Value).SingleOrDefault();
    }

    /// <summary>The test tables read from MariaDB by the MySQL reflector, keys and link tables found.</summary>
    static MySqlReflector ReflectedAndAnalyzed(out Database db)
    {
      // Step 1 fills reflector.Database, and Analyze then runs on it before any test here calls
      // BuildModel.
      var reflector = new MySqlReflector();
      reflector.ReverseDbStep1(ReverseServerTests.MySqlConnectionString, null, new ReverseServerTests.RecordingProgressBar());
      db = reflector.Database;
      new DbAnalysis().Analyze(db);
      return reflector;
    }

    static string Describe(AssociationEnd end)
    {
      // An unnamed end starts with a space, as in " 0..* rev_item"; a named one reads like
      // "owner_id 1 rev_owner".
      return end.Name + " " + end.Multiplicity + " " + end.Participant.Name;
    }

    [Fact]
    public void BuildModel_turns_the_tables_into_classes_attributes_and_associations()
    {
      using (ReverseServerTests.MySqlTablesCreated())
      {
        Database db;
        var reflector = ReflectedAndAnalyzed(out db);
        var package = new Package(NewModelSpace()) { Name = "EcoProject1" };
        // Only rev_ tables are passed, so other tables in the schema stay out of the model.
        List<Table> tables = db.Schemas.SelectMany(s => s.Tables).Where(t => t.Name.StartsWith("rev_")).ToList();

        new ModelBuilder().BuildModel(db, package, reflector.PMapper.SqlDatabaseConfig, reflector, tables, false);

        // BuildModel renames the package after the database, so the name EcoProject1 is replaced.
        Assert.Equal("eco_test", package.Name);
        Dictionary<string, Class> classes = package.OwnedElement.OfType<Class>().ToDictionary(c => c.Name);
        // The link table rev_owner_item also becomes a class, and serves as the link association's
        // class below.
        Assert.Equal(new[] { "rev_item", "rev_owner", "rev_owner_item" }, classes.Keys.OrderBy(n => n));
        Class owner = classes["rev_owner"];
        Assert.Equal(new[] { "id System.Int32", "name System.String" },
          owner.Feature.Cast<Attribute>().Select(a => a.Name + " " + a.Type.Name).OrderBy(n => n));
        // The key column id gets the save action Freeze, name carries its VARCHAR(40) length as
        // Eco.Length, and the class records id as its primary key.
        Assert.Equal("Freeze", Tv(owner.Feature.Single(f => f.Name == "id"), "Eco.SaveAction"));
        Assert.Equal("40", Tv(owner.Feature.Single(f => f.Name == "name"), "Eco.Length"));
        Assert.Equal("id", Tv(owner, "Eco.PrimaryKey"));
        // the foreign key column is the association's end, not an attribute
        Assert.Equal(new[] { "id", "price", "title" }, classes["rev_item"].Feature.Select(f => f.Name).OrderBy(n => n));
        // rev_item has two identical foreign keys on owner_id, yet Single finds exactly one plain
        // association: the end on rev_item is unnamed and 0..*, and the end on rev_owner is named
        // after the column owner_id, with multiplicity 1.
        Association fkAssociation = package.OwnedElement.OfType<Association>().Single(a => a.Class == null);
        Assert.Equal(new[] { " 0..* rev_item", "owner_id 1 rev_owner" }, fkAssociation.AssociationEnd.Select(Describe).OrderBy(d => d));
        // The unnamed end records the name of the foreign key it came from.
        Assert.Equal("rev_fk_item_owner", Tv(fkAssociation.AssociationEnd.Single(e => e.Name == ""), "DbReverse.FK"));
        // The link table's two foreign keys give one association, with both ends 0..* and named
        // after the link columns, and rev_owner_item as its class.
        Association linkAssociation = package.OwnedElement.OfType<Association>().Single(a => a.Class != null);
        Assert.Same(classes["rev_owner_item"], linkAssociation.Class);
        Assert.Equal(new[] { "item_id 0..* rev_item", "owner_id 0..* rev_owner" }, linkAssociation.AssociationEnd.Select(Describe).OrderBy(d => d));
      }
    }

    [Fact]
    public void BuildModel_skips_the_association_of_a_link_table_whose_referenced_tables_are_not_all_selected()
    {
      using (ReverseServerTests.MySqlTablesCreated())
      {
        Database db;
        var reflector = ReflectedAndAnalyzed(out db);
        var package = new Package(NewModelSpace()) { Name = "EcoProject1" };
        // rev_item is left out, so the link association is skipped and the rev_item foreign key
        // has no association either, though both selected tables still become classes.
        List<Table> tables = db.Schemas.SelectMany(s => s.Tables).Where(t => t.Name == "rev_owner" || t.Name == "rev_owner_item").ToList();

        new ModelBuilder().BuildModel(db, package, reflector.PMapper.SqlDatabaseConfig, reflector, tables, false);

        Assert.Equal(new[] { "rev_owner", "rev_owner_item" }, package.OwnedElement.OfType<Class>().Select(c => c.Name).OrderBy(n => n));
        Assert.Empty(package.OwnedElement.OfType<Association>());
      }
    }

    [Fact]
    public void CreateAssociationFromClassesAndColumns_puts_the_key_end_named_after_the_first_column_on_the_second_columns_class()
    {
      using (ReverseServerTests.MySqlTablesCreated())
      {
        Database db;
        var reflector = ReflectedAndAnalyzed(out db);
        EcoModelLayerSpace space = NewModelSpace();
        var package = new Package(space) { Name = "EcoProject1" };
        Dictionary<string, Table> tables = db.Schemas.SelectMany(s => s.Tables).Where(t => t.Name.StartsWith("rev_")).ToDictionary(t => t.Name);
        var item = new Class(space) { Name = "Item", Package_ = package };
        var owner = new Class(space) { Name = "Owner", Package_ = package };

        // The arguments run class then column, twice: Item with rev_item.owner_id, then Owner with
        // rev_owner.id; the end named owner_id with multiplicity 1 lands on Owner, and the unnamed
        // 0..* end on Item.
        new ModelBuilder().CreateAssociationFromClassesAndColumns(db, package, reflector.PMapper.SqlDatabaseConfig, reflector,
          item, tables["rev_item"].Columns.Single(c => c.Name == "owner_id"), owner, tables["rev_owner"].Columns.Single(c => c.Name == "id"), false);

        Association association = package.OwnedElement.OfType<Association>().Single();
        Assert.Equal(new[] { " 0..* Item", "owner_id 1 Owner" }, association.AssociationEnd.Select(Describe).OrderBy(d => d));
      }
    }

    [Fact]
    public void NameBeautifier_strips_prefixes_camel_cases_upper_case_names_and_makes_class_names_singular()
    {
      EcoModelLayerSpace space = NewModelSpace();
      var package = new Package(space) { Name = "SHOP_DB" };
      var orders = new Class(space) { Name = "TBL_ORDER_ITEMS" };
      var boxes = new Class(space) { Name = "Boxes" };
      package.OwnedElement.Add(orders);
      package.OwnedElement.Add(boxes);
      orders.Feature.Add(new Attribute(space) { Name = "ITEM_NAME" });
      orders.Feature.Add(new Attribute(space) { Name = "mixed_Case" });
      var association = new Association(space);
      package.OwnedElement.Add(association);
      association.AssociationEnd.Add(new AssociationEnd(space) { Name = "BOX_ID", Participant = boxes });
      association.AssociationEnd.Add(new AssociationEnd(space) { Name = "ORDER_ITEMS", Participant = orders });

      // Traced: SHOP_DB becomes ShopDb; TBL_ORDER_ITEMS loses the TBL_ prefix, is camel-cased to
      // OrderItems and made singular to OrderItem; Boxes becomes Box.
      new NameBeautifier { MakeClassNamesSingular = true }.FixUpPackage(package, new[] { "TBL_" });

      Assert.Equal("ShopDb", package.Name);
      Assert.Equal("OrderItem", orders.Name);
      Assert.Equal("TBL_ORDER_ITEMS", Tv(orders, "Eco.TableName"));
      Assert.Equal("Box", boxes.Name);
      // Attribute names are camel-cased, keeping the first letter of mixed_Case in lower case, and
      // the old column name is kept on the attribute.
      Assert.Equal(new[] { "ItemName", "mixedCase" }, orders.Feature.Select(f => f.Name));
      Assert.Equal("ITEM_NAME", Tv(orders.Feature.First(), "Eco.ColumnName"));
      // Association end names are camel-cased but not made singular: ORDER_ITEMS becomes
      // OrderItems, and BOX_ID comes out as Box.
      Assert.Equal(new[] { "Box", "OrderItems" }, association.AssociationEnd.Select(e => e.Name).OrderBy(n => n));
    }

    [Fact]
    public void NameUniquer_renames_members_named_like_their_class_or_like_another_member()
    {
      EcoModelLayerSpace space = NewModelSpace();
      var package = new Package(space) { Name = "Shop" };
      var order = new Class(space) { Name = "Order" };
      var customer = new Class(space) { Name = "Customer" };
      package.OwnedElement.Add(order);
      package.OwnedElement.Add(customer);
      // The attributes hold a name equal to their class, a duplicate Code, a Code2 that the
      // duplicate's new name will hit, and Customer, which equals an association end name.
      foreach (string name in new[] { "Order", "Code", "Code", "Code2", "Customer" })
        order.Feature.Add(new Attribute(space) { Name = name });
      var association = new Association(space);
      package.OwnedElement.Add(association);
      association.AssociationEnd.Add(new AssociationEnd(space) { Name = "Customer", Participant = customer });
      association.AssociationEnd.Add(new AssociationEnd(space) { Name = "Orders", Participant = order });

      new NameUniquer().FixUpPackage(package);

      // Traced: Order clashes with its class and becomes Order_attr; the second Code becomes
      // Code2, which pushes the existing Code2 to Code22; the end named Customer becomes
      // Customer2, while the attribute Customer keeps its name.
      Assert.Equal(new[] { "Order_attr", "Code", "Code2", "Code22", "Customer" }, order.Feature.Select(f => f.Name));
      Assert.Equal("Order", Tv(order.Feature.First(), "Eco.ColumnName"));
      Assert.Equal("Code", Tv(order.Feature.ElementAt(2), "Eco.ColumnName"));
      // Renamed members keep their old name in Eco.ColumnName; the first Code is unchanged and has
      // no such tag.
      Assert.Null(Tv(order.Feature.ElementAt(1), "Eco.ColumnName"));
      Assert.Equal(new[] { "Customer2", "Orders" }, association.AssociationEnd.Select(e => e.Name));
      Assert.Equal("Customer", Tv(association.AssociationEnd.First(), "Eco.ColumnName"));
    }
  }
}
