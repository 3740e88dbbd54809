/*
 * Declares database script calculation and execution, string-array results for scripts, warnings,
 * errors and executed statements, the target database and a former-names handler.
 */
using Eco.Persistence;
using Eco.Persistence.Connection;

namespace Eco.Internal.DefaultImpl
{
  public interface IDBEvolutor
  {
    void CalculateScript();
    string[] GenerateDbScript();
    string[] GenerateMappingScript();
    string[] GenerateWarnings();
    string[] GenerateErrors();
    string[] GenerateExecutedStatements();
    void ExecuteScript();
    IDatabase Database { get; }

    FormerNamesHandler GetFormerNamesHandler();
  }
}
