/*
 * Event data that carries a view model instance in its public VM field.
 */
using Eco.ViewModel.Runtime;

namespace Eco.ViewModel.WPF {

	public class EventArgsForOnBeforeUseOfExternalExpressionForReadOnly : System.EventArgs{
		public Eco.ViewModel.Runtime.ViewModel VM;
		public EventArgsForOnBeforeUseOfExternalExpressionForReadOnly() {

		}
	}
}
