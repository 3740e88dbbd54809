/*
 * Adds settable SQL text to parameter access, and SqlText reads that text back.
 */
namespace Eco.Persistence.Connection
{
    public interface IQueryBase: IParameterized
    {
        void AssignSqlText(string sql);
        string SqlText { get;}
    }
}
