/*
 * Tests a data migration: every object in a saved space is dumped from the cache into a datablock
 * and then to XML. The XML is parsed back and each object is created again in a fresh space that
 * has no persistence. Loading takes two passes. The first pass creates a new object for each entry
 * and maps the file's keys to the new locators. The second pass copies the members and uses that
 * map to point links at the new objects. A second test checks that a member the model lacks is
 * dropped, and that strict parsing rejects it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Eco.Cache;
using Eco.DataRepresentation;
using Eco.Framework.DefaultImpl;
using Eco.Framework.Impl;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Core.Tests
{
  /// <summary>
  /// The prototype's data migration (004's DataMigrate): the whole cache as a datablock, the
  /// datablock as XML and back, and its objects created again in a new space with their links.
  /// </summary>
  public class MigrationFileTests
  {
    [Fact]
    public void AllObjectsGoToTheMigrationFileAndComeBackInANewSpace()
    {
      string file = Path.Combine(Path.GetTempPath(), "eco-migrate-" + Guid.NewGuid().ToString("N") + ".xml");
      var space = new DemoEcoSpace { PersistenceMapper = new PersistenceMapperXml { FileName = file } };
      space.Active = true;
      // The quotes and angle brackets in the name check that XML escaping survives the round trip.
      var ann = new Person(space) { Name = "Ann \"A\" <x>", FavouriteColour = Colour.Green };
      new Car(space) { Plate = "AB-1", Owner = ann };
      new Car(space) { Plate = "CD-2" };
      space.GetEcoService<IPersistenceService>().UpdateDatabaseWithList(space.GetEcoService<IDirtyListService>().AllDirtyObjects());
      ICache cache = space.GetEcoService<ICacheContentService>().Cache;
      Datablock dump = PersistenceHandlerImpl.BuildBlockForUpdate(cache, cache.GetAllLocators(), true, true);
      XDocument xml = new DatablockConverter(space.TypeSystem).ConvertToXml(dump, false);
      space.Active = false;
      // The XML document stays in memory, so the backing file can go once the space is closed.
      File.Delete(file);

      // Three objects were dumped: one person and two cars.
      Assert.Equal(3, xml.Root.Elements("Object").Count());
      var car = xml.Root.Elements("Object").Single(o => o.Elements("M").Any(m => m.Value == "AB-1"));
      // The Owner member of car AB-1 holds an Id element whose class attribute names Person.
      Assert.Equal("Person", (string)car.Elements("M").Single(m => (string)m.Attribute("n") == "Owner").Element("Id").Attribute("class"));

      // read back as DataMigrate's LoadAllFromFile does: new objects, keys of the file mapped to them
      var target = new DemoEcoSpace();
      target.Active = true;
      var ca = (CacheImpl)target.GetEcoService<ICacheContentService>().Cache;
      // The document is parsed again from its text, so the load reads only what the serialised XML
      // holds.
      Datablock read = new DatablockConverter(target.TypeSystem) { Compact = true }.ConvertToDatablock(XDocument.Parse(xml.ToString()));
      // Maps each key from the file to its new locator; Add throws if two entries share a key.
      var old2new = new Dictionary<object, CacheLocator>();
      // All objects must exist before any member is set, because a link may name an object later
      // in the list.
      foreach (var contents in read.List)
      {
        var loc = (CacheLocator)ca.CreateNewObject(target.TypeSystem.AllClasses[contents.ObjectId.ClassId]);
        old2new.Add(contents.ObjectId.Key, loc);
        // The contents take the new id, so the second pass finds the new locator through it.
        contents.ObjectId = loc.ObjectId;
      }
      foreach (var contents in read.List)
      {
        var loc = ca.GetEnsuredLocatorById(contents.ObjectId);
        IClass cl = target.TypeSystem.AllClasses[contents.ObjectId.ClassId];
        // Member i of the contents belongs to feature i of the class's AllStructuralFeatures.
        for (int i = 0; i < contents.Members.Count; i++)
        {
          object o = contents.GetMember(i);
          if (o == null)
            continue;
          // A link holds the file's id of its target; an empty end stays unset, and any other is
          // swapped for the new locator, e.g. Ann's key in the file becomes her new locator.
          if (o is SingleAssociationEnd)
          {
            var id = ((SingleAssociationEnd)o).Id;
            if (id == null)
              continue;
            o = old2new[id.Key];
          }
          ca.SetCurrentValue(loc, cl.AllStructuralFeatures[i], o);
        }
        // Marked saved and existing, so the space treats the objects as loaded ones rather than
        // new objects to insert.
        ca.SetPersistenceState(loc, PersistenceState.Saved);
        ca.SetExistenceState(loc, ExistenceState.Exists);
      }

      var people = target.GetEcoService<IExtentService>().AllInstances<Person>().ToList();
      Assert.Equal("Ann \"A\" <x>", people.Single().Name);
      Assert.Equal(Colour.Green, people.Single().FavouriteColour);
      var cars = target.GetEcoService<IExtentService>().AllInstances<Car>().OrderBy(c => c.Plate).ToList();
      Assert.Equal(new[] { "AB-1", "CD-2" }, cars.Select(c => c.Plate).ToArray());
      Assert.Same(people.Single(), cars[0].Owner);
      // CD-2 was saved without an owner and must stay that way.
      Assert.Null(cars[1].Owner);
    }

    [Fact]
    public void AMemberTheModelLacksIsSkippedUnlessParsingIsStrict()
    {
      var space = new DemoEcoSpace();
      space.Active = true;
      // Car has no Colour member in the model, so non-strict parsing drops it and keeps Plate and
      // the key 7.
      var xml = XDocument.Parse("<Datablock><Object class=\"Car\" key=\"7\"><M n=\"Plate\">X-1</M><M n=\"Colour\">Red</M></Object></Datablock>");
      Datablock read = new DatablockConverter(space.TypeSystem).ConvertToDatablock(xml);
      IClass car = space.TypeSystem.AllClasses.GetItemByName("Car");
      Assert.Equal("X-1", read.List.Single().GetMember(car.AllStructuralFeatures.GetItemByName("Plate").IndexInAllStructuralFeatures));
      Assert.Equal(7, read.List.Single().ObjectId.Key);
      // With StrictParsing the same XML is rejected.
      Assert.Throws<InvalidOperationException>(() => new DatablockConverter(space.TypeSystem) { StrictParsing = true }.ConvertToDatablock(xml));
    }
  }
}
