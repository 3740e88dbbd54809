/*
 * Builds a small in-memory model and configurations for tests. Build creates the type system, both
 * classes, their attributes and the Driving association, then Ecoify resolves them. Its parameters
 * let a test rename Car's attribute or widen Vehicle's multiplicity. Config gives an engine's
 * configuration, and Mapping gives the mapping of a new database.
 */
using Eco.Persistence.Configuration;
using Eco.Persistence.ORMapping;
using Eco.UmlRt.Impl;

namespace Eco.Core.Tests
{
  /// <summary>
  /// Person (Name: String) and Car (Plate: Int32), linked by Driving: Person.Vehicle 0..1 and
  /// Car.Drivers 0..*. Built the way the model layer converts a model.
  /// </summary>
  static class TestModel
  {
    public static EcoTypeSystem Build(string carAttributeName = "Plate", string vehicleMultiplicity = "0..1")
    {
      // TypeSystemTests shows that the root class built for M is named MRoot.
      var ts = new EcoTypeSystem("M");
      var pkg = new Package("Pkg", ts);
      var person = AddClass(ts, pkg, "Person");
      var car = AddClass(ts, pkg, "Car");
      new UmlAttribute(person, "Name", ts.GetEnsuredSimpleType(typeof(string)));
      new UmlAttribute(car, carAttributeName, ts.GetEnsuredSimpleType(typeof(int)));
      var association = new UmlAssociation("Driving", ts);
      // Each end is created on the class that gets it as a feature. Its type becomes the other
      // end's class, so Person.Vehicle is typed Car.
      association.SetEnd(0, End(car, "Drivers", "0..*"));
      association.SetEnd(1, End(person, "Vehicle", vehicleMultiplicity));
      ts.AddPackage(pkg);
      ts.AddToAllPackages(pkg);
      // Ecoify runs last, after every class, attribute and end is in place.
      ts.Ecoify();
      return ts;
    }

    static UmlClass AddClass(EcoTypeSystem ts, Package pkg, string name)
    {
      var c = new UmlClass(name, ts);
      ts.AddClass(c);
      pkg.AddClass(c);
      return c;
    }

    static AssociationEndNormal End(UmlClass owner, string name, string multiplicity)
    {
      var end = new AssociationEndNormal(owner, name);
      // The multiplicity is parsed from text such as "0..*".
      end.Multiplicity = MultiplicityImpl.GetMultiplicity(multiplicity);
      end.IsNavigable = true;
      return end;
    }

    public static SqlDatabaseConfig Config(DataBaseEngine engine = DataBaseEngine.SqlServerSqlClient)
    {
      // No owner is passed; the engine initializer fills in quoting, mappers and templates.
      var config = new SqlDatabaseConfig(null);
      DatabaseEngineInitializer.InitializeDbEngineSettings(engine, config);
      return config;
    }

    /// <summary>The mapping a new database gets, as PersistenceMapperDb builds it.</summary>
    public static ORMappingDefinition Mapping(EcoTypeSystem ts, SqlDatabaseConfig config)
    {
      // A fresh builder on every call, so mappings never share state.
      var builder = new DefaultORMappingBuilder();
      builder.Initialize(ts, null, config, true);
      return builder.Mapping;
    }
  }
}
