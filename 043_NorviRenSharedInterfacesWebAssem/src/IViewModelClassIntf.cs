/*
 * Class metadata: a runtime name, and columns fetched by index, with ColumnCount giving how many
 * there are.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IViewModelClassIntf
    {
        string RuntimeName { get; }

        IViewModelColumnIntf GetColumn(int index);

        int ColumnCount { get; }
    }
}
