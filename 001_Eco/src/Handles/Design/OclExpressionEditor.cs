/*
 * Design-time editors and a converter for expression properties. ModalExpressionEditor makes the
 * property grid open a modal dialog. The three ExpressionEditor subclasses differ only in the type
 * service they take from the static context: OCL, action language or OCL PS. OclVariableConverter
 * lets code serialization write an OclVariable as a constructor call with its variable name and
 * element handle.
 */
using System;
using Eco.Ide;

namespace Eco.Handles.Design
{
    public abstract class ModalExpressionEditor:  System.Drawing.Design.UITypeEditor 
	{
		protected ModalExpressionEditor()
		{
		}
		/// <summary>
		/// Modal makes the property grid show an ellipsis button that opens a dialog.
		/// </summary>
		public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context) 
		{
			return System.Drawing.Design.UITypeEditorEditStyle.Modal;
		}
	}

	public class OclExpressionEditor : ExpressionEditor
	{
		public OclExpressionEditor(): base() { }

		/// <summary>
		/// Each of these overrides throws on a null context instead of returning null.
		/// </summary>
		protected override Eco.Services.ITypeService getOclTypeService(Eco.Services.IStaticContext staticContext)
		{
		    if(staticContext == null) throw new ArgumentNullException("staticContext");
			return staticContext.OclTypeService;
		}
	}
	public class ActionExpressionEditor : ExpressionEditor
	{
		public ActionExpressionEditor(): base() { }

		protected override Eco.Services.ITypeService getOclTypeService(Eco.Services.IStaticContext staticContext)
		{
			if(staticContext == null) throw new ArgumentNullException("staticContext");
			return staticContext.ActionLanguageTypeService;
		}
	}
	public class OclPsExpressionEditor : ExpressionEditor
	{
		public OclPsExpressionEditor(): base() { }

		protected override Eco.Services.ITypeService getOclTypeService(Eco.Services.IStaticContext staticContext)
		{
			if(staticContext == null) throw new ArgumentNullException("staticContext");
			return staticContext.OclPsTypeService;
		}
	}

	public class OclVariableConverter : System.ComponentModel.TypeConverter
	{
		public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
		{
			// Reporting InstanceDescriptor support is what lets code serialization ask ConvertTo
			// for a constructor description.
			if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
				return true;
			else
				return base.CanConvertTo(context, destinationType);
		}
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			if(destinationType == typeof(System.ComponentModel.Design.Serialization.InstanceDescriptor))
			{
				// A null value falls through to the base converter.
				if(value != null)
				{
					// The constructor is found by its (string, ElementHandle) signature, and the
					// argument array must follow that order. The false flag marks the description
					// as incomplete, so the serializer also writes the remaining properties.
					System.Reflection.ConstructorInfo c = typeof(Eco.Handles.OclVariable).GetConstructor(new Type[] { typeof(string), typeof(Eco.Handles.ElementHandle) });
					Eco.Handles.OclVariable toConvert = (Eco.Handles.OclVariable)value;
					return new System.ComponentModel.Design.Serialization.InstanceDescriptor(c, new object[] { toConvert.VariableName, toConvert.ElementHandle }, false);
				}
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}

	}
}
