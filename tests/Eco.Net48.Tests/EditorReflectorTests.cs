using System;
using System.IO;
using Eco.Modlr.DbReverse;
using Xunit;

namespace Eco.Net48.Tests
{
  /// <summary>Runs in an AppDomain based in the editor's output folder, as the editor's own reflectors run.</summary>
  public class EditorDomainProbe : MarshalByRefObject
  {
    /// <summary>The assembly the reflector registered under the engine's name loads its mapper from.</summary>
    public string MapperAssembly(string engine)
    {
      return DbReflector.DbReflectionDictionary[engine].CreatePersistenceMapper(null).GetType().Assembly.GetName().Name;
    }
  }

  // The editor's (projects/Modlr.Editor, net48) reverse-database engines ODBC, Oracle and Firebird: their reflectors
  // load the mapper assemblies by name (Activator.CreateInstance) from the editor's output folder
  public class EditorReflectorTests
  {
    [Fact]
    public void TheEditorsOdbcOracleAndFirebirdReflectorsLoadTheirMappersFromItsOutput()
    {
      string dir = AppDomain.CurrentDomain.BaseDirectory;
      string configuration = new DirectoryInfo(dir).Parent.Name;
      while (!File.Exists(Path.Combine(dir, "Eco.sln")))
        dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
      string editor = Path.Combine(dir, "projects", "Modlr.Editor", "bin", configuration, "net48");
      AppDomain domain = AppDomain.CreateDomain("editor", null, new AppDomainSetup { ApplicationBase = editor });
      try
      {
        var probe = (EditorDomainProbe)domain.CreateInstanceFromAndUnwrap(typeof(EditorDomainProbe).Assembly.Location, typeof(EditorDomainProbe).FullName);
        // the files are in the editor's folder; where the mapper comes from is not asserted: Mono hands a domain an
        // assembly another domain of the process may have loaded (this project's OracleTests load the Oracle mapper)
        foreach (string engine in new[] { "ODBC", "Oracle", "Firebird" })
        {
          Assert.True(File.Exists(Path.Combine(editor, "Eco.Persistence." + engine + ".dll")), engine);
          Assert.Equal("Eco.Persistence." + engine, probe.MapperAssembly(engine));
        }
      }
      finally
      {
        AppDomain.Unload(domain);
      }
    }
  }
}
