/*
 * Lists the four SQL statement kinds as enum values: select, insert, update and delete.
 */
namespace BoldSQLQuery
{
  public enum TBoldSQLQueryMode
  {
    qmSelect, qmInsert, qmUpdate, qmDelete
  }
}
