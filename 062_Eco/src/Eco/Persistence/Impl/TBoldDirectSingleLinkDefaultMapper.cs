/*
 * Fetches a single-valued association end that is stored as a back-pointing link in the far
 * class's table. The fetched row becomes a SingleAssociationEnd, and in compare mode the held id
 * is checked against it.
 */
using System;
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.UmlRt;

namespace Eco.Persistence.Impl
{
  public class TBoldDirectSingleLinkDefaultMapper : TBoldSingleLinkDefaultMapper
  {
    public TBoldDirectSingleLinkDefaultMapper(
      IClass umlClass, 
      ClassPersistenceMapper Owner, 
      int MemberIndex, 
      IAssociationEnd associationEnd)
      : base(umlClass,Owner,MemberIndex,associationEnd)
    {
      // The far class is both the closest and the remote end, and it is found through the opposite
      // end's index.
      IClass closestClass = associationEnd.Class_;
      ClosestOtherEndObjectMapperIndex = closestClass.InternalIndex;
      fClosestOtherEndMemberIndex = associationEnd.OppositeEnd.IndexInAllStructuralFeatures;

      RemoteOtherEndObjectMapperIndex = ClosestOtherEndObjectMapperIndex;
      fRemoteInnerLinkMemberIndex = -1;
    }

    public override ClassPersistenceMapper LinkClassObjectMapper
    {
      get
      {
        return null;
      }
    }

    protected override bool CompareValuesToLists(
                                ObjectId OwningId, 
                                AssociationEnd MemberInterface,
                                ObjectIdList ListOfClosestEnd,
                                ObjectIdList ListOfRemoteEnd,
                                IdTranslationList TranslationList)
    {
      // A held id must match exactly one fetched row after translation, and a null id must match
      // none. For example, held X with fetched [X, Y] fails because the count is 2.
      ObjectId tempObjecetId;

      tempObjecetId = ((SingleAssociationEnd)MemberInterface).Id;
      if (tempObjecetId != null)
      {
        if ((ListOfClosestEnd.Count != 1) 
          || (!ListOfClosestEnd[0].Equals(TranslationList.TranslateToNewId(tempObjecetId))) )
          return false;
      }
      else
      {
        if (ListOfClosestEnd.Count != 0)
          return false;
      }
      return true;
    }

    protected override void StuffValuesFromLists(ObjectContents ObjContents, 
                                                 int MemberIndex, 
                                                 ObjectIdList ListOfClosestEnd, 
                                                 ObjectIdList ListOfRemoteEnd)
    {
      // The value is taken from FirstIdInList over the fetched ids.
      ObjContents.SetMember(MemberIndex,
                            new SingleAssociationEnd(FirstIdInList(ListOfClosestEnd, ObjContents.ObjectId), -1));
    }
  }
}
