/*
 * Enumerates the persistence mapper operations, from update and fetches to version/time lookups.
 */
namespace Eco.Persistence
{
  /// <summary>
  /// Operations
  /// </summary>
  public enum PMapperOp
  {
    Update,
    Fetch,
    FetchWithCondition,
    VersionForTime,
    TimeForVersion
  }
}
