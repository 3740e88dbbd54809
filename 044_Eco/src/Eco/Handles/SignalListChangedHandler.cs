using System.ComponentModel;

namespace Eco.Handles
{
    /// <summary>
    /// Method stub for events associated with changing lists (ChangeItemCount/ChangedItemOrder)
    /// </summary>
    public delegate void SignalListChangedHandler(ListChangedEventArgs args);
}
