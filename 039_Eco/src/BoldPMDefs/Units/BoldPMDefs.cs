/*
 * Holds the shared names of the persistence metadata tables and columns, plus a helper for logging
 * SQL metadata messages. Each table name joins the prefix tag with a suffix, so TABLETABLE_NAME is
 * "<Prefix>_TABLES".
 */
using Eco.Support;
using Eco.Logging;

namespace BoldPMDefs.Units
{
  public class BoldPMDefs
  {
    public const string TABLEPREFIXTAG = "<Prefix>"; 
    public const string TABLEPREFIXTAG_UPPERCASE = "<PREFIX>"; 
    /// <summary>
    /// Matches the character count of both tag constants: "&lt;Prefix&gt;" and "&lt;PREFIX&gt;" are
    /// 8 characters each, so this must change if the tag text changes.
    /// </summary>
    public const int TABLEPREFIXTAG_Length = 8; 
    public const string TABLETABLE_NAME = TABLEPREFIXTAG+"_TABLES";
    public const string TIMESTAMPTABLE_NAME = TABLEPREFIXTAG+"_TIMESTAMP";
    public const string CLOCKLOGTABLE_NAME = TABLEPREFIXTAG+"_CLOCKLOG";
    public const string LASTCLOCKTABLE_NAME = TABLEPREFIXTAG+"_LASTCLOCK";

    public const string CLASSNAMECOLUMN_NAME = "CLASSNAME";
    public const string TABLENAMECOLUMN_NAME = "TABLENAME";

    public const string TIMESTAMPCOLUMN_NAME = "ECO_TIMESTAMP";
    public const string TIMESTAMPSTARTCOLUMNNAME = "TIMESTAMPSTART";
    public const string TIMESTAMPSTOPCOLUMNNAME = "TIMESTAMPSTOP";

    
    public const string LASTTIMESTAMPCOLUMN_NAME = "LASTTIMESTAMP";
    public const string THISTIMESTAMPCOLUMN_NAME = "THISTIMESTAMP";

    public const string LASTCLOCKCOLUMN_NAME = "LASTCLOCKTIME";
    public const string THISCLOCKCOLUMN_NAME = "THISCLOCKTIME";

    /// <summary>
    /// Hands the message to EcoSupport.TraceLogConditional together with the LogSqlMeta switch and
    /// the "Eco.SqlMeta" category.
    /// </summary>
    public static void SqlMetaLog(string message) 
    {
      EcoSupport.TraceLogConditional(EcoLogSwitches.LogSqlMeta, message, "Eco.SqlMeta");
    }
  }
}
