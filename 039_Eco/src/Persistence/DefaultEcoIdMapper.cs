using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Threading;
using Eco.DataRepresentation;
using Eco.Interfaces;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Support;

namespace Eco.Persistence
{
    /// <summary>
    /// This is the ID mapper used by Eco to map/generate IDs.
    /// The id value is mapped directly to the underlying table's id-column (the column which the primary key consists of).
    /// New ids are reserved in blocks from the id table.
    /// </summary>
    public class DefaultEcoIdMapper : DefaultEcoKeyMapperBase, IKeyMapper
    {
        /// <summary>
        /// Per-thread block state: each thread hands out ids from its own reserved range, so the
        /// next id needs no lock between threads.
        /// </summary>
        private ThreadLocal<int> m_LastReservedId;
        private ThreadLocal<int> m_NextId;
        
        public DefaultEcoIdMapper()
        {
            // A ThreadLocal initial value set here reaches only the constructing thread; other
            // threads start at 0 and are reset in NewIdPreUpdate.
            m_LastReservedId = new ThreadLocal<int>();
            // -2 and -1 make the next id greater than the last reserved one, so the first request
            // always reserves a new block.
            m_LastReservedId.Value = -2;
            m_NextId = new ThreadLocal<int>();
            m_NextId.Value = -1;
        }

        protected override ISingleColumnAttributemapping KeyMapping
        {
            get { return Int32Mapper; }
        }

        /// <summary>
        /// Only the first key field and key mapper are read; this mapper keeps its id in a single
        /// integer column.
        /// </summary>
        public override ObjectId IdFromFields(IField[] keyFields, ArrayList keyMappers, int classId, int timeStamp)
        {
            Object dbValue = keyFields[0].Value;
            if (dbValue == null) // irrefutable id
                return null;

            object value = GetKeyMapper(0).ColumnToValue(dbValue);
            int key = (int) value;
            // INTERNALNULLKEY read from the column is treated as a null reference, like a database
            // NULL.
            if (key == INTERNALNULLKEY) // irrefutable id
                return null;

            // Int32.MaxValue marks an object without a timestamp, which gets a plain DefaultId.
            if (!(timeStamp == Int32.MaxValue)) // not IrregularObject
                return new TimestampedDefaultId(key, classId, timeStamp);
            return new DefaultId(key, classId); // IrregularObject
        }

        /// <summary>
        /// Hands out the next id from this thread's reserved block. It reserves a new block in the
        /// id table whenever the block is used up, of ReservedCount ids and at least one. Failures
        /// are wrapped in EcoCantGetNewObjectIdException.
        /// </summary>
        public ObjectId NewIdPreUpdate(IDatabase db, ObjectId oldId)
        {
            if (db == null)
                throw new ArgumentNullException("db");
            if (oldId == null)
                throw new ArgumentNullException("oldId");


            // Threads other than the constructing one see 0/0 here. Without this reset they would
            // issue id 0 before ever reserving a block.
            if (!m_LastReservedId.IsValueCreated || !m_NextId.IsValueCreated)
            {
                m_LastReservedId.Value = -2;
                m_NextId.Value = -1;
            }

            // A used-up block is always replaced; with ReservedCount at 0 the new block holds one id.
            if (m_NextId.Value > m_LastReservedId.Value)
            {
                if (ReservedCount.Value <= 0)
                    ReservedCount.Value = 1;
                // When the caller already has a transaction open, the reservation joins it and is
                // committed or rolled back with the caller's work.
                bool doCommit = !db.InTransaction;
                if (doCommit)
                    db.StartTransaction();

                IQuery selQuery = db.GetQuery();
                IExecQuery execQuery = db.GetExecQuery();
                try
                {

                    // The increment is done before the read so that, inside the transaction, the
                    // row is locked and no other process can reserve the same range.
                    execQuery.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "UPDATE {0} SET {1} = {2} + {3}",
                                                          db.Config.QuoteName(EffectiveIdTableName()),
                                                          db.Config.QuoteName(IDCOLUMN_NAME),
                                                          db.Config.QuoteName(IDCOLUMN_NAME), ReservedCount.Value));
                    execQuery.ExecSql(); ;

                    // After the update, the column holds the end of the reserved range plus one.
                    // For example, 100 becomes 110 when ReservedCount is 10.
                    selQuery.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "SELECT {0} FROM {1}",
                                                         db.Config.QuoteName(IDCOLUMN_NAME),
                                                         db.Config.QuoteName(EffectiveIdTableName())));
                    bool OK = false;
                    int newMinId = -1;
                    selQuery.Open();
                    try
                    {
                        if (!selQuery.Eof)
                        {
                            IField selField = selQuery[0];
                            newMinId = (int)Int32Mapper.ColumnToValue(selField.Value);
                            OK = true;
                        }
                    }
                    finally
                    {
                        selQuery.Close();
                    }
                    // An empty id table means no block was ever reserved. The row is created as if
                    // the counter had started at 1, so the first block is 1..ReservedCount.
                    if (!OK)
                    {
                        // With ReservedCount 10, the stored value is 11 and the block becomes ids
                        // 1..10.
                        newMinId = 1 + ReservedCount.Value;

                        execQuery.AssignSqlText(string.Format(CultureInfo.InvariantCulture,
                                                              "INSERT INTO {0} (PK, {1}) VALUES (0, {2})",
                                                              db.Config.QuoteName(EffectiveIdTableName()),
                                                              db.Config.QuoteName(IDCOLUMN_NAME), newMinId));
                        execQuery.ExecSql(); ;
                    }

                    if (doCommit)
                        db.Commit();

                    // For example, newMinId 110 and ReservedCount 10 give m_NextId 100 and
                    // m_LastReservedId 109, a block of 10 ids.
                    m_NextId.Value = newMinId - (ReservedCount.Value);
                    m_LastReservedId.Value = m_NextId.Value + ReservedCount.Value - 1;
                }
                catch (Exception e)
                {
                    // The transaction is rolled back only if this method started it; a transaction
                    // owned by the caller is left for the caller to end.
                    if (doCommit)
                        db.RollBack();

                    throw new EcoCantGetNewObjectIdException(string.Format(CultureInfo.InvariantCulture,
                                                                           InterfacesStringRes.sCantGetID(
                                                                               e.GetType().ToString(), e.ToString()), e));
                }
                finally
                {
                    db.ReleaseQuery(selQuery);
                    db.ReleaseExecQuery(execQuery);
                }
            }
            // The reservation request is used up by this call. Until something sets ReservedCount
            // again, later calls take ids from the current block and then from blocks of one id.
            ReservedCount.Value = 0;
            ObjectId ret = new DefaultId(m_NextId.Value, oldId.ClassId);
            m_NextId.Value++;
            return ret;
        }

        /// <summary>
        /// Constant for DefaultKeyMapper (<c>DefaultEcoIdMapper</c>)
        /// </summary>
        public static String DefaultKeyMapperName = "DefaultEcoIdMapper";
    }
}
