using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Edits the expression of an IHasEditableExpression in the OCL editor, which checks it against the
	/// component's static context; the subclass picks the language (type service) it is checked in.
	/// </summary>
	public abstract class ExpressionEditor : ModalExpressionEditor
	{
		protected ExpressionEditor()
		{
		}

		protected abstract Eco.Services.ITypeService getOclTypeService(Eco.Services.IStaticContext staticContext);

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IHasEditableExpression editable = context == null ? null : context.Instance as IHasEditableExpression;
			if (editable == null || editable.StaticContext == null)
				return value;
			Eco.Services.IStaticContext staticContext = editable.StaticContext;
			System.ComponentModel.Design.IHelpService helpService = provider == null ? null : provider.GetService(typeof(System.ComponentModel.Design.IHelpService)) as System.ComponentModel.Design.IHelpService;
			string header = context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : "Expression";
			OclEditorResult result = OclEditorSupport.ShowEditor(header, getOclTypeService(staticContext), staticContext.TypeSystem,
				staticContext.StaticUmlType, value as string, staticContext.VariableList, false, editable.ExpectedType, helpService, null, null, null, null);
			return result.DialogResult == DialogResult.OK ? result.Expression : value;
		}
	}
}
