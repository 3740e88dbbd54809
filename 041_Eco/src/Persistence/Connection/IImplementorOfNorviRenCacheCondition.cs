/*
 * Lets an implementor handle a NorviRenCacheCondition into a supplied ObjectIdList, with the
 * mapper passed untyped as object.
 */
using Eco.DataRepresentation;
using Eco.Ocl.Impl;

namespace Eco.Persistence.Connection
{
    public interface IImplementorOfNorviRenCacheCondition
    {
        void HandleNorviRenCacheCondition(NorviRenCacheCondition condition, object systemPersistenceMapper_untyped, ObjectIdList resultList);
    }
}
