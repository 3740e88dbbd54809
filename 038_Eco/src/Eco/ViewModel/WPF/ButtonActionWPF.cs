using System.Windows.Controls;
using Eco.ViewModel.Runtime;

namespace Eco.ViewModel.WPF
{
    /// <summary>
    /// An action button of a rendered view model: the action column and the button that runs it,
    /// handed to an OnViewModelAction hook.
    /// </summary>
    public class ButtonActionWPF
    {
        public ViewModelColumn ViewModelColumn { get; set; }
        public Button Button { get; set; }
    }
}
