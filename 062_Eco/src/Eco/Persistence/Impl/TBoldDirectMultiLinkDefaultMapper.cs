/*
 * Fetches a many-valued association end from the far class's table, where that class's
 * back-pointing single link selects the rows. Each row's id becomes one element of a
 * MultiAssociationEnd, and in compare mode the held list is checked against the fetched one.
 */
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
  public class TBoldDirectMultiLinkDefaultMapper : TBoldMultiLinkDefaultMapper
  {
    public override ClassPersistenceMapper LinkClassObjectMapper
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Equal when the counts match and every held id, after translation, is among the fetched ids;
    /// order is not compared, so held [X, Y] and fetched [Y, X] are equal.
    /// </summary>
    protected override bool CompareValuesToLists(
                                ObjectId OwningId, 
                                AssociationEnd MemberInterface,
                                ObjectIdList ListOfClosestEnd,
                                ObjectIdList ListOfRemoteEnd,
                                IdTranslationList TranslationList)
    {
      ObjectIdList AssEndMemberList = ((MultiAssociationEnd)MemberInterface).List;
      bool result = AssEndMemberList.Count == ListOfClosestEnd.Count;
      if (result)
      {
        for (int idx = 0; idx < AssEndMemberList.Count; ++idx)
        {
          result = result && ListOfClosestEnd.Contains(TranslationList.TranslateToNewId(AssEndMemberList[idx]));
        }
      }
      return result;
    }

    public TBoldDirectMultiLinkDefaultMapper(
      IClass umlClass, 
      ClassPersistenceMapper Owner, 
      int MemberIndex, 
      IAssociationEnd associationEnd) : base(umlClass,Owner,MemberIndex,associationEnd )
    {
      // The far class holds the link rows, and the opposite end is its single link pointing back
      // here. With no link class, closest and remote are the same class and there is no inner
      // link.
      IClass closestClass = associationEnd.Class_;
      ClosestOtherEndObjectMapperIndex = closestClass.InternalIndex;
      fClosestOtherEndMemberIndex = associationEnd.OppositeEnd.IndexInAllStructuralFeatures;

      RemoteOtherEndObjectMapperIndex = ClosestOtherEndObjectMapperIndex;
      fRemoteInnerLinkMemberIndex = -1;
    }

    protected override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
    {
      ObjContents.SetMember(MemberIndex, new MultiAssociationEnd(ListOfClosestEnd));
    }
  }
}
