using System;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Handles.Design
{
	/// <summary>
	/// Checks expressions of designed components against their static context and reports what fails
	/// in the form validation report.
	/// </summary>
	public static class EcoValidationHelper
	{
		/// <summary>
		/// Checks the expression of a component that has one (a handle, a column), in the language its
		/// expression kind says.
		/// </summary>
		public static void ValidateEcoComponent(FormValidatorArgs args)
		{
			IHasEditableExpression editable = args.Component as IHasEditableExpression;
			if (editable == null || editable.StaticContext == null)
				return;
			IStaticContext staticContext = editable.StaticContext;
			ITypeService typeService;
			switch (editable.ExpressionKind)
			{
				case ExpressionKind.OclPs:
				case ExpressionKind.PlatformSpecificOcl:
					typeService = staticContext.OclPsTypeService;
					break;
				case ExpressionKind.ActionLanguage:
					typeService = staticContext.ActionLanguageTypeService;
					break;
				default:
					typeService = staticContext.OclTypeService;
					break;
			}
			ValidateExpression(args, "Expression", args.Component, typeService, editable.Expression,
				staticContext.StaticUmlType, staticContext.VariableList, editable.ExpectedType);
		}

		/// <summary>
		/// Reports an error for owner when the expression does not parse in its context, or does not
		/// give the expected type (when one is given). An empty expression is not checked.
		/// </summary>
		public static void ValidateExpression(FormValidatorArgs args, string propertyName, object owner, ITypeService typeService,
			string expression, IClassifier context, IExternalVariableList variables, IClassifier expectedType)
		{
			if (string.IsNullOrEmpty(expression) || typeService == null || context == null)
				return;
			IClassifier actual;
			try
			{
				actual = typeService.ExpressionType(expression, context, true, variables);
			}
			catch (Exception e)
			{
				args.Report.AddError(owner, string.Format("{0}: {1} ({2})", propertyName, e.Message, expression));
				return;
			}
			if (expectedType != null && actual != null && !actual.ConformsTo(expectedType))
				args.Report.AddError(owner, string.Format("{0}: {1}", propertyName, DesignStringRes.TypeMismatch(expectedType.Name, actual.Name)));
		}
	}
}
