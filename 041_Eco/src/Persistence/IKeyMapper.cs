/*
 * Maps object identities to and from database key columns. It writes an ObjectId into command
 * parameters and rebuilds one from key fields together with a class id and a timestamp. It builds
 * WHERE fragments for one id or a list of ids, optionally with a column prefix, and reports its
 * column count and column types. New ids are created either before an update, against a database,
 * or from attribute values with an id translation list. GetIdAllocationMode reports the mode in
 * use, and setup runs through Initialize and the database initialization calls.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Eco.DataRepresentation;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;

namespace Eco.Persistence {
    public interface IKeyMapper {
        void                    IdToParameters(ObjectId id,IDataParameter[] parameters);
        ObjectId                IdFromFields(IField[] keyFields,ArrayList keyMappers,int classId,int timeStamp);
        int                     ColumnCount();
        void                    ReserveId();
        ObjectId                NewIdPreUpdate(IDatabase db, ObjectId oldId);
        ObjectId                NewIdFromAttributes(ObjectContents objContents,ArrayList memberIndexes,IdTranslationList translationList);
        void                    InitializePSDescriptions(IDatabaseDefinition db);
        void                    InitializeDatabase(IDatabase db);
        void                    InitializeDatabaseScript(IList<string> script);
        IdAllocationMode        GetIdAllocationMode();
        string                  ColumnType(ArrayList KeyMappers,int columnNum);
        /// <summary>
        /// Receives the configuration along with the list of key mappers, the same kind of list
        /// that IdFromFields and ColumnType take.
        /// </summary>
        void                    Initialize(SqlDatabaseConfig config,ArrayList keyMappers);
        string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, IList<string> idColumns);
        string IdListToWhereFragment(ObjectIdCollection idList, IParameterized parameterized, IList<string> idColumns, string idPrefix);
        string IdToWhereFragment(ObjectId id, IParameterized parameterized, IList<string> idColumns);
        string IdToWhereFragment(ObjectId id, IParameterized parameterized, IList<string> idColumns, string idPrefix);
    }
}
