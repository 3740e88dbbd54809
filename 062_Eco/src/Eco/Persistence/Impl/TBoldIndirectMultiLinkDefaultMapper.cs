/*
 * Maps a many-valued association that runs through an association (link) class, where each link is
 * its own object. The constructor points the closest end at the link class's mapper and the remote
 * end at the target class's mapper, and records which link-class member leads back here and which
 * leads away. Loaded id pairs are packed into an IndirectMultiAssociationEnd, and
 * CompareValuesToLists checks a member's held lists against freshly loaded ones.
 */
using System;
using Eco.Handles;
using Eco.DataRepresentation;
using Eco.UmlRt;
using Eco.Persistence;
using Collections.Pooled;

namespace Eco.Persistence.Impl
{
	public class TBoldIndirectMultiLinkDefaultMapper : TBoldMultiLinkDefaultMapper
	{
        /// <summary>
        /// Returns the link class's mapper, because the constructor stores the link class index as
        /// the closest end index.
        /// </summary>
        public override ClassPersistenceMapper LinkClassObjectMapper
        {
            get {return GetObjectPersistenceMapper(ClosestOtherEndObjectMapperIndex); }
        }

        protected override bool CompareValuesToLists(ObjectId OwningId, AssociationEnd MemberInterface, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd, IdTranslationList TranslationList)
        {
            ObjectIdList lst1 = ((IndirectMultiAssociationEnd)MemberInterface).List1;
            ObjectIdList lst2 = ((IndirectMultiAssociationEnd)MemberInterface).List2;
            // Only List1's count is checked against the closest-end list; if it differs, the
            // element loop is skipped and false is returned.
            bool res = lst1.Count == ListOfClosestEnd.Count;
            if (res)
            {
                for (int i = 0; i < lst1.Count; i++)
                {
                    // Ordered ends must match position by position after old ids are translated;
                    // unordered ends only need each translated id to be present, so [A,B] against
                    // [B,A] passes unordered but fails ordered.
                    if (Ordered)
                    {
                        res = res && (ListOfClosestEnd[i].Equals(TranslationList.TranslateToNewId(lst1[i]))) &&
                         (ListOfRemoteEnd[i].Equals(TranslationList.TranslateToNewId(lst2[i])));
                    }
                    else
                    {
                        res = res && (ListOfClosestEnd.Contains(TranslationList.TranslateToNewId(lst1[i]))) &&
                         (ListOfRemoteEnd.Contains(TranslationList.TranslateToNewId(lst2[i])));
                    }
                }
            }
            return res;
        }

        public TBoldIndirectMultiLinkDefaultMapper(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IAssociationEnd associationEnd) : base(umlClass, Owner, MemberIndex, associationEnd)
        {
            IsIndirect = true;
            IClass linkClass = associationEnd.AssociationClass;
            // The closest hop is from the owner to its link objects, found by the link-class end
            // that points back at the owner.
            ClosestOtherEndObjectMapperIndex = linkClass.InternalIndex;
            fClosestOtherEndMemberIndex = associationEnd.AssociationClassEndPointingHere.IndexInAllStructuralFeatures;

            // The remote hop is from the link object onward to the target class, through the
            // link-class end that points away.
            RemoteOtherEndObjectMapperIndex = associationEnd.Class_.InternalIndex;
            fRemoteInnerLinkMemberIndex = associationEnd.AssociationClassEndPointingAway.IndexInAllStructuralFeatures;
        }
        /// <summary>
        /// Link ids and target ids are stored together as parallel lists in one member value.
        /// </summary>
        protected override void StuffValuesFromLists(ObjectContents ObjContents, int MemberIndex, ObjectIdList ListOfClosestEnd, ObjectIdList ListOfRemoteEnd)
        {
            ObjContents.SetMember(MemberIndex, new IndirectMultiAssociationEnd(
                ListOfClosestEnd,ListOfRemoteEnd));
        }

    }
}
