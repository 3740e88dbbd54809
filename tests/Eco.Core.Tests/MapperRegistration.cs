using System.Runtime.CompilerServices;
using Eco.Persistence;
using NorviRen.Persistence;

namespace Eco.Core.Tests
{
  /// <summary>
  /// Each mapper adds its attribute mappers to DatabaseEngineInitializer's shared list, which is not
  /// synchronised: the test assembly registers them all once at load, before tests run in parallel.
  /// </summary>
  static class MapperRegistration
  {
    [ModuleInitializer]
    internal static void RegisterAll()
    {
      PersistenceMapperMySql.RegisterAttributeMappers();
      PersistenceMapperPostgreSQL.RegisterAttributeMappers();
      PersistenceMapperSqlServer.RegisterAttributeMappers();
      PersistenceMapperODBC.RegisterAttributeMappers();
      PersistenceMapperVistaDB.RegisterAttributeMappers();
    }
  }
}
