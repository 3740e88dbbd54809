/*
 * Adds ordering to the non-embedded link mapper: Ordered is true when the association end is
 * declared ordered, which makes ProcessSQL read each row's order column.
 */
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
  public abstract class TBoldMultiLinkDefaultMapper : TBoldNonEmbeddedLinkDefaultMapper
  {
    private bool FOrdered;

    public override bool Ordered
    {
      get
      {
        return this.FOrdered;
      }
    }

    public TBoldMultiLinkDefaultMapper(
      IClass umlClass, 
      ClassPersistenceMapper Owner, 
      int MemberIndex, 
      IAssociationEnd associationEnd)
      : base(umlClass, Owner, MemberIndex, associationEnd)
    {
      this.FOrdered = associationEnd.Ordering == OrderingKind.Ordered;
    }
  }
}
