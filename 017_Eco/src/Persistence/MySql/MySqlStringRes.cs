/*
 * Supplies help text saying the Connection property must reference a MySqlConnection.
 */
namespace Eco.Persistence.MySql
{
  public sealed class MySqlStringRes
  {
    #region Help

    public static string sHelpConnectionSql
    {
      get
      {
        return "Specify the Connection property to point to a MySqlConnection";
      }
    }

    #endregion
  }
}
