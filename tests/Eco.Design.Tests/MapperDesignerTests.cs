using System;
using System.ComponentModel.Design;
using System.Data.OracleClient;
using System.Linq;
using System.Reflection;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.Design;
using NorviRen.Persistence;
using Xunit;

namespace Eco.Design.Tests
{
  /// <summary>The mapper designers (042, 054, 052, 037) on the EcoSpace's design surface.</summary>
  public class MapperDesignerTests
  {
    /// <summary>The settings of a config as text: every simple property and the mappers' names.</summary>
    internal static string Settings(SqlDatabaseConfig config)
    {
      var parts = typeof(SqlDatabaseConfig).GetProperties(BindingFlags.Public | BindingFlags.Instance)
        .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string)))
        .OrderBy(p => p.Name).Select(p => p.Name + "=" + p.GetValue(config, null)).ToList();
      parts.AddRange(config.PersistenceMappers.Cast<object>().Select(m => "mapper " + m));
      return string.Join("\n", parts);
    }

    /// <summary>The settings DatabaseEngineInitializer gives a new config for the engines, in turn.</summary>
    static string EngineSettings(params DataBaseEngine[] engines)
    {
      var config = new SqlDatabaseConfig(null);
      foreach (var engine in engines)
        DatabaseEngineInitializer.InitializeDbEngineSettings(engine, config);
      return Settings(config);
    }

    /// <summary>
    /// Drops the mapper on the EcoSpace designer as the toolbox does (CreateComponent, then the
    /// designer's InitializeNewComponent) and returns it with its designer.
    /// </summary>
    static PersistenceHandleDesigner Drop(DesignHost design, Type mapperType, out PersistenceMapperDb mapper)
    {
      mapper = (PersistenceMapperDb)design.Host.CreateComponent(mapperType);
      var designer = design.Host.GetDesigner(mapper) as PersistenceHandleDesigner;
      Assert.NotNull(designer);
      designer.InitializeNewComponent(null);
      return designer;
    }

    [Theory]
    [InlineData(typeof(PersistenceMapperSqlServer), DataBaseEngine.SqlServerSqlClient)]
    [InlineData(typeof(PersistenceMapperMySql), DataBaseEngine.MySql5Mys)]
    [InlineData(typeof(PersistenceMapperPostgreSQL), DataBaseEngine.PostgreSQL)]
    [InlineData(typeof(PersistenceMapperOracle), DataBaseEngine.OracleClient)]
    public void ANewMapperGetsItsDesignersDefaultEngineSettings(Type mapperType, DataBaseEngine engine)
    {
      using (var design = new DesignHost())
      {
        design.Surface.BeginLoad(typeof(System.Windows.Forms.Form));
        PersistenceMapperDb mapper;
        Drop(design, mapperType, out mapper);
        Assert.Equal(EngineSettings(engine), Settings(mapper.SqlDatabaseConfig));
      }
    }

    [Fact]
    public void TheVerbsAreTheSetupsOfTheMappersTypeAndEachAppliesItsEngine()
    {
      using (var design = new DesignHost())
      {
        design.Surface.BeginLoad(typeof(System.Windows.Forms.Form));
        PersistenceMapperDb mySql, sqlServer;
        var mySqlDesigner = Drop(design, typeof(PersistenceMapperMySql), out mySql);
        Drop(design, typeof(PersistenceMapperSqlServer), out sqlServer);
        // the SQL Server setups are registered too, but are not verbs of a MySQL mapper
        var verbs = mySqlDesigner.Verbs.Cast<DesignerVerb>().ToList();
        Assert.Equal(new[] { PersistenceStringRes.sMySql4Setup, PersistenceStringRes.sMySql5Setup }, verbs.Select(v => v.Text).ToArray());
        verbs[0].Invoke();
        Assert.Equal(EngineSettings(DataBaseEngine.MySql5Mys, DataBaseEngine.MySql4Mys), Settings(mySql.SqlDatabaseConfig));
      }
    }

    /// <summary>
    /// PMapperOracleValidator hints at an OracleConnection without a connection string. (042's
    /// PMapperSqlServerValidator checks a Microsoft.Data.SqlClient SqlConnection, whose .NET Framework
    /// build cannot be created under Mono: its type initializer calls kernel32's GetCurrentProcessId.)
    /// </summary>
    [Fact]
    public void TheOracleValidatorHintsAtAnEmptyConnectionString()
    {
      var report = new FormValidationReport();
      var empty = new OracleConnection();
      foreach (object component in new object[] { empty, new OracleConnection("Data Source=x"), new object() })
        new PMapperOracleValidator().ValidateComponent(new FormValidatorArgs("Form1", component, null, report));
      var incident = Assert.Single(report.Incidents);
      Assert.Equal(Severity.Hint, incident.Severity);
      Assert.Same(empty, incident.Owner);
      Assert.Equal(PersistenceStringRes.ConnectionStringNotSet, incident.Message);
    }
  }
}
