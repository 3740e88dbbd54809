/*
 * Declares adding menu items and separators, each with a preferred sort order.
 */
namespace Eco.Ide
{
    public interface IMenuService
    {
        void AddMenuItem(string name, string caption, System.EventHandler onClick, System.EventHandler onPopup, object bitmap, int preferedSortOrder);
        void AddSeparator(string name, int preferedSortOrder);
    }
}
