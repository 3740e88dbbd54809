/*
 * Enumerates the flex directions: row or column, each with a reversed form.
 */
namespace FlexPanelLayout
{
    public enum FlexDirection
    {
        Row,
        RowReverse,
        Column,
        ColumnReverse
    }
}
