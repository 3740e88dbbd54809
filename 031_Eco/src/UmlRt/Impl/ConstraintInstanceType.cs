using System.Runtime.CompilerServices;
using Eco.ObjectRepresentation;

namespace Eco.UmlRt.Impl
{
  /// <summary>
  /// The type of one row of the OCL operation Constraints: a tuple with the fields Broken, Name,
  /// Description, IsDeleteConstraint and ErrorLevel. One per type system; it is in none of its
  /// packages, so it is neither persisted nor listed among the classes.
  /// </summary>
  public sealed class ConstraintInstanceType : UmlClass, ITupleType, IConstraintInstanceType
  {
    private static readonly ConditionalWeakTable<IEcoTypeSystem, ConstraintInstanceType> s_Types =
      new ConditionalWeakTable<IEcoTypeSystem, ConstraintInstanceType>();

    private ConstraintInstanceType(EcoTypeSystem typeSystem) : base("Constraint", typeSystem)
    {
      ISimpleType boolean = typeSystem.GetEnsuredSimpleType(typeof(bool));
      ISimpleType text = typeSystem.GetEnsuredSimpleType(typeof(string));
      new UmlAttribute(this, "Broken", boolean);
      new UmlAttribute(this, "Name", text);
      new UmlAttribute(this, "Description", text);
      new UmlAttribute(this, "IsDeleteConstraint", boolean);
      new UmlAttribute(this, "ErrorLevel", typeSystem.GetEnsuredSimpleType(typeof(ErrorLevel)));
      Ecoify(-1);
      EcoifyAllMembers();
    }

    public static ConstraintInstanceType For(IEcoTypeSystem typeSystem)
    {
      lock (s_Types)
        return s_Types.GetValue(typeSystem, ts => new ConstraintInstanceType((EcoTypeSystem)ts));
    }

    ClassifierType IClassifier.ClassifierType
    {
      get { return ClassifierType.Tuple; }
    }
  }
}
