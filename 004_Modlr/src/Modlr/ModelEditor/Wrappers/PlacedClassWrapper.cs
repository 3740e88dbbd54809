/*
 * Adds diagram settings for a class placed on a diagram: feature visibility, a color descriptor
 * and a size descriptor. These come on top of the properties ClassWrapper sets up for the same
 * object.
 */
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	public class PlacedClassWrapper : ClassWrapper
	{
		public PlacedClassWrapper(PlacedClass placedClass, NotifyChangedObject notifyChanged)
			: base(placedClass, notifyChanged)
		{
			AddDefaultPropertyDescriptor("PickedFeatureVisibility","Diagram");
			AddPropertyDescriptor(new ColorDescriptor(placedClass, NotifyChanged));
			AddPropertyDescriptor(new PlacedShapeSizeDescriptor(placedClass, NotifyChanged));
		}
	}
}
