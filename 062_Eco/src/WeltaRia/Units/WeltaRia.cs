/*
 * Defines the names of system tables and columns, with table names built around a <Prefix> tag. It
 * also holds a logger that writes SQL metadata messages, untrimmed, under the LogSqlMeta switch
 * and the Eco.SqlMeta category.
 */
namespace WeltaRia.Units {
	using Eco.Logging;
	using Eco.Support;
	
	public class WeltaRia {
		public const string TABLEPREFIXTAG = "<Prefix>";
		
		/// <summary>
		/// The same eight characters as the tag, in upper case.
		/// </summary>
		public const string TABLEPREFIXTAG_UPPERCASE = "<PREFIX>";
		
		/// <summary>
		/// Equals the length of "&lt;Prefix&gt;", 8 characters; cutting that many characters from
		/// the front of "&lt;Prefix&gt;_TABLES" leaves "_TABLES".
		/// </summary>
		public const int TABLEPREFIXTAG_Length = 8;

		// names of system tables
		public const string TABLETABLE_NAME = "<Prefix>_TABLES";

		public const string TIMESTAMPTABLE_NAME = "<Prefix>_TIMESTAMP";

		public const string CLOCKLOGTABLE_NAME = "<Prefix>_CLOCKLOG";

		public const string LASTCLOCKTABLE_NAME = "<Prefix>_LASTCLOCK";

		// names of columns in system tables
		public const string CLASSNAMECOLUMN_NAME = "CLASSNAME";

		public const string TABLENAMECOLUMN_NAME = "TABLENAME";
		
		public const string TIMESTAMPCOLUMN_NAME = "ECO_TIMESTAMP";
		
		public const string TIMESTAMPSTARTCOLUMNNAME = "TIMESTAMPSTART";
		
		public const string TIMESTAMPSTOPCOLUMNNAME = "TIMESTAMPSTOP";
		
		public const string LASTTIMESTAMPCOLUMN_NAME = "LASTTIMESTAMP";
		
		public const string THISTIMESTAMPCOLUMN_NAME = "THISTIMESTAMP";
		
		public const string LASTCLOCKCOLUMN_NAME = "LASTCLOCKTIME";
					
		public const string THISCLOCKCOLUMN_NAME = "THISCLOCKTIME";
		
		public static void SqlMetaLog(string message) {
			EcoSupport.TraceLogConditional(EcoLogSwitches.LogSqlMeta, message, "Eco.SqlMeta");
		}
	}
}
