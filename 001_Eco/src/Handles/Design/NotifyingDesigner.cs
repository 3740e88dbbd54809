using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Eco.Handles.Design 
{
	/// <summary>
	/// This class provides a basic implementation for keeping a designer notified about
	/// runtime add/change/delete state for its component.
	/// </summary>
	public abstract class NotifyingDesigner : ComponentDesigner 
	{
		private IComponentChangeService componentChangeService;
		private ComponentEventHandler componentRemovedHandler;

		/// <summary>
		/// Notifies us whenever a component is removed.
		/// </summary>
		internal abstract void OnComponentRemoved(object sender, ComponentEventArgs e);

		/// <summary>
		/// This member is called when the designer that extends this class is initialized. We use it to
		/// hook certain events.
		/// </summary>
		public override void Initialize(IComponent component) 
		{
			base.Initialize(component);

			// Without the change service no removal notifications arrive and linked properties are
			// never cleared.
			componentChangeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			if (componentChangeService != null) 
			{
				// The delegate is kept so Dispose can unsubscribe the same instance.
				componentRemovedHandler = new ComponentEventHandler(OnComponentRemoved);
				componentChangeService.ComponentRemoved += componentRemovedHandler;
			}
		}

		/// <summary>
		/// Ensures that the designer unhooks all of its events when it is disposed.
		/// </summary>
		protected override void Dispose(bool disposing) 
		{
			try 
			{
				// Unhooking only when disposing and only if hooked keeps a repeated Dispose
				// harmless.
				if (disposing && 
					componentRemovedHandler != null && 
					componentChangeService != null) 
				{
					componentChangeService.ComponentRemoved -= componentRemovedHandler;
					// Cleared so a second Dispose does not unsubscribe again.
					componentRemovedHandler = null;
				}
			}
			finally 
			{
				// Always call the base's Dispose in Dispose, in a finally block.
				//
				base.Dispose(disposing);
			}
		}
	}
}
