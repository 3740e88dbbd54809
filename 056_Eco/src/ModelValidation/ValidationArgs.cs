/*
 * Bundles what the model validators receive on each call: the report, the database configuration
 * and a service provider. The report and configuration are stored once and never replaced, so
 * every reader of one instance shares the same report object. The three service properties ask the
 * provider for their service anew on each read.
 */
using Eco.Handles.Design;
using Eco.ObjectRepresentation;
using Eco.Persistence.Configuration;
using Eco.Services;

namespace Eco.ModelValidation
{
  public class ValidationArgs
  {
    private readonly ModelValidationReport m_Report;
    private readonly SqlDatabaseConfig m_DatabaseConfig;
    private readonly IEcoServiceProvider m_ServiceProvider;

    public ValidationArgs(IEcoServiceProvider serviceProvider, SqlDatabaseConfig databaseConfig, ModelValidationReport report)
    {
      m_DatabaseConfig = databaseConfig;
      m_Report = report;
      m_ServiceProvider = serviceProvider;
    }

    public ModelValidationReport Report
    {
      get
      {
        return m_Report;
      }
    }

    public SqlDatabaseConfig DatabaseConfig
    {
      get
      {
        return m_DatabaseConfig;
      }
    }


    public IVariableFactoryService VariableFactoryService
    {
      get
      {
        // The as cast gives null, not an exception, when the provider returns something that is
        // not this service type.
        return this.m_ServiceProvider.GetEcoService(typeof(IVariableFactoryService)) as IVariableFactoryService;
      }
    }
    public IOclTypeService OclTypeService
    {
      get
      {
        return this.m_ServiceProvider.GetEcoService(typeof(IOclTypeService)) as IOclTypeService;
      }
    }
    public IActionLanguageTypeService ActionLanguageTypeService
    {
      get
      {
        return this.m_ServiceProvider.GetEcoService(typeof(IActionLanguageTypeService)) as IActionLanguageTypeService;
      }
    }
  }
}
