namespace Eco.Persistence
{
    /// <summary>
    /// A mapping whose column can not be ordered by as it is (long text types); it gives the
    /// expression to order by instead.
    /// </summary>
    public interface ICustomOrderByMapping
    {
        string GetOrderableColumn(string column);
    }
}
