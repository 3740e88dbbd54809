/*
 * One error or warning entry, made of a type string and its text.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IDataError
    {
        string Type { get; }
        string Text { get; }
    }
}
