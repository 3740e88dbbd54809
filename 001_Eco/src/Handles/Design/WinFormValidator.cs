/*
 * Design-time validator for Eco handles and list-action extenders on a Windows Form, writing
 * hints, warnings and errors into the report carried by FormValidatorArgs. ValidateComponent runs
 * type-specific checks for element, rooted and root handles as separate ifs, so a component
 * matching several types gets every matching check. Components with editable expressions then go
 * to EcoValidationHelper. Any other component is tried as an EcoListActionExtender, and its
 * extendees across the form's component list have their OCL expressions, binding context and
 * action settings checked.
 */
namespace Eco.Handles.Design
{
	using System;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.Windows.Forms;
	using System.Windows.Forms.Design;
	
	using Eco.Ide;
	using Eco.Handles;
	
	using WinForm = Eco.WinForm;
	using Handles = Eco.Handles;
	using Services = Eco.Services;
	
	public class WinFormValidator : IFormValidator
	{
		public void ValidateComponent(FormValidatorArgs args)
		{
			if (args.Component is ElementHandle)
				ValidateElementHandle(args);
			if (args.Component is RootedHandle)
				ValidateRootedHandle(args);
			if (args.Component is RootHandle)
				ValidateRootHandle(args);

			// Because of the else, an IHasEditableExpression component never gets the extender
			// check.
			if (args.Component is IHasEditableExpression)
				EcoValidationHelper.ValidateEcoComponent(args);
			else
				ValidateListActionExtendees(args);
		}

		private static void ValidateRootedHandle(FormValidatorArgs args)
		{
			RootedHandle rooth = args.Component as RootedHandle;
			if (rooth == null)
				return;

			if (rooth.RootHandle == null)
				args.Report.AddHint(rooth, DesignStringRes.NoRootHandleSet);			
		}

		private static void ValidateRootHandle(FormValidatorArgs args)
		{
			RootHandle rooth = args.Component as RootHandle;
			if (rooth == null)
				return;

			// A name that is set but resolves to no type is a warning, and an empty name is only a
			// hint; the two cannot both fire, since the first needs a length above zero.
			if (rooth.EcoSpaceTypeName.Length > 0 && rooth.EcoSpaceType == null)
				args.Report.AddWarning(rooth, DesignStringRes.EcoSpaceTypeNameCouldNotBeResolved(rooth.EcoSpaceTypeName));

			if (rooth.EcoSpaceTypeName.Length == 0)
				args.Report.AddHint(rooth, DesignStringRes.EcoSpaceTypeNameMissing);			
		}
		
		private static void ValidateElementHandle(FormValidatorArgs args)
		{
			ElementHandle elementh = args.Component as ElementHandle;
			if (elementh == null)
				return;

			// Each column is validated as its own component with the parent's context, component
			// list and report, so its findings land in the same report.
			for (int i=0; i < elementh.Columns.Count; i++)
			{
				FormValidatorArgs child =
					new FormValidatorArgs(args.RootContext, elementh.Columns[i], args.Components, args.Report);
				EcoValidationHelper.ValidateEcoComponent(child);
			}
		}


		private static void ValidateListActionExtendees(FormValidatorArgs args)
		{
			WinForm.EcoListActionExtender extender = args.Component as WinForm.EcoListActionExtender;
			if (extender == null)
				return;
			
			// Every component on the form is offered to the extender, and the ones it cannot
			// extend are skipped.
			for (int i=0; i < args.Components.Count; i++)
			{
				Component extendee = args.Components[i] as Component;
				
				if (extender.CanExtend(extendee))
				{
					Services.IStaticContext staticContext = extender.StaticContextForObject(extendee);					
					if (staticContext != null)
					{
						Eco.UmlRt.IClassifier contextualType = staticContext.StaticUmlType;
						if (contextualType != null)
						{
							// For a collection context the expressions are checked against the
							// element type, so a collection of some class validates against that
							// class.
							if (contextualType.ClassifierType == Eco.UmlRt.ClassifierType.Collection)
								contextualType = ((Eco.UmlRt.ICollectionType)contextualType).ElementType;
							
							EcoValidationHelper.ValidateExpression(args, "ActionOcl", extendee,
							                                       staticContext.ActionLanguageTypeService, extender.GetActionExpression(extendee),
							                                       contextualType, staticContext.VariableList, null);
							// Enabled and visible expressions use the OCL type service and are
							// checked against Boolean, while the action expression uses the
							// action-language service and passes null for the expected type.
							EcoValidationHelper.ValidateExpression(args, "EnabledOcl", extendee,
							                                       staticContext.OclTypeService, extender.GetEnabledOcl(extendee),
							                                       contextualType, staticContext.VariableList,
							                                       staticContext.TypeSystem.PredefinedTypes.Boolean);
							EcoValidationHelper.ValidateExpression(args, "VisibleOcl", extendee,
							                                       staticContext.OclTypeService, extender.GetVisibleOcl(extendee),
							                                       contextualType, staticContext.VariableList,
							                                       staticContext.TypeSystem.PredefinedTypes.Boolean);						
						}
						
						// The binding and action checks run whenever a static context exists, even
						// when its UML type is null.
						if (extender.GetBindingContext(extendee) == null)
						{
							// A missing binding context is an error for menu items but only a
							// warning for other extendees.
							if (extendee is MenuItem)
								args.Report.AddError(extendee, DesignStringRes.NoBindingContext);
							else
								args.Report.AddWarning(extendee, DesignStringRes.NoBindingContext);
						}
										
						// No action is only a hint, while the Action kind with a null or empty
						// expression is a warning.
						if (extender.GetEcoListAction(extendee) == WinForm.ListAction.None)
							args.Report.AddHint(extendee, DesignStringRes.NoActionSpecified);
						
						if (extender.GetEcoListAction(extendee) == WinForm.ListAction.Action && (extender.GetActionExpression(extendee) == null || extender.GetActionExpression(extendee).Length == 0))
							args.Report.AddWarning(extendee, DesignStringRes.ActionButNoExpression);
					}
				}
			}
		}
	}
}
