using System;
using System.ComponentModel;

namespace Eco.Handles.Design
{
	/// <summary>
	/// The editor the handles name for their Expression: opens the OCL editor in the language of the
	/// component's expression kind and returns the expression it gives.
	/// </summary>
	public class OclEditorWakeup : ModalExpressionEditor
	{
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IHasEditableExpression editable = context == null ? null : context.Instance as IHasEditableExpression;
			if (editable == null || editable.StaticContext == null)
				return value;
			string header = context.PropertyDescriptor != null ? context.PropertyDescriptor.DisplayName : "Expression";
			return OclEditorSupport.ShowEditor(header, provider, editable, false) ? editable.Expression : value;
		}
	}
}
