namespace Eco.Persistence.Connection
{
    /// <summary>
    /// A select statement and the forward cursor over its result: assign the SQL text and the
    /// parameters, Open, read rows with Next until Eof, then Close. Obtained from
    /// IDatabase.GetQuery and given back with IDatabase.ReleaseQuery.
    /// </summary>
    public interface IQuery : IQueryBase, IDataSet
    {
    }
}
