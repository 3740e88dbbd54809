/*
 * Shows a placed note in the property grid with a color descriptor plus Width and Height under the
 * Diagram category.
 */
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	public class PlacedNoteWrapper : EcoObjectWrapper
	{
		public PlacedNoteWrapper(PlacedNote placedNote, NotifyChangedObject notifyChanged)
			: base(placedNote, notifyChanged)
		{
			AddPropertyDescriptor(new ColorDescriptor(placedNote, NotifyChanged));
			AddDefaultPropertyDescriptor("Width", "Diagram", placedNote);
			AddDefaultPropertyDescriptor("Height", "Diagram", placedNote);
		}
	}
}
