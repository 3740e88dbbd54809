/*
 * Exposes a model parameter in the property grid: Name and Kind under Misc, and Type under Misc
 * through a parameter type picker. The parameterless constructor registers no properties, so
 * SetupProperties must be called before use.
 */
using Eco.ModelLayer;
using Modlr.Logic;

namespace Modlr.ModelEditor.Wrappers
{
	public class ParameterWrapper : EcoObjectWrapper
	{
		public ParameterWrapper(Parameter par, NotifyChangedObject notifyChangedObject)
			: base(par, notifyChangedObject)
		{
			SetupProperties();
		}

		public ParameterWrapper()
		{
		}

		public void SetupProperties()
		{
			AddDefaultPropertyDescriptor("Name","Misc");
			AddDefaultPropertyDescriptor("Kind", "Misc");
			AddDefaultPropertyDescriptor("Type","Misc","Type", new ParameterTypePickerConverter());
		}
	}
}
