/*
 * Declares a model whose one class, Match, stores an int, a bool and a DateTime at member indexes
 * 0, 1 and 2 of its content, plus an EcoSpace built from that package. Each property reads with
 * its CLR type and writes with its own name. TypedEcoSpace builds one type service for the whole
 * process and hands that same instance to every space.
 */
using System;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlCodeAttributes;
using ObjectSpaceDemo;

namespace Eco.Core.Tests.Typed
{
  // A one-class model with an int, a bool and a DateTime attribute, for the column types an engine reads back
  [UmlElement("Package")]
  [UmlMetaAttribute("ownedElement", typeof(Match))]
  public abstract class TypedPackage
  {
  }

  [UmlElement]
  public class Match : DemoObject
  {
    /// <summary>
    /// The first constructor creates a new Match in the space the provider serves. The second wraps
    /// content that already exists.
    /// </summary>
    public Match(IEcoServiceProvider serviceProvider) : base(serviceProvider) { }
    public Match(IContent content) : base(content) { }

    [UmlElement(Index = 0)]
    public int Goals
    {
      // The index passed here must agree with the Index in the UmlElement attribute above. The
      // cast unboxes the object that the content returns for the type given.
      get { return (int)eco_Content.get_MemberByIndex_OfflineAware(0, typeof(int)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(0, value, "Goals"); }
    }

    [UmlElement(Index = 1)]
    public bool Won
    {
      get { return (bool)eco_Content.get_MemberByIndex_OfflineAware(1, typeof(bool)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(1, value, "Won"); }
    }

    [UmlElement(Index = 2)]
    public DateTime Played
    {
      get { return (DateTime)eco_Content.get_MemberByIndex_OfflineAware(2, typeof(DateTime)); }
      set { eco_Content.set_MemberByIndex_OfflineAware(2, value, "Played"); }
    }
  }

  [EcoSpace]
  public class TypedEcoSpace : DefaultEcoSpace
  {
    private static ITypeSystemService typeSystemProvider;

    protected TypedPackage IncludeEcoPackage_Eco_Core_Tests_Typed_TypedPackage;

    public static ITypeSystemService GetTypeSystemService()
    {
      // This is double-checked locking. The unlocked test skips the lock once the service exists.
      // The second test, under the lock, stops two threads that both saw null from building the
      // service twice.
      if (typeSystemProvider == null)
        lock (typeof(TypedEcoSpace))
          if (typeSystemProvider == null)
            typeSystemProvider = MakeTypeService(typeof(TypedEcoSpace));
      return typeSystemProvider;
    }

    protected override ITypeSystemService GetTypeSystemProvider()
    {
      return GetTypeSystemService();
    }
  }
}
