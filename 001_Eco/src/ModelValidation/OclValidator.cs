/*
 * Checks the OCL and action-language expressions stored in a model against its type system, and
 * records errors and hints in a validation report. ValidateModel must be called first. It stores
 * the model, the report and the type services in fields that the per-element entry points
 * ValidateClass, ValidateAssociation, ValidateAssociationEnd and ValidateAttribute then read. Each
 * entry point gathers expressions from tagged values, constraints and state machines and passes
 * them to ValidateExpression. That method resolves a context classifier, asks a type service for
 * the expression's type and compares it with the expected type. Reset clears the stored model,
 * report and OCL type service.
 */
using System;
using System.Collections.Generic;
using Eco.Services;
using Eco.UmlRt;
using Eco.Support;
using Eco.ObjectRepresentation;
using Eco.Handles.Design;

namespace Eco.ModelValidation
{
  public sealed class OclValidator : IModelValidator
  {
    #region IModelValidator Members

    /// <summary>
    /// These are filled in by ValidateModel and read by every validation method below, so
    /// ValidateModel has to run before any of them.
    /// </summary>
    IEcoTypeSystem m_model;
    ModelValidationReport m_Reports;
    IOclTypeService m_OclTypeService;
    IVariableFactoryService m_VariableFactoryService;

    public void ValidateModel(IEcoTypeSystem model, ValidationArgs validationArgs)
    {
      if (validationArgs == null)
        throw new System.ArgumentNullException("validationArgs");

      m_model = model;
      m_Reports = validationArgs.Report;
      m_OclTypeService = validationArgs.OclTypeService;
      m_VariableFactoryService = validationArgs.VariableFactoryService;
    }

    private void ValidateConstraints( IModelElement element, IModelElement context )
    {
      // Every constraint is checked as a Boolean expression. Surrounding double quotes are
      // stripped, so a body of "self.age > 0" written with quotes is validated as self.age > 0. A
      // null or empty body is passed on as an empty string.
      foreach (IConstraint constraint in element.Constraints)
      {
        string body = "";
        if (!string.IsNullOrEmpty(constraint.Body.Body))
          body = constraint.Body.Body.Trim(new char[] { '\"' });
        ValidateExpression(Scope_Constraint, element, context, body, m_model.PredefinedTypes.Boolean, m_OclTypeService);
      }
    }

    /// <summary>
    /// Display name of the scope in which the validation is carried out, e.g. "DerivationOCL".
    /// The ScopeName is used in the error report.
    /// </summary>
    private string Scope_DerivationOcl = "DerivationOCL";

    private string Scope_Constraint = "Constraint";

    private string Scope_DefaultStringRepresentation = "DefaultStringRepresentation";

    private string Scope_DerivationExpression = "DerivationExpression";

    private string Scope_Guard = "Guard";

    private string Scope_Effect = "Effect";

    private string Scope_Entry = "Entry";

    private string Scope_Exit = "Exit";

    private void ValidateExpression(
      string scopeName,
      IModelElement element,
      IModelElement context,
      string expression,
      IClassifier elementTypeInfo,
      ITypeService typeService)
    {
      ValidateExpression(scopeName, element, context, expression, elementTypeInfo, typeService, null);
    }

    private void ValidateExpression(
      string scopeName,
      IModelElement element,
      IModelElement context,
      string expression,
      IClassifier elementTypeInfo,
      ITypeService typeService,
      IExternalVariableList variables)
    {
      // The type service needs a classifier as context. A class is used directly, and an attribute
      // is mapped to the classifier named after its type's ObjectType. Any other context is
      // reported as unsupported, and the expression is not tried.
      IClassifier context_;
      if (context is IClass)
        context_ = context as IClassifier;
      else if (context is IAttribute)
        context_ = m_model.GetClassifierByName(((IAttribute)context).Type_.ObjectType.ToString());
      else
      {
        string errorHeader = DesignStringRes.ErrorHeader(scopeName);
        m_Reports.AddError(DesignStringRes.ViolationMessage(errorHeader, DesignStringRes.UnsupportedContextType(context.Name), expression), element);
        return;
      }

      // Structural features are reported with their owner, e.g. attribute Age of Person appears as
      // Person.Age.
      string elementName = element.Name;
      if (element is IStructuralFeature)
        elementName = ((IStructuralFeature)element).Owner.Name + "." + elementName;

      IClassifier actual = null;
      // Parse and type errors surface as exceptions here. Each one becomes a report entry carrying
      // the exception message and ends this check.
      try
      {
        actual = typeService.ExpressionType(expression, context_, true, variables);
      }
      catch (Exception e)
      {
        string errorHeader = DesignStringRes.ErrorHeader(scopeName);
        m_Reports.AddError(DesignStringRes.ViolationMessageWithDesc(errorHeader, elementName + ":" + DesignStringRes.MsgException, e.Message, expression), element);
        return;
      }

      // A null expected type means the expression only has to be accepted by the type service, as
      // for state entry and exit actions and for transition effects.
      if (elementTypeInfo == null)
        return;

      string actualName = actual != null ? actual.Name : "(unknown)";

      if (elementTypeInfo != null)
      {
        // A null result type counts as a mismatch and is shown as (unknown). Otherwise the result
        // must conform to the expected type, so an expected Boolean rejects a String result.
        if (actual == null || !actual.ConformsTo(elementTypeInfo))
        {
          string errorHeader = DesignStringRes.ErrorHeader(scopeName);
          m_Reports.AddError(DesignStringRes.ViolationMessage(errorHeader, elementName + ":" + DesignStringRes.TypeMismatch(elementTypeInfo.Name, actualName), expression), element);
        }
      }
    }

    /// <summary>
    /// Returns the first structural feature whose name matches ignoring case, or null when none
    /// does. The caller then compares the exact name to report a difference in case.
    /// </summary>
    private IModelElement LocateModelElement(IClass class_, string featureName)
    {
      foreach (IFeature feature in class_.AllStructuralFeatures)
      {
        if (EcoSupport.CaseIndependentEqual(feature.Name, featureName))
          return feature;
      }
      return null;
    }

    /// <summary>
    /// A single-valued end expects its own type. Any other multiplicity expects that type's
    /// collection type, so an expression for a many end must yield a collection.
    /// </summary>
    private static IClassifier ElementTypeInfoFromAssociationEnd(IAssociationEnd associationEnd)
    {
      IClassifier type = associationEnd.Type_;
      if (associationEnd.Multiplicity.IsSingle)
        return type;
      return type.CollectionType;
    }

    /// <summary>
    /// Checks the comma-separated Feature=expression overrides held in the class's
    /// DerivationExpressions tagged value. Each override is validated with the class as both the
    /// reported element and the context.
    /// </summary>
    private void ValidateDerivationExpressions( IClass class_, string derivationExpressions ) 
    {
      if (derivationExpressions == null || derivationExpressions.Length == 0)
        return;
      {
        IList<string> features = CommaTextSupport.CommaTextToStringCollection(derivationExpressions);
        foreach (string expression in features)
        {
          // Splitting into at most two parts keeps any later '=' inside the body. For example,
          // Total=a = b gives the name Total and the body a = b.
          string[] featureInfo = expression.Split(new char[] { '=' }, 2);
          // An entry without '=' makes featureInfo one element long; it is reported and skipped.
          if (featureInfo.Length < 2)
          {
            m_Reports.AddError(DesignStringRes.ViolationMessage(DesignStringRes.ErrorHeader(Scope_DerivationExpression), class_.Name, expression), class_);
            continue;
          }
          string featureName = featureInfo[0];
          string body = featureInfo[1];

          // An unknown name only yields a hint. With feature null, neither the attribute branch
          // nor the association-end branch below runs, so the entry is not validated further.
          IModelElement feature = LocateModelElement(class_, featureName);
          if (feature == null)
            m_Reports.AddHint(DesignStringRes.ElementNameNotAnElement(featureName), class_);
          else if (feature.Name != featureName)
            m_Reports.AddError(DesignStringRes.ElementNameHasWrongCase(featureName, feature.Name), class_);

          // Only a derived feature that also has a non-empty DerivationOCL tagged value gets its
          // override type-checked. Non-derived features, and derived ones without that value, only
          // get a hint.
          bool hasDerivationOcl = feature != null && EcoTaggedValues.DerivationOCL.GetValue(feature.TaggedValues, "") != "";

          IAttribute attribute = feature as IAttribute;
          IAssociationEnd associationEnd = feature as IAssociationEnd;
          if (attribute != null)
          {
            if (!attribute.IsDerived)
              m_Reports.AddHint(DesignStringRes.ExpressionRespecifiedForNonDerivedAttrib, attribute);
            else if (!hasDerivationOcl)
              m_Reports.AddHint(DesignStringRes.ExpressionRespecifiedForCodeDerivedAttrib, attribute);
            else
              ValidateExpression( Scope_DerivationExpression, class_, class_, body, attribute.Type_, m_OclTypeService );
          }

          if (associationEnd != null)
          {
            if (!associationEnd.IsDerived)
              m_Reports.AddHint(DesignStringRes.ExpressionRespecifiedForNonDerivedAssoc, associationEnd);
            else if (!hasDerivationOcl)
              m_Reports.AddHint(DesignStringRes.ExpressionRespecifiedForCodeDerivedAssoc, associationEnd);
            else
              ValidateExpression(Scope_DerivationExpression, class_, class_, body, ElementTypeInfoFromAssociationEnd(associationEnd), m_OclTypeService);
          }
        }
      }
    }

    /// <summary>
    /// Entry and exit actions go through the action-language type service with no expected type, so
    /// they are only checked for being accepted.
    /// </summary>
    private void ValidateState(IModelElement context, IState state, ValidationArgs validationArgs)
    {
      if (state.Entry.Body != null && state.Entry.Body.Length > 0)
        ValidateExpression( Scope_Entry, state, context, state.Entry.Body, null, validationArgs.ActionLanguageTypeService);

      if (state.Exit.Body != null && state.Exit.Body.Length > 0)
        ValidateExpression( Scope_Exit, state, context, state.Exit.Body, null, validationArgs.ActionLanguageTypeService);
    }

    /// <summary>
    /// Exposes a trigger method's parameters by name and type so that guards and effects can refer
    /// to them. A parameterless method gives null, which ValidateExpression passes on as no extra
    /// variables.
    /// </summary>
    private IExternalVariableList GetParameterVariables(IMethod method)
    {
      if (method.Parameters.Count > 0)
      {
        IModifiableVariableList variableList = m_VariableFactoryService.CreateVariableList();

        foreach (IParameter param in method.Parameters)
          variableList.Add(param.Name, param.Type);

        return variableList;
      }
      return null;
    }

    private void ValidateTransition(IModelElement context, ITransition transition, ValidationArgs validationArgs)
    {
      IExternalVariableList variables = null;
      // Only a method trigger with a method supplies parameters; all other transitions are
      // validated without extra variables.
      if (transition.Trigger is IMethodTrigger && (transition.Trigger as IMethodTrigger).Method != null)
        variables = GetParameterVariables((transition.Trigger as IMethodTrigger).Method);

      // A guard must yield Boolean, while an effect only has to be accepted. Both are reported
      // against the transition's region.
      if (transition.Guard.Body != null && transition.Guard.Body.Length > 0)
        ValidateExpression( Scope_Guard, transition.Region, context, transition.Guard.Body, m_model.PredefinedTypes.Boolean, validationArgs.ActionLanguageTypeService, variables);

      if (transition.Effect.Body != null && transition.Effect.Body.Length > 0)
        ValidateExpression( Scope_Effect, transition.Region, context, transition.Effect.Body, null, validationArgs.ActionLanguageTypeService, variables);
    }

    private void ValidateStateMachines( IModelElement context, IStateMachine stateMachine, ValidationArgs validationArgs)
    {
      if (stateMachine == null)
        return;
      // For each region this covers the states from AllStates and the region's transitions, all
      // evaluated in the owning element's context.
      foreach (IRegion region in stateMachine.Regions)
      {
        foreach (IState state in region.AllStates)
          ValidateState(context, state, validationArgs);
        foreach (ITransition transition in region.Transitions)
          ValidateTransition(context, transition, validationArgs);
      }
    }

    public void ValidateClass(IClass class_, ValidationArgs validationArgs)
    {
      if (class_ == null)
        throw new ArgumentNullException("class_");

      // The checks run in this order: default string representation (expected to be String),
      // constraints, derivation overrides, then the state machine. Each check reports its own
      // problems, and none of them stops the next.
      string defaultStringRep = EcoTaggedValues.DefaultStringRepresentation.GetValue(class_.TaggedValues);
      if (defaultStringRep != null && defaultStringRep.Length > 0)
        ValidateExpression(Scope_DefaultStringRepresentation, class_, class_, defaultStringRep, class_.TypeSystem.PredefinedTypes.String_, m_OclTypeService);
      
      
      ValidateConstraints(class_, class_);

      ValidateDerivationExpressions(class_,EcoTaggedValues.DerivationExpressions.GetValue(class_.TaggedValues,string.Empty));
      ValidateStateMachines(class_, class_.StateMachine, validationArgs);
    }

    public void ValidateAssociation(IAssociation association, ValidationArgs validationArgs)
    {
      if (association == null)
        throw new ArgumentNullException("association");
      
      IModelElement context;

      // Constraints of an association are evaluated in its association class when there is one,
      // otherwise in the association itself.
      if (association.AssociationClass != null)
        context = association.AssociationClass;
      else
        context = association;

      ValidateConstraints(association, context);
    }

    public void ValidateAssociationEnd(IAssociationEnd associationEnd, ValidationArgs validationArgs)
    {
      if (associationEnd == null)
        throw new ArgumentNullException("associationEnd");

      // A DerivationOCL value is type-checked only on a derived end, in the owner's context and
      // against the single or collection type. On a non-derived end it only yields a hint.
      string derivationOCL = EcoTaggedValues.DerivationOCL.GetValue(associationEnd.TaggedValues, string.Empty);
      if (derivationOCL != null && derivationOCL.Length > 0)
      {
        if (associationEnd.IsDerived)
          ValidateExpression( Scope_DerivationOcl, associationEnd, associationEnd.Owner, derivationOCL, ElementTypeInfoFromAssociationEnd(associationEnd), m_OclTypeService);
        else
          m_Reports.AddHint(DesignStringRes.ExpressionForNonDerivedAssoc(associationEnd.Owner.Name, associationEnd.Name), associationEnd);
      }

      // Constraints on the end are evaluated in the context of its Class_.
      ValidateConstraints(associationEnd, associationEnd.Class_);
    }

    public void ValidateAttribute(IAttribute attribute, ValidationArgs validationArgs)
    {
      if (attribute == null)
        throw new ArgumentNullException("attribute");

      // Derived attributes have their DerivationOCL checked against the attribute's type in the
      // owner's context; a non-derived attribute with such a value only gets a hint.
      string derivationOCL = EcoTaggedValues.DerivationOCL.GetValue(attribute.TaggedValues, string.Empty);
      if (derivationOCL != null && derivationOCL.Length > 0)
      {
        if (attribute.IsDerived)
          ValidateExpression( Scope_DerivationOcl, attribute, attribute.Owner, derivationOCL, attribute.Type_, m_OclTypeService);
        else
          m_Reports.AddHint( DesignStringRes.ExpressionForNonDerivedAttrib(attribute.Owner.Name,attribute.Name), attribute);
      }

      ValidateConstraints(attribute, attribute.Owner);
    }

    public void PostValidation(IEcoTypeSystem model, ValidationArgs validationArgs)
    {

    }

    /// <summary>
    /// Clears the model, the report and the OCL type service, so ValidateModel has to run again
    /// before any further validation.
    /// </summary>
    public void Reset()
    {
      m_model = null;
      m_Reports = null;
      m_OclTypeService = null;
    }

    #endregion
  }

}
