/*
 * Shows a placed diagram in the property grid with a color descriptor and the diagram's Width and
 * Height, read from the placed diagram itself.
 */
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	public class PlacedDiagramWrapper : EcoObjectWrapper
	{
		public PlacedDiagramWrapper(PlacedDiagram placedDiagram, NotifyChangedObject notifyChanged)
			: base(placedDiagram, notifyChanged)
		{
			AddPropertyDescriptor(new ColorDescriptor(placedDiagram, NotifyChanged));
            AddDefaultPropertyDescriptor("Width", "Diagram", placedDiagram);
            AddDefaultPropertyDescriptor("Height", "Diagram", placedDiagram);
		}
	}
}
