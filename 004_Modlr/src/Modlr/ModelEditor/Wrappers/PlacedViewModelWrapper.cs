/*
 * Shows a placed view model in the property grid with a color descriptor and its Width and Height
 * under the Diagram category.
 */
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	public class PlacedViewModelWrapper : EcoObjectWrapper
	{
		public PlacedViewModelWrapper(PlacedViewModel placedViewModel, NotifyChangedObject notifyChanged)
			: base(placedViewModel, notifyChanged)
		{
			AddPropertyDescriptor(new ColorDescriptor(placedViewModel, NotifyChanged));
			AddDefaultPropertyDescriptor("Width", "Diagram", placedViewModel);
			AddDefaultPropertyDescriptor("Height", "Diagram", placedViewModel);
		}
	}
}
