using Eco.ModelLayer;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Property-sheet adapter for a class shown on a diagram: the class's own settings (name,
	/// superclass picked among the allowed classes, abstract, tagged values and tag extensions);
	/// the wrapped object is the placement.
	/// </summary>
	public class ClassWrapper : EcoObjectWrapper
	{
		public ClassWrapper(PlacedClass placedClass, NotifyChangedObject notifyChanged)
			: base(placedClass, notifyChanged)
		{
			Class cls = placedClass.Class;
			if (cls == null)
				return;
			AddDefaultPropertyDescriptor("Name", "Misc", cls);
			AddDefaultPropertyDescriptor("Superclass", "Misc", "self.Superclass", cls, new WrappedPlacedClassPickerConverter_Super());
			AddDefaultPropertyDescriptor("IsAbstract", "Misc", cls);
			AddPropertyDescriptor(new TaggedValuesDescriptor(cls, "Misc", new NotifyChanged(NotifyChanged), TaggableEnum.Class));
			AddTagExtensionWrappers(cls, new NotifyChanged(NotifyChanged));
		}
	}
}
