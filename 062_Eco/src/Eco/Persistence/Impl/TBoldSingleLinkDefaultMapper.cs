/*
 * Shared base for association ends that hold at most one object, which it reports as never
 * ordered. FirstIdInList turns a loaded id list into a single id, or raises an error when several
 * objects claim the same target.
 */
using System;
using System.Text;
using Eco.DataRepresentation;
using Eco.UmlRt;
using Eco.Persistence;
namespace Eco.Persistence.Impl
{
    public abstract class TBoldSingleLinkDefaultMapper : TBoldNonEmbeddedLinkDefaultMapper
    {
        public override bool Ordered
        {
            get
            {
                return false;
            }
        }

        public TBoldSingleLinkDefaultMapper(IClass umlClass, ClassPersistenceMapper Owner, int MemberIndex, IAssociationEnd associationEnd) : base(umlClass, Owner, MemberIndex, associationEnd)
        {}

        /// <summary>
        /// An empty list yields null, one entry yields that id, and two or more throw
        /// InvalidOperationException listing every conflicting key.
        /// </summary>
        protected ObjectId FirstIdInList(ObjectIdList List, ObjectId targetId)
        {
            if (List.Count > 1)
            {
                StringBuilder st = new StringBuilder();
                st.AppendFormat("Ambiguous values for {0}.{1} for id {2}. ", ObjectPersistenceMapper.ExpressionName, ExpressionName,targetId.Key);
                st.AppendLine("The following objects (ids) all refer to the same target:");
                foreach (ObjectId id in List) st.AppendLine(id.Key.ToString());
                throw new InvalidOperationException(st.ToString());
            }

            if (List.Count == 0)
            {
                return null;
            }
            else return List[0];
        }


    }
}
