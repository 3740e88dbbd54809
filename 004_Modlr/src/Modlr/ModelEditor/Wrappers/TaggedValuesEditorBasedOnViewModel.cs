/*
 * Opens the tagged-value editor as a modal dialog for the model element behind a wrapped property.
 * The property value itself is never changed, so the grid only gets a component-change
 * notification after the editor runs.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Eco.ModelLayer;
using Modlr.Logic;

namespace Modlr.ModelEditor.Wrappers
{
	public class TaggedValuesEditorBasedOnViewModel : UITypeEditor
	{
		public TaggedValuesEditorBasedOnViewModel()
		{
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (provider != null)
			{
				if (context == null) throw new ArgumentNullException("context");
                string fieldName = context.PropertyDescriptor.DisplayName;
                var wrapper = context.Instance as EcoObjectWrapper;
                if (wrapper != null)
				{
				 object selobj = wrapper.EcoObject;
                 // An object that is not a ModelElement is resolved through ResolveToDocumentable;
                 // if that still yields no ModelElement, nothing opens.
                 if (!(selobj is ModelElement))
                    selobj = Modlr.Logic.ModlrLogic.ResolveToDocumentable(selobj) as ModelElement;
                 if(selobj is ModelElement)
				 {
					 ModlrLogic.ShowTaggedValueEditor(selobj as ModelElement);
					 context.OnComponentChanged();
				 }
				}
			}
			return value;
		}
	}
}
