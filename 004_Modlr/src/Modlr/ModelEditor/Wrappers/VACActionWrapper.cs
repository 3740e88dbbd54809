/*
 * Extends ActionWrapper for class, global and context actions. Global actions add nothing; the
 * other two add "Misc" descriptors whose expression strings display the names of the class or view
 * models the action is bound to.
 */
using System.Windows.Forms;
using Eco.Handles;
using Eco.ModelLayer;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	public class ClassActionWrapper : ActionWrapper
	{
		public ClassActionWrapper(TelmeVan.ClassAction act, NotifyChangedObject notifyChanged)
			: base(act, notifyChanged)
        {
			AddDefaultPropertyDescriptor("Class", "Misc","self.ClassToPerformActionOn.Name.AsString", act);
			// For a drag action, a second descriptor, also named "Class", is added to show the
			// name of the dragged argument's class.
			if (act.IsDragAction) AddDefaultPropertyDescriptor("Class", "Misc", "self.DraggedArgumentClass.Name.AsString", act);
		}
	}

	public class GlobalActionWrapper : ActionWrapper
	{
		public GlobalActionWrapper(TelmeVan.GlobalAction act, NotifyChangedObject notifyChanged)
			: base(act, notifyChanged)
		{
		}
	}

	public class ContextActionWrapper : ActionWrapper
	{
		public ContextActionWrapper(TelmeVan.ContextAction act, NotifyChangedObject notifyChanged)
			: base(act, notifyChanged)
        {
			AddDefaultPropertyDescriptor("ViewModel", "Misc", "self.ViewModelContext.Name.AsString", act);
			AddDefaultPropertyDescriptor("OnlyInThis", "Misc", "self.OnlyInThis.Name.AsString", act);
		}
	}
}
