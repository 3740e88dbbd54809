using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	/// <summary>
	/// Property-sheet adapter for a value chain step: its texts, tagged values and tag extensions.
	/// </summary>
	public class VACStepWrapper : EcoObjectWrapper
	{
		public VACStepWrapper(VACStep step, NotifyChangedObject notifyChanged)
			: base(step, notifyChanged)
		{
			AddDefaultPropertyDescriptor("Name", "Misc", step);
			AddDefaultPropertyDescriptor("PresentationName", "Misc", step);
			AddDefaultPropertyDescriptor("Description", "Misc", step);
			AddDefaultPropertyDescriptor("ParallellWithPrev", "Misc", step);
			AddPropertyDescriptor(new TaggedValuesDescriptor(step, "Misc", new NotifyChanged(NotifyChanged), TaggableEnum.VACStep));
			AddTagExtensionWrappers(step, new NotifyChanged(NotifyChanged));
		}
	}
}
