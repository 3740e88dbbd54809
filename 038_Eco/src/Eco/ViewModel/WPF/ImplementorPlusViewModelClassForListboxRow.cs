/*
 * Holds a runtime ViewModelClass and a ViewModelImplementorWPF in two settable properties, with no
 * behavior.
 */
using System.Windows.Controls;

namespace Eco.ViewModel.WPF
{
    public class ImplementorPlusViewModelClassForListboxRow
    {
        public Eco.ViewModel.Runtime.ViewModelClass ViewModelClass { get; set; }
        public ViewModelImplementorWPF ViewModelImplementorWPF { get; set; }
    }
}
