using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// The row type of an OCL collect with several expressions (list->collect(x | a, b, c)): a tuple
  /// with the parts Part1, Part2... of the expressions' types. One per type system and list of
  /// part types; it is in none of its packages, so it is neither persisted nor listed among the classes.
  /// </summary>
  public sealed class UmlTupleType : UmlClass, ITupleType
  {
    private static readonly ConditionalWeakTable<IEcoTypeSystem, Dictionary<string, UmlTupleType>> s_Types =
      new ConditionalWeakTable<IEcoTypeSystem, Dictionary<string, UmlTupleType>>();

    private UmlTupleType(EcoTypeSystem typeSystem, string name, IList<IClassifier> parts) : base(name, typeSystem)
    {
      for (int i = 0; i < parts.Count; i++)
        new UmlAttribute(this, "Part" + (i + 1), parts[i]);
      Ecoify(-1);
      EcoifyAllMembers();
    }

    public static UmlTupleType For(IEcoTypeSystem typeSystem, IList<IClassifier> parts)
    {
      string name = "Tuple(" + string.Join(", ", parts.Select(p => p.Name)) + ")";
      Dictionary<string, UmlTupleType> types = s_Types.GetValue(typeSystem, ts => new Dictionary<string, UmlTupleType>());
      lock (types)
      {
        UmlTupleType result;
        if (!types.TryGetValue(name, out result))
          types.Add(name, result = new UmlTupleType((EcoTypeSystem)typeSystem, name, parts));
        return result;
      }
    }

    ClassifierType IClassifier.ClassifierType
    {
      get { return ClassifierType.Tuple; }
    }
  }
}
