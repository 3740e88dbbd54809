/*
 * Event data that carries one WPF Window through a settable property.
 */
using System;
using System.Windows;

namespace Eco.ViewModel.WPF
{
    public class NewAutoFormWPFCreatedEventArgs : EventArgs
    {
        public Window AutoFormWPF { get; set; }
    }
}
