/*
 * A notification message and its icon, both read-only strings.
 */
namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface INotificationParams
    {
        string Message { get; }
        string Icon { get; }
    }
}
