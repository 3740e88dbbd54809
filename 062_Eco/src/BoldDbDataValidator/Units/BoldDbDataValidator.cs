/*
 * Holds SQL text templates that look for inconsistent stored data and one INSERT template that
 * adds missing rows. The checks cover rows missing from a parent or child table, type mismatches,
 * dangling or duplicated link rows, and values referenced from more than one row. Templates with
 * numbered braces are filled by string.Format with table and column names.
 */
namespace BoldDbDataValidator.Units {
	public class BoldDbDataValidator {
		/// <summary>
		/// The same carriage-return and line-feed pair is written inline inside the query texts
		/// below.
		/// </summary>
		public const string BOLDCRLF = "\r\n";

		/// <summary>
		/// Returns rows of table {0} whose {1} value has no equal {3} value in table {2}; {4} is an
		/// extra column read from the same row.
		/// </summary>
		public const string ExistenceInParentTest = "SELECT OWN.{1}, OWN.{4} \r\nFROM {0} OWN \r\nWHERE NOT EXISTS(\r\n  SELECT PARENT.{3} \r\n  FROM {2} PARENT \r\n  WHERE PARENT.{3} = OWN.{1})";

		public const string ExistenceInChildTest = "SELECT PARENT.BOLD_ID, PARENT.BOLD_TYPE \r\nFROM %s PARENT\r\nWHERE PARENT.BOLD_TYPE IN (%s) AND\r\n      NOT EXISTS(\r\n          SELECT BOLD_ID\r\n          FROM %s OWN \r\n          WHERE OWN.BOLD_ID = PARENT.BOLD_ID)";

		/// <summary>
		/// {4} is used on both aliases, so the two tables must share that column name; rows match
		/// when PARENT.{1} equals OWN.{3} but their {4} values differ.
		/// </summary>
		public const string TypeTest = "SELECT PARENT.{1}, PARENT.{4}, OWN.{4}\r\nFROM {0} PARENT, {2} OWN\r\nWHERE (PARENT.{1} = OWN.{3}) AND\r\n      (PARENT.{4} <> OWN.{4})";

		public const string RelationTest = "SELECT OWN.%s, OWN.BOLD_ID\r\nFROM %s OWN\r\nWHERE OWN.%0:s <> -1 AND NOT EXISTS (\r\n  SELECT RELATED.BOLD_ID\r\n  FROM %2:s RELATED\r\n  WHERE RELATED.BOLD_ID = OWN.%0:s)";

		/// <summary>
		/// Groups table {3} on three columns and keeps only combinations that occur at least twice,
		/// ordered by the first column.
		/// </summary>
		public const string LinkObjectDupesTest = "SELECT LINKTABLE.{0}, LINKTABLE.{1}, LINKTABLE.{2}, COUNT(*)\r\nFROM {3} LINKTABLE\r\nGROUP BY LINKTABLE.{0}, LINKTABLE.{1}, LINKTABLE.{2} \r\nHAVING COUNT(*) >= 2\r\nORDER BY LINKTABLE.{0}";

		public const string LinkObjectTest = "SELECT {0}\r\nFROM {1}\r\nWHERE ({2} is null or {3} is null) and eco_type={4}";

		public const string LinkObjectTest2 = "SELECT LT.BOLD_ID\r\nFROM %s LT\r\nWHERE NOT EXISTS (SELECT T.BOLD_ID FROM %s T WHERE LT.%s = T.BOLD_ID)";

		public const string StrayObjectsTest = "SELECT BOLD_ID, BOLD_TYPE \r\nFROM %s\r\nWHERE NOT BOLD_TYPE IN (%s)";

		public const string SingleSingleEmbeddInconsistencyTest = "SELECT T1.BOLD_ID, T1.BOLD_TYPE \r\nFROM %s T1, %s T2 \r\nWHERE (T1.%s = T2.BOLD_ID) and (T2.%s <> T1.BOLD_ID)";

		/// <summary>
		/// {1} and {4} follow BOLD_TYPE and {3} with no separator, so each must be empty or start
		/// with a comma; for example {1} = ", NAME" and {4} = ", 'x'" add one extra column.
		/// </summary>
		public const string RemedyInsertTypes = "INSERT INTO {0} (BOLD_ID, BOLD_TYPE{1}) VALUES ({2}, {3}{4})";

		/// <summary>
		/// Null values of {0} are excluded, and a value is reported when more than one row of {1}
		/// holds it.
		/// </summary>
		public const string MultiPointersToSingleLinks = "select {0},Count({0}) from {1} where not {0} is null group by {0} having Count({0})>1";
	}
}
