/*
 * Event data pairing a requested view model name with an assignable Visual.
 */
using System;
using System.Windows.Media;

namespace Eco.ViewModel.WPF
{
    public class DesignTimeSubViewVisualArgs : EventArgs
    {
        public String RequestedViewModelName;
        public Visual ResultingViewModelVisual;
    }
}
