/*
 * The fetch, update and version-time operations of IPersistenceMapper, with the databases passed
 * in explicitly. Fetches and updates take a database collection, while the version-time
 * conversions take a single database. Update also takes an ISyncSink. Its out parameters come in a
 * different order from IPersistenceMapper, with the result placed before the sync version.
 */
using System;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence.Connection;

namespace Eco.Persistence {
    public interface IPersistenceMapperWithIDatabase {
        void Fetch(IDatabaseCollection databases, ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy);
        void FetchIDListWithCondition(IDatabaseCollection databases, AbstractCondition condition,out ObjectIdList result, int maxResults, int offset);
        void FetchDatablockWithCondition(IDatabaseCollection databases, AbstractCondition condition, out Datablock result, int maxResults, int offset);
        void Update(IDatabaseCollection databases, Datablock datablock, UpdatePrecondition Precondition, out IdTranslationList translationList, out int version, out UpdateResult result, out SyncVersion syncVersion, ISyncSink syncSink);
        void VersionForTime(IDatabase database, DateTime clockTime, out int Version);
        void TimeForVersion(IDatabase database, int version, out DateTime clockTime);
    }
}
