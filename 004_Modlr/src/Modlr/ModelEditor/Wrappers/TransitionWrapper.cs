/*
 * Builds a transition's property sheet from two Misc rows, Guard and Trigger, added through the
 * base wrapper's default-descriptor helper.
 */
using Eco.ModelLayer;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Property-sheet adapter for a state-machine transition.
	/// </summary>
	public class TransitionWrapper : EcoObjectWrapper
	{
		public TransitionWrapper(Transition transition, NotifyChangedObject notifyChanged)
			: base(transition, notifyChanged)
		{
			// The path reaches the guard's body text.
			AddDefaultPropertyDescriptor("Guard", "Misc", "self.Guard.Body", transition);
			AddDefaultPropertyDescriptor("Trigger", "Misc", "self.Trigger.Name", transition);
		}
	}
}
