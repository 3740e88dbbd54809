/*
 * The main persistence mapper contract. It fetches object data by id list or by condition, pages
 * results with maxResults and offset, and writes a Datablock back. An update reports id
 * translations, a version, a sync version and a result. It also converts between clock times and
 * version numbers. SupportsSync advertises synchronization, and GetChangesSince returns the
 * changes after a sync version, taking an exclude list, along with the latest sync version.
 */
using System;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence.Connection;

namespace Eco.Persistence {
    public interface IPersistenceMapper {
        void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList,FetchStrategy fetchStrategy);
        void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset);
        void FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset);
        void VersionForTime(DateTime clockTime, out int version);
        void TimeForVersion(int version, out DateTime clockTime);
        bool SupportsSync { get; }
        void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList,out int version,out SyncVersion syncVersion, out UpdateResult result);
        void GetChangesSince(SyncVersion syncVersion,SyncVersion[] excludeList, out DBChangeCollection changes,out SyncVersion lastSyncVersion);
        SyncVersion CurrentSyncVersion { get; }
    }
}
