/*
 * Declares shared model-layer contracts: a name-based datatype lookup, the attribute mode values,
 * and handler signatures for model-change and package-readonly events.
 */
namespace Eco.ModelLayer{
  using System.CodeDom.Compiler;
  using System.Linq.Expressions;
  using Eco.ObjectRepresentation;
  using Eco.ObjectImplementation;
  using Eco.UmlRt;
  using Eco.UmlRt.Filter;

  public interface IDatatypeCache
  {
    Datatype GetDatatypeByName(string name);
  }

  /// <summary>
  /// Each member has an explicit number, so stored or compared values stay the same if the members
  /// are reordered.
  /// </summary>
  public enum AttributeModeEnum
  {
    Transient = 0,
    Persistent = 1,
    Derived = 2,
    DerivedSettable = 3
  }

  public delegate void EcoModelChangeEventHandler(object sender, EcoModelChangeEventArgs e);

  public delegate void EcoPackageReadonlyEventHandler(object sender, EcoPackageReadonlyEventArgs e);
}
