/*
 * One column value of the current row, read raw or as a 16-, 32- or 64-bit integer.
 */
namespace Eco.Persistence.Connection
{
    public interface IField
    {
        object Value { get; }
        short AsInt16 { get; }
        int AsInt32 { get; }
        long AsInt64 { get; }
    }
}
