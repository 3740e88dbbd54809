/*
 * A parameterized statement run for its effect that reports the rows affected, with calls to
 * start, end or fail a batch.
 */
namespace Eco.Persistence.Connection
{
    public interface IExecQuery : IQueryBase, IParameterized
    {
        void StartSqlBatch();
        void EndSqlBatch();
        void FailSqlBatch();
        void ExecSql();
        int RowsAffected {get;}
    }
}
