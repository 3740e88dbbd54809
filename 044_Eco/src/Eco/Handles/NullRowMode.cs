namespace Eco.Handles
{
    /// <summary>
    /// Whether, and where, a rendered list shows an extra row that stands for null.
    /// </summary>
    public enum NullRowMode
    {
        None,
        NullRow,
        AsNullRow,
        AllowNullRow,
        NormalRow,
        NullRowIfEmpty,
        NullPlusNonzeroCount,
        WithNulls,
        AddColItself,
        Beginning,
        End,
        Last,
        AlwaysLast,
        NoNullRows,
        noNullrow
    }
}
