/*
 * Fetches a single-valued end reached through an association class. Rows come from the link
 * class's table, selected by its end pointing here. Each row yields the link object id and,
 * through the link class's end pointing away, the remote object id; both ids form an
 * IndirectSingleAssociationEnd.
 */
using System;
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
  public class TBoldIndirectSingleLinkDefaultMapper : TBoldSingleLinkDefaultMapper
  {
    public TBoldIndirectSingleLinkDefaultMapper(
      IClass umlClass, 
      ClassPersistenceMapper Owner, 
      int MemberIndex, 
      IAssociationEnd associationEnd)
      : base(umlClass, Owner, MemberIndex, associationEnd)
    {
      // IsIndirect switches ProcessSQL to the link-table prefix, the remote inner link columns and
      // the separate member query on the remote class.
      IsIndirect = true;
      IClass closestClass = associationEnd.AssociationClass;
      ClosestOtherEndObjectMapperIndex = closestClass.InternalIndex;
      fClosestOtherEndMemberIndex = associationEnd.AssociationClassEndPointingHere.IndexInAllStructuralFeatures;

      // The object beyond the link is the class at this end, and the association class end
      // pointing away is the inner link that is read for RemoteId.
      IClass remoteClass = associationEnd.Class_;
      RemoteOtherEndObjectMapperIndex = remoteClass.InternalIndex;
      fRemoteInnerLinkMemberIndex = associationEnd.AssociationClassEndPointingAway.IndexInAllStructuralFeatures;
    }

    public override ClassPersistenceMapper LinkClassObjectMapper
    {
      get
      {
        return GetObjectPersistenceMapper(ClosestOtherEndObjectMapperIndex);
      }
    }

    protected override bool CompareValuesToLists(
                                ObjectId OwningId, 
                                AssociationEnd MemberInterface,
                                ObjectIdList ListOfClosestEnd,
                                ObjectIdList ListOfRemoteEnd,
                                IdTranslationList TranslationList)
    {
      IndirectSingleAssociationEnd SingleAssEnd = (IndirectSingleAssociationEnd)MemberInterface;
      // When a link object is held, the link object and the remote object must each match the
      // single fetched id. When none is held, only the closest list is checked and it must be
      // empty.
      if (SingleAssEnd.Id1 != null)
      {
        if (
            (ListOfClosestEnd.Count != 1) 
             || !ListOfClosestEnd[0].Equals(TranslationList.TranslateToNewId(SingleAssEnd.Id1))
           )
          return false;
        if ( (ListOfRemoteEnd.Count != 1)
             || !ListOfRemoteEnd[0].Equals(TranslationList.TranslateToNewId(SingleAssEnd.Id2))
          )
          return false;
      }
      else
      {
        if (ListOfClosestEnd.Count != 0)
          return false;
      }
      return true;
    }

    protected override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
    {
      // Both ids come from FirstIdInList on their own lists, which ProcessResult filled side by
      // side, one entry per row.
      ObjContents.SetMember(MemberIndex,
                            new IndirectSingleAssociationEnd(FirstIdInList(ListOfClosestEnd, ObjContents.ObjectId),
                               FirstIdInList(ListOfRemoteEnd, ObjContents.ObjectId)));
    }
  }
}
