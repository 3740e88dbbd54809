/*
 * Tests that a generated OR mapping XML reads back to the same mapping and generates the same XML
 * again. Canonical reduces an element tree to a string whose child order does not matter, so two
 * documents that differ only in element order compare equal. The other tests read small
 * hand-written documents to check time columns on an alias and an index on a column the table does
 * not define.
 */
using System.Xml;
using Eco.Persistence.ORMapping;
using Xunit;

namespace Eco.Core.Tests
{
  public class ORMappingXmlTests
  {
    [Fact]
    public void GeneratedMappingReadsBackToTheSameXml()
    {
      var mapping = TestModel.Mapping(TestModel.Build(), TestModel.Config());
      Assert.False(mapping.HasErrors, string.Join("\n", mapping.Messages));
      XmlDocument xml = new ORMappingXmlGenerator().GenerateMappingXml(mapping);

      // Reads the generated XML into a new mapping that the asserts below inspect.
      var read = new ORMappingXmlReader().ReadMappingXml(xml);

      Assert.False(read.HasErrors, string.Join("\n", read.Messages));
      // the generator lists hashed collections, whose order follows the (per process) string hashes
      Assert.Equal(Elements(xml), Elements(new ORMappingXmlGenerator().GenerateMappingXml(read)));
      // The single link Vehicle on Person reads back with Car as its other end.
      Assert.Equal("Car", ((SingleLinkDefinition)read.Classes["Person"].Features["Vehicle"]).OtherEnd.Name);
      TableDefinition person = read.Databases[""].Tables["Person"];
      Assert.Equal("ECO_ID,ECO_TYPE,Name,Vehicle", person.Columns.CommaList());
      Assert.Equal("NVARCHAR(255)", person.Columns["Name"].SqlType);
      Assert.True(person.HasPrimaryKeyIndex);
      // Index 1 of Person is the one on Vehicle.
      Assert.Equal("Vehicle", person.Indices[1].Columns.CommaList());
      ForeignKeyDefinition fk = person.ForeignKeys["FK_Person_Vehicle"];
      // The foreign key's column is the very Column object of Car's ECO_ID, not a copy with the
      // same name.
      Assert.Same(read.Databases[""].Tables["Car"].Columns["ECO_ID"], fk.ForeignColumns[0]);
    }

    static string Elements(XmlDocument xml) { return Canonical(xml.DocumentElement); }

    /// <summary>
    /// Builds the string recursively: the sorted child strings, then the attributes in document
    /// order, then the node's own text. E.g. &lt;a x='1'&gt;&lt;c/&gt;&lt;b/&gt;&lt;/a&gt; becomes
    /// "a[x=1]{b[]{}c[]{}}".
    /// </summary>
    static string Canonical(XmlNode node)
    {
      var children = new System.Collections.Generic.List<string>();
      foreach (XmlNode child in node.ChildNodes)
        children.Add(Canonical(child));
      // Only children are sorted; attribute order still counts.
      children.Sort(System.StringComparer.Ordinal);
      var attributes = new System.Collections.Generic.List<string>();
      if (node.Attributes != null)
        foreach (XmlAttribute a in node.Attributes)
          attributes.Add(a.Name + "=" + a.Value);
      return node.Name + "[" + string.Join(" ", attributes) + "]{" + string.Join("", children) + node.Value + "}";
    }

    [Fact]
    public void AVersionedAliasReadsBothItsTimeColumns()
    {
      var xml = new XmlDocument();
      // A table with both time columns and an alias that claims both.
      xml.LoadXml("<ORMapping><Database Name=''><Table Name='T'><Column Name='TIMESTAMPSTART'/><Column Name='TIMESTAMPSTOP'/></Table></Database>" +
        "<ClassDef Name='C'><AliasDef Name='A' Table='T' ContainsStartTime='True' ContainsStopTime='True'/></ClassDef></ORMapping>");
      AliasDefinition alias = new ORMappingXmlReader().ReadMappingXml(xml).Classes["C"].Aliases["A"];
      Assert.Equal("TIMESTAMPSTART", alias.StartTimeColumn.Column.Name);
      Assert.Equal("TIMESTAMPSTOP", alias.StopTimeColumn.Column.Name);
    }

    [Fact]
    public void IndexOnAnUndefinedColumnIsAMappingError()
    {
      var xml = new XmlDocument();
      // The index lists columns A and B, but the table defines only A.
      xml.LoadXml("<ORMapping><Database Name=''><Table Name='T'><Column Name='A'/>" +
        "<Index Name='IX' Columns='A, B'/></Table></Database></ORMapping>");
      Assert.True(new ORMappingXmlReader().ReadMappingXml(xml).HasErrors);
    }
  }
}
