/*
 * Exposes a SpanVariable's name, initial value, type name and user data as "Misc" descriptors,
 * then adds tag extension wrappers and a tagged-values descriptor.
 */
using System.Windows.Forms;
using Eco.Windows.Forms;
using TelmeVan;
using Eco.Handles;
using Eco.ModelLayer;

namespace Modlr.ModelEditor.Wrappers
{
	public class SpanVariableWrapper : EcoObjectWrapper
    {
        public SpanVariableWrapper(SpanVariable spanVariable, NotifyChangedObject notifyChanged)
            : base(spanVariable, notifyChanged)
        {
            AddDefaultPropertyDescriptor("Name", "Misc", spanVariable);
            AddDefaultPropertyDescriptor("InitialValue", "Misc", spanVariable);
            AddDefaultPropertyDescriptor("TypeName", "Misc", spanVariable);
            AddDefaultPropertyDescriptor("UserData", "Misc", spanVariable);

			AddTagExtensionWrappers(spanVariable, new NotifyChanged(NotifyChanged));
			// The descriptor is given TaggableEnum.SpanVariable as the kind of taggable element,
			// and it reports edits through the same NotifyChanged callback as the other
			// descriptors.
			AddPropertyDescriptor(new TaggedValuesDescriptor(spanVariable, "Misc", new NotifyChanged(NotifyChanged), TaggableEnum.SpanVariable));
		}
    }
}
