/*
 * Exposes a SystemPersistenceMapper, built from the type system, the OR mapping and the databases,
 * behind the persistence interface, and passes updates, fetches, condition queries and
 * version/time lookups straight to it. Each of the three fetch operations first notes which
 * databases are not in a transaction, then runs the mapper, then commits any of those the mapper
 * left in a transaction; transactions the caller already had are left alone. The controller also
 * registers itself with the mapper as the handler for view model fetches, server-side view model
 * runs and the cache condition, and forwards each of these to a static event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Eco.UmlRt;
using Eco.DataRepresentation;
using Eco.Persistence.Connection;
using Eco.Ocl;
using Eco.Persistence;
using Eco.Persistence.Impl;
using Eco.Ocl.Impl;
using System.Transactions;
using Eco.Framework;

namespace Eco.Persistence.Impl
{
    public class TBoldPersistenceControllerDefault : IPersistenceMapperWithIDatabase, IImplementorOfViewModelFetch, IImplementorOfRunServerSideViewModelNowCondition, IImplementorOfNorviRenCacheCondition
    {
        public SystemPersistenceMapper PersistenceMapper { get; protected set; }

        public TBoldPersistenceControllerDefault(Eco.Services.ITypeSystemService typeSysteService, Eco.Persistence.ORMapping.ORMappingDefinition orMapping, IDatabaseCollection databases)
        {
            // The mapper must exist before the three Install calls, which give it this controller
            // as the implementor of its callbacks.
            PersistenceMapper = new SystemPersistenceMapper(typeSysteService, orMapping, databases);
            PersistenceMapper.InstallIImplementorOfViewModelFetch(this);
            PersistenceMapper.InstallIImplementorOfRunsServerSideViewModelNow(this);
            PersistenceMapper.InstallIImplementorOfNorviRenCacheCondition(this);
        }

        /// <summary>
        /// These events are static, so one handler serves every controller instance, and each
        /// handler receives the raising controller as sender. With no handler attached, a callback
        /// does nothing and leaves the result datablock or id list as the mapper passed it.
        /// </summary>
        public static event EventHandler<OnFetchViewModel_StartQueryArgs> OnFetchViewModel_StartQuery;
        public static event EventHandler<OnFetchViewModel_StreamFetchArgs> OnFetchViewModel_StreamFetchObjects;
        public static event EventHandler<OnFetchViewModel_StreamFetchArgs> OnFetchViewModel_StreamFetchIds;
        void IImplementorOfViewModelFetch.FetchViewModel_StartQuery(ViewModelCondition condition)
        {
            if (OnFetchViewModel_StartQuery != null)
                OnFetchViewModel_StartQuery(this, new OnFetchViewModel_StartQueryArgs() { Condition = condition, TypeSystem = PersistenceMapper.TypeSystem });
        }

        void IImplementorOfViewModelFetch.FetchViewModel_StreamFetchObjects(ViewModelStreamFetchCondition condition, Datablock result)
        {
            if (OnFetchViewModel_StreamFetchObjects != null)
                OnFetchViewModel_StreamFetchObjects(this, new OnFetchViewModel_StreamFetchArgs() { Condition = condition, ResultDatablock = result, TypeSystem = PersistenceMapper.TypeSystem });
        }

        void IImplementorOfViewModelFetch.FetchViewModel_StreamFetchIds(ViewModelStreamFetchCondition condition, ObjectIdList result)
        {
            if (OnFetchViewModel_StreamFetchIds != null)
                OnFetchViewModel_StreamFetchIds(this, new OnFetchViewModel_StreamFetchArgs() { Condition = condition, ResultIds = result, TypeSystem = PersistenceMapper.TypeSystem });
        }
        public static event EventHandler<OnRunServerSideViewModelFetchArgs> OnRunServerSideViewModel;
        void IImplementorOfRunServerSideViewModelNowCondition.RunServerSideViewModelNow(string serversideviewmodelname)
        {
            if (OnRunServerSideViewModel != null)
                OnRunServerSideViewModel(this, new OnRunServerSideViewModelFetchArgs() { ServerSideViewModelName = serversideviewmodelname });
        }

        public static event EventHandler<OnHandleNorviRenCacheConditionArgs> OnHandleNorviRenCacheCondition;
        void IImplementorOfNorviRenCacheCondition.HandleNorviRenCacheCondition(NorviRenCacheCondition condition, object systemPersistenceMapper_untyped, ObjectIdList resultList)
        {
            if (OnHandleNorviRenCacheCondition != null)
                OnHandleNorviRenCacheCondition(this, new OnHandleNorviRenCacheConditionArgs()
                {
                    NorviRenCacheCondition = condition,
                    SystemPersistenceMapper = systemPersistenceMapper_untyped as SystemPersistenceMapper,
                    ResultList = resultList,
                    DbId = condition.DbId
                });
        }

        /// <summary>
        /// Reports the new version only when the update did not fail; a null result counts as
        /// success, and a failed result gives -1.
        /// </summary>
        public void Update(IDatabaseCollection databases, Datablock dataBlock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out UpdateResult result, out SyncVersion syncVersion, ISyncSink syncSink)
        {
            // Builds the id list in the datablock's enumeration order, one id per object contents.
            var IdList = new ObjectIdList();
            foreach (ObjectContents objCont in dataBlock)
            {
                IdList.Add(objCont.ObjectId);
            }
            // Starts at 0 and is filled by PMUpdate through ref; it is copied to version only
            // after the failure check.
            int version1;
            version1 = 0;
            translationList = new IdTranslationList();
            PersistenceMapper.PMUpdate(databases, IdList, dataBlock, precondition, translationList, ref version1, out result, out syncVersion, syncSink);
            if (result == null || !result.Failed)
                version = version1;
            else
                version = -1;
        }
        public void Fetch(IDatabaseCollection databases, ObjectIdList objectIDList, out Datablock dataBlock, int[] memberIdList, FetchStrategy fetchStrategy)
        {
            var idTranslationList = new IdTranslationList();
            // The datablock is created from the count of requested ids, and the mapper then fills
            // it.
            dataBlock = new Datablock(objectIDList.Count);
            // Captured before the fetch, because afterwards the transactions the mapper opened
            // could no longer be told apart from the caller's.
            var cleanDatabases = GetCleanDatabases(databases);
            try
            {
                PersistenceMapper.PMFetch(databases, objectIDList, dataBlock, memberIdList, idTranslationList, fetchStrategy);
                // Id translations gathered during the fetch are applied to the result before it is
                // returned.
                dataBlock.ApplyTranslationList(idTranslationList);
            }
            finally
            {
                // Runs even when the fetch throws, so a transaction the fetch started is committed
                // rather than left open. Databases already in a transaction before the call are
                // not in the list, so they stay as they were.
                foreach (var db in cleanDatabases)
                {
                    if (db.InTransaction)
                        db.Commit();
                }
            }
        }

        /// <summary>
        /// Follows the same commit rule as Fetch and passes MaxResults and Offset to the mapper
        /// unchanged.
        /// </summary>
        public void FetchIDListWithCondition(IDatabaseCollection databases, AbstractCondition Condition, out ObjectIdList ResultList, int MaxResults, int Offset)
        {
            var cleanDatabases = GetCleanDatabases(databases);
            try
            {
                PersistenceMapper.PMFetchClassWithCondition(databases, out ResultList, Condition, MaxResults, Offset);
            }
            finally
            {
                foreach (var db in cleanDatabases)
                {
                    if (db.InTransaction)
                        db.Commit();
                }
            }
        }

        /// <summary>
        /// Like FetchIDListWithCondition, except the mapper returns the matching objects' data as a
        /// datablock instead of only their ids.
        /// </summary>
        public void FetchDatablockWithCondition(IDatabaseCollection databases, AbstractCondition Condition, out Datablock result, int MaxResults, int Offset)
        {
            var cleanDatabases = GetCleanDatabases(databases);
            try
            {
                PersistenceMapper.PMFetchDataWithCondition(databases, out result, Condition, MaxResults, Offset);
            }
            finally
            {
                foreach (var db in cleanDatabases)
                {
                    if (db.InTransaction)
                        db.Commit();
                }
            }
        }

        /// <summary>
        /// Passes straight to the mapper to turn a version number into its clock time;
        /// VersionForTime does the reverse.
        /// </summary>
        public void TimeForVersion(IDatabase Database, int version, out DateTime clockTime)
        {
            PersistenceMapper.PMTimeForTimestamp(Database, version, out clockTime);
        }

        public void VersionForTime(IDatabase database, DateTime clockTime, out int version)
        {
            PersistenceMapper.PMTimestampForTime(database, clockTime, out version);
        }

        /// <summary>
        /// Lists the databases not in a transaction at call time; if every database is already in
        /// one, the list is empty and nothing is committed afterwards.
        /// </summary>
        private List<IDatabase> GetCleanDatabases(IDatabaseCollection databases)
        {
            var result = new List<IDatabase>();
            foreach (IDatabase database in databases)
            {
                if (!database.InTransaction)
                    result.Add(database);
            }
            return result;
        }
    }
}
