/*
 * Runs each registered model validator over the whole type system taken from the service provider.
 * Validate builds one ValidationArgs around this instance's report. Then, for each plugin in
 * registry order, it calls Reset, validates the model, each class with its attributes and each
 * association with both ends, and finally calls PostValidation. The registry is a static list, so
 * plugins added to it are seen by every instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using Eco.Services;
using Eco.UmlRt;
using Eco.Handles.Design;
using Eco.Logging;

namespace Eco.ModelValidation
{
  /// <summary>
  /// Class for running the various model validation plugins.
  /// </summary>
  public class ValidatorPluginsValidator
  {
    /// <summary>
    /// Returns the registered model validation plugins
    /// </summary>
    public static List<IModelValidator> ValidatorPlugins
    {
      get
      {
        // Returns the live static list rather than a copy, so plugins are registered by adding to
        // it directly.
        return c_Registry;
      }
    }

    /// <summary>
    /// Nothing here clears this report, so a second Validate call adds to the findings of the
    /// first.
    /// </summary>
    private readonly ModelValidationReport m_Report = new ModelValidationReport();
    private readonly SqlDatabaseConfig m_SQLDataBaseConfig;
    private readonly IEcoServiceProvider m_ServiceProvider;

    /// <summary>
    /// Creates a new ValidatorPluginsValidator
    /// </summary>
    /// <param name="serviceProvider">EcoServiceProvider containing the solution</param>
    /// <param name="sqlDatabaseConfig">SqlDatabaseConfig containing the configure database to use</param>
    public ValidatorPluginsValidator(IEcoServiceProvider serviceProvider, SqlDatabaseConfig sqlDatabaseConfig)
    {
      if (serviceProvider == null)
        throw new ArgumentNullException("serviceProvider");
      m_SQLDataBaseConfig = sqlDatabaseConfig;
      m_ServiceProvider = serviceProvider;
    }

    /// <summary>
    /// Returns the generated model validation report
    /// </summary>
    public ModelValidationReport Report
    {
      get
      {
        return m_Report;
      }
    }

    /// <summary>
    /// Assigned at the start of Validate, before any of the private per-element helpers run, and
    /// they read it without a null check.
    /// </summary>
    private ValidationArgs m_ValidationArgs;

    private void ValidateAssociation(IModelValidator validator, IAssociation association)
    {
      validator.ValidateAssociation(association, m_ValidationArgs);

      // Exactly two ends are visited, at index 0 and 1.
      for (int i = 0; i < 2; i++)
        validator.ValidateAssociationEnd(association[i], m_ValidationArgs);
    }

    private void ValidateClass(IModelValidator ModelValidator, IClass aClass)
    {
      ModelValidator.ValidateClass(aClass, m_ValidationArgs);

      // Features can be other kinds than attributes, and only those that cast to IAttribute reach
      // ValidateAttribute.
      foreach (IFeature feat in aClass.Features)
      {
        IAttribute attribute = feat as IAttribute;
        if (attribute != null)
          ModelValidator.ValidateAttribute(attribute, m_ValidationArgs);
      }
    }

    private void ValidateModel(IModelValidator validator)
    {
      // Requires the provider to supply an ITypeSystemService; otherwise the as cast yields null
      // and reading TypeSystem throws.
      IEcoTypeSystem ets = (m_ServiceProvider.GetEcoService(typeof(ITypeSystemService)) as ITypeSystemService).TypeSystem;

      validator.ValidateModel(ets, m_ValidationArgs);

      foreach (IClass aClass in ets.AllClasses)
        ValidateClass(validator, aClass);

      foreach (IAssociation association in ets.AllAssociations)
        this.ValidateAssociation(validator, association);

      // Runs only after every class and association has been visited for this plugin.
      validator.PostValidation(ets, m_ValidationArgs);
    }

    /// <summary>
    /// Validates the model
    /// </summary>
    public void Validate()
    {
      if (EcoLogSwitches.LogValidation)
        Trace.WriteLine("Validating the model", "Eco.Validation");

      m_ValidationArgs = new ValidationArgs(m_ServiceProvider, m_SQLDataBaseConfig, m_Report);

      foreach (IModelValidator validator in ValidatorPlugins)
      {
        // Reset comes before each plugin's pass, including when Validate is called again.
        validator.Reset();
        ValidateModel(validator);
      }

      if (EcoLogSwitches.LogValidation)
        Trace.WriteLine(EcoTraceCategories.Separator, "Eco.Validation");
    }

    private static readonly List<IModelValidator> c_Registry = new List<IModelValidator>();
  }
}
