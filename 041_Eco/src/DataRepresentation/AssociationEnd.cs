/*
 * Abstract base for association-end data: each subclass must rewrite its ids through an
 * IdTranslationList and add them to an ObjectIdList, and KnownType lets data contracts carry all
 * four subclasses.
 */
using System.Runtime.Serialization;

namespace Eco.DataRepresentation
{
  ///<summary>
  /// Base for all different representations of an AssociationEnd.
  ///</summary>
  [DataContract]
  [KnownType(typeof(SingleAssociationEnd))]
  [KnownType(typeof(IndirectSingleAssociationEnd))]
  [KnownType(typeof(MultiAssociationEnd))]
  [KnownType(typeof(IndirectMultiAssociationEnd))]
  public abstract class AssociationEnd
  {
    public abstract void ApplyTranslationList(IdTranslationList translationList);
    public abstract void AddAllIds(ObjectIdList idList);
  }
}
