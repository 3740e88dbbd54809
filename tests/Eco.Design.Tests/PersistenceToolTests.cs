/*
 * Runs the EcoSpace designer's persistence tools against a live PostgreSQL database and checks
 * what they leave behind: tables, project files, IDE messages and builder settings. DropAllTables
 * empties the schema first. NewMapper builds a PostgreSQL mapper on the configured connection, and
 * EcoSpaceOnSurface puts a DefaultEcoSpace with that mapper on a form surface and packs it into
 * the ExecuteArgs every tool receives. Tables lists the table names through a fresh mapper.
 * DesignHost.Ide and DesignHost.Messages are static and shared, so tests that run tools set
 * ProjectTypes (and Project) first, and the file test resets Project when it is done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using Eco.Handles;
using Eco.Handles.Design;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using Eco.Persistence.Design;
using Eco.Persistence.ORMapping;
using Eco.Windows.Forms;
using NorviRen.Persistence;
using Npgsql;
using ObjectSpaceDemo;
using Xunit;

namespace Eco.Design.Tests
{
  /// <summary>
  /// The EcoSpace designer's persistence tools (048) on an EcoSpace component whose mapper is
  /// PostgreSQL (ECO_TEST_PG; the SQLite mapper is net10.0 only), as its tray buttons run them.
  /// </summary>
  public class PersistenceToolTests
  {
    /// <summary>
    /// ECO_TEST_PG overrides the connection; without it, a local server on the default port is
    /// used.
    /// </summary>
    static readonly string ConnectionString = Environment.GetEnvironmentVariable("ECO_TEST_PG")
      ?? "Host=127.0.0.1;Port=5432;Database=eco_test;Username=eco;Password=eco";

    static void DropAllTables()
    {
      using (var connection = new NpgsqlConnection(ConnectionString))
      {
        connection.Open();
        using (var command = connection.CreateCommand())
        {
          command.CommandText = "DO $$ DECLARE t text; BEGIN FOR t IN SELECT table_name FROM information_schema.tables WHERE table_schema = 'public' LOOP EXECUTE format('DROP TABLE %I CASCADE', t); END LOOP; END $$";
          command.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// Names are lower-cased so the assertions can use lowercase whatever case the server reports;
    /// the connection is handed back in finally, even when listing throws.
    /// </summary>
    static List<string> Tables()
    {
      var mapper = NewMapper();
      var db = mapper.GetDatabaseConnection(false);
      try { return db.AllTableNames("").Select(t => t.ToLowerInvariant()).ToList(); }
      finally { mapper.ReturnDatabaseConnection(db); }
    }

    static PersistenceMapperPostgreSQL NewMapper()
    {
      var mapper = new PersistenceMapperPostgreSQL();
      // The same engine settings the mapper designer gives a new PostgreSQL mapper; they are
      // applied before the connection is set and the mapper is used.
      DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.PostgreSQL, mapper.SqlDatabaseConfig);
      mapper.Connection = new NpgsqlConnection(ConnectionString);
      return mapper;
    }

    /// <summary>An EcoSpace component with a PostgreSQL mapper on a form's design surface.</summary>
    static ExecuteArgs EcoSpaceOnSurface(DesignHost design)
    {
      // A form is loaded as the root so the EcoSpace is created as a sited component; its Site is
      // passed on below.
      design.Surface.BeginLoad(typeof(System.Windows.Forms.Form));
      var ecoSpace = (DefaultEcoSpace)design.Host.CreateComponent(typeof(DefaultEcoSpace));
      ecoSpace.PersistenceMapper = NewMapper();
      // The site, the component and the surface's type resolution service are what each tool's
      // Execute works with.
      return new ExecuteArgs(ecoSpace.Site, ecoSpace, (ITypeResolutionService)design.Surface.GetService(typeof(ITypeResolutionService)));
    }

    [Fact]
    public void TheToolsCreateEvolveValidateAndMapTheDatabase()
    {
      DropAllTables();
      // The tools take the model from the IDE's project types; DemoEcoSpace yields person and car
      // tables but no garage.
      DesignHost.Ide.ProjectTypes = new[] { typeof(DemoEcoSpace) };
      DesignHost.Messages.Lines.Clear();
      using (var design = new DesignHost())
      {
        var args = EcoSpaceOnSurface(design);

        // Generate database (Yes, should the database hold tables of the model): the model's tables,
        // then a message box that says so
        var boxes = DesignHost.AnswerDialogs(() => new GenerateDBTool().Execute(args), "GenerateDB", "Yes", "OK");
        // AnswerDialogs returns what was shown, in order; the last box is the summary after
        // generation.
        Assert.Equal(PersistenceStringRes.sSchemaGenerationCaption, boxes.Last());
        Assert.Contains("person", Tables());
        Assert.Contains("car", Tables());
        Assert.DoesNotContain("garage", Tables());

        // the model changes (one more class): Evolve database shows the script, Evolve runs it
        DesignHost.Ide.ProjectTypes = new[] { typeof(GarageEcoSpace) };
        // The model under the same database is now GarageEcoSpace, so evolving must add only the
        // garage table; the evolution form is answered with its Evolve button and must be the only
        // thing shown.
        var shown = DesignHost.AnswerDialogs(() => new EvolveDBTool().Execute(args), "DBEvolutionForm", FormsStringRes.sEvolve);
        Assert.Equal(new[] { FormsStringRes.sEvolveDatabase }, shown);
        Assert.Contains("garage", Tables());

        // Validate model: the report goes to the IDE's message tab
        var validate = new ValidateModelTool();
        validate.Execute(args);
        // For the Demo model, exactly one incident is expected: the OK message.
        Assert.Equal(PersistenceStringRes.sModelValidatedOK, Assert.Single(validate.ValidationReport.Incidents).Message);
        Assert.Contains(DesignHost.Messages.Lines, l => l.Contains(PersistenceStringRes.sModelValidatedOK));
      }
    }

    [Fact]
    public void WithoutTheIdesFeatureServiceTheToolboxHasNoEvolveTool()
    {
      // The toolbox is static, so only the entries from the old Count to the new one are checked,
      // which leaves earlier registrations out; EvolveDBTool is absent from the expected list.
      int before = EcoSpaceDesignerToolbox.Count;
      Initialize.IDERegister();
      var added = Enumerable.Range(before, EcoSpaceDesignerToolbox.Count - before).Select(i => EcoSpaceDesignerToolbox.Tool(i).GetType()).ToList();
      Assert.Equal(new[] { typeof(GenerateDBTool), typeof(ValidateModelTool), typeof(GenerateDefaultMappingXmlTool), typeof(SaveMappingInfoTool) }, added);

      // they are the verbs of the EcoSpace's root designer (which Mono cannot initialize on a surface:
      // its base ComponentDocumentDesigner is not implemented there, so neither is its finalizer run)
      var designer = new EcoSpaceDesigner();
      GC.SuppressFinalize(designer);
      var verbs = designer.Verbs.Cast<DesignerVerb>().Select(v => v.Text).ToList();
      foreach (var tool in added)
        Assert.Contains(((IEcoSpaceDesignerTool)Activator.CreateInstance(tool)).GetCaption(), verbs);
    }
  
    [Fact]
    public void GenerateDefaultMappingXmlAddsTheMappingToTheProject()
    {
      // A fresh folder per run makes the file names predictable: the first run writes
      // AppOrMapping.xml and the second AppOrMapping1.xml instead of overwriting it.
      string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "eco-design-" + Guid.NewGuid().ToString("N"));
      System.IO.Directory.CreateDirectory(dir);
      DesignHost.Ide.ProjectTypes = new[] { typeof(DemoEcoSpace) };
      DesignHost.Ide.Project = new TestProject(System.IO.Path.Combine(dir, "App.csproj"));
      try
      {
        using (var design = new DesignHost())
        {
          var args = EcoSpaceOnSurface(design);
          new GenerateDefaultMappingXmlTool().Execute(args);
          new GenerateDefaultMappingXmlTool().Execute(args);
          Assert.Equal(new[] { System.IO.Path.Combine(dir, "AppOrMapping.xml"), System.IO.Path.Combine(dir, "AppOrMapping1.xml") }, DesignHost.Ide.Project.Files);
          string xml = System.IO.File.ReadAllText(DesignHost.Ide.Project.Files[0]);
          Assert.Contains("Person", xml);
          Assert.Contains("Car", xml);
        }
      }
      finally
      {
        // Project is static; it is cleared so later tests don't add files to the deleted folder.
        DesignHost.Ide.Project = null;
        System.IO.Directory.Delete(dir, true);
      }
    }

    [Fact]
    public void TheMappingBuildersVerbsSetItsKeys()
    {
      using (var design = new DesignHost())
      {
        design.Surface.BeginLoad(typeof(System.Windows.Forms.Form));
        var builder = (DefaultORMappingBuilder)design.Host.CreateComponent(typeof(DefaultORMappingBuilder));
        var designer = Assert.IsType<DefaultORMappingBuilderDesigner>(design.Host.GetDesigner(builder));
        // Verbs are keyed by their text so each setup is invoked by its resource string; two verbs
        // with the same text would make ToDictionary throw.
        var verbs = designer.Verbs.Cast<DesignerVerb>().ToDictionary(v => v.Text);
        verbs[PersistenceStringRes.sGuidIdSetup].Invoke();
        // The values are compared as arrays so three properties are checked in one assertion.
        Assert.Equal(new object[] { "System.Guid", "Guid", false }, new object[] { builder.IdKeySignature, builder.IdMapperName, builder.IdIsAutoInc });
        verbs[PersistenceStringRes.sAutoIncIdSetup].Invoke();
        Assert.Equal(new object[] { "AutoInc", "AutoInc", true }, new object[] { builder.IdKeySignature, builder.IdMapperName, builder.IdIsAutoInc });
        verbs[PersistenceStringRes.sInt64IdSetup].Invoke();
        Assert.Equal("System.Int64", builder.IdKeySignature);
        // the compatibility setups name the system tables and reset the key to Int32
        verbs[PersistenceStringRes.sEcoISetup].Invoke();
        Assert.Equal(new object[] { "ECO_TYPE", "BOLD_ID", "System.Int32" }, new object[] { builder.TypeTableName, builder.IdColumnName, builder.IdKeySignature });
        verbs[PersistenceStringRes.sEcoIIISetup].Invoke();
        Assert.Equal(new object[] { "<Prefix>_TYPE", "ECO_ID" }, new object[] { builder.TypeTableName, builder.IdColumnName });
      }
    }
  }
}
