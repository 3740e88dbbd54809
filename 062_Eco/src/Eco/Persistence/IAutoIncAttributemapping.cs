using Eco.Persistence.Connection;

namespace Eco.Persistence
{
    /// <summary>
    /// An attribute mapping whose column gets its values from the database (identity, sequence
    /// or generated default).
    /// </summary>
    public interface IAutoIncAttributemapping
    {
        /// <summary>
        /// Makes the already created column generate its values, for databases that need more
        /// than the column type to do so.
        /// </summary>
        void MakeColumnAutoInc(string tableName, string columnName, IDatabase database);
    }
}
