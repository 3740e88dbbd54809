/*
 * A row cursor: Open it, read fields by name or position, step with Next or MoveBy until Eof, then
 * Close it.
 */
namespace Eco.Persistence.Connection
{
    public interface IDataSet
    {
        IField FieldByName(string fieldName);
        void Close();
        bool Eof { get; }
        int FieldCount { get; }
        IField this[int index] { get; }
        void Next();
        void Open();
        int MoveBy(int distance);
    }
}
