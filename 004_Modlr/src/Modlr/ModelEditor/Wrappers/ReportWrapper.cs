/*
 * Wraps reports and report columns for editing. Each constructor registers default descriptors for
 * named properties of the wrapped object, all in the "Misc" category, and change reports go
 * through the base wrapper.
 */
using System.Windows.Forms;
using Eco.ModelLayer;
using Modlr.ModelEditor;
using TelmeVan;

namespace Modlr.ModelEditor.Wrappers
{
	public class ReportWrapper : EcoObjectWrapper
	{

		public ReportWrapper(Report report, NotifyChangedObject notifyChanged) : base(report, notifyChanged)
		{
			AddDefaultPropertyDescriptor("Name", "Misc", report);
		}
	}

	public class ReportColumnWrapper : EcoObjectWrapper
	{
		public ReportColumnWrapper(ReportColumn reportColumn, NotifyChangedObject notifyChanged) : base(reportColumn, notifyChanged)
		{
			// A column exposes its style reference, size, position, render mode and fixed-size
			// flags, but not a name.
			AddDefaultPropertyDescriptor("StyleRef", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("Width", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("Height", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("XPos", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("YPos", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("RenderAs", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("FixedWidth", "Misc", reportColumn);
			AddDefaultPropertyDescriptor("FixedHeight", "Misc", reportColumn);
		}
	}
}
