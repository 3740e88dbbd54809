/*
 * Exposes a TelmeVan Category for editing through property descriptors: its Name under "Misc", and
 * a ColorOnClasses color descriptor that reports edits through NotifyChanged.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Eco.Handles;
using Eco.ModelLayer;
using TelmeVan;
using static System.Windows.Forms.ListView;

namespace Modlr.ModelEditor.Wrappers
{
	public class CategoryWrapper : EcoObjectWrapper
	{
		public CategoryWrapper(TelmeVan.Category categ, NotifyChangedObject notifyChanged)
			: base(categ, notifyChanged)
        {
			AddDefaultPropertyDescriptor("Name", "Misc", categ);
			AddPropertyDescriptor(new ColorDescriptor("ColorOnClasses", categ, new NotifyChanged(NotifyChanged)));
		}
	}
}
