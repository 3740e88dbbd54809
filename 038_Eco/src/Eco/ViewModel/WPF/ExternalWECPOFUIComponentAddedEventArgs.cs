/*
 * Event data that pairs an external UI component with the view model column it belongs to.
 */
using Eco.ViewModel.Runtime;
using System;

namespace Eco.ViewModel.WPF
{
	public class ExternalWECPOFUIComponentAddedEventArgs : EventArgs
	{
		public IExternalWECPOFUIComponent Component;
		public ViewModelColumn ViewModelColumn;
		public ExternalWECPOFUIComponentAddedEventArgs() {
		}
	}
}
