/*
 * Declares a persistence mapper that holds no database of its own, so each call is given the
 * database collection or single database to use. Its calls fetch datablocks by id, query ids by
 * condition with a result limit and offset, write updates, and convert between versions and clock
 * times.
 */
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Persistence.Connection;

namespace Eco.Internal.DefaultImpl {
    public interface IPersistenceMapperWithIDatabase {
        void Fetch(IDatabaseCollection databases, ObjectIdList idList, out Datablock datablock,
                   int[] memberIdList, FetchStrategy fetchStrategy);

        void FetchIDListWithCondition(IDatabaseCollection databases, Persistence.AbstractCondition condition,
                                      out ObjectIdList result,
                                      int maxResults, int offset);

        /// <summary>
        /// Hands back the id translations, the new version, the result and the sync version through
        /// out parameters.
        /// </summary>
        void Update(IDatabaseCollection databases, Datablock datablock, Persistence.UpdatePrecondition Precondition,
                    out IdTranslationList translationList, out int version,
                    out Persistence.UpdateResult result, out Persistence.SyncVersion syncVersion, ISyncSink syncSink);

        void VersionForTime(IDatabase database, System.DateTime clockTime, out int Version);

        void TimeForVersion(IDatabase database, int version, out System.DateTime clockTime);
    }
}
