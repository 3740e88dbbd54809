using Eco.Persistence.Connection;
using Eco.Persistence.ORMapping;

namespace Eco.Persistence {
    /// <summary>
    /// This interface is used to generate t-sql for all scenarios where something can
    /// vary in the t-sql when getting autoinc id of a row. Example: Mssql 2000 vs Mssql 2005+
    /// </summary>
    public interface IAutoIncIdMapper {

        /// <summary>
        /// Called once per auto-increment column so the database can prepare that column before
        /// use.
        /// </summary>
        void InitializeAutoIncField(string tableName, string columnName, IDatabase database);

        /// <summary>
        /// Returns the T-SQL declaration of an AutoInc column.
        /// </summary>
        string ColumnTypeForAutoInc();

        /// <summary>
        /// Gets the t-sql for getting the value of the autoincfield after an update
        /// </summary>
        string GetAutoIncValueRetrievalQuery(string tableName, string columnName);
    }
}
