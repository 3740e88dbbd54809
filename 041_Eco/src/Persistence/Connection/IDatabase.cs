/*
 * Abstracts one database connection. It opens and closes the connection and brackets work with
 * StartTransaction, Commit and RollBack. It lends out query objects from GetQuery and
 * GetExecQuery, which are passed back to the matching Release methods. It also reads schema
 * information such as table names and index definitions. The underlying ADO.NET connection, its
 * configuration and the time it has been open since are exposed as well.
 */
using Eco.Persistence.Configuration;
using System;
using System.Collections.Generic;
using System.Data;

namespace Eco.Persistence.Connection
{
    public interface IDatabase
    {
        void StartTransaction();
        void Commit();
        void RollBack();
        void Open();
        void Close();
        IQuery GetQuery();
        void ReleaseQuery(IQuery query);
        IExecQuery GetExecQuery();
        void ReleaseExecQuery(IExecQuery query);

        void ReleaseCachedObjects();
        IList<String> AllTableNames(string pattern);
        bool TableExists(string tableName);
        /// <summary>
        /// Index definitions come back as an ADO.NET DataTable rather than a typed list.
        /// </summary>
        DataTable GetIndexDefsForTable(string tableName);

        bool Connected { get; }
        bool InTransaction { get; }
        IDbConnection DbConnection { get; }
        DateTime OpenSince { get; }
        void DisposeConnection();
        SqlDatabaseConfig Config { get; }
        string CheckQueryStatus();
    }
}
