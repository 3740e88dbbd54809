/*
 * Base for Oracle auto-increment mappers, which never send values: both parameter methods throw
 * NotSupportedException. MakeColumnAutoInc first drops any existing sequence and trigger for the
 * column. It then creates a sequence starting at 1 and a BEFORE INSERT trigger that copies the
 * sequence's nextval into the column. ExecuteSql runs one statement on the shared exec query, and
 * SafeExecuteSql does the same but discards any error.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;

namespace Eco.Persistence.Oracle
{
	/// <summary>
	/// Base class for auto increment mappers, backed by a sequence and an insert trigger.
	/// </summary>
    public abstract class AbstractAutoInc : AbstractNumericSingleColumnAttribute
    {
    	public void ValueToParameter(object value, IDataParameter parameter)
		{
			throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncValueToParameter);
		}

        public void StringToParameter(string value, IDataParameter parameter) {
            throw new NotSupportedException(PersistenceStringRes.sDoNotCallInt32AsAutoIncStringToParameter);
        }

        private static void ExecuteSql(IExecQuery query, string sql)
        {
            query.AssignSqlText(sql);
            query.ExecSql();
        }

        /// <summary>
        /// Used for the drops, which fail when the object does not exist yet. Discarding that error
        /// lets setup proceed on a fresh schema.
        /// </summary>
        private static void SafeExecuteSql(IExecQuery query, string sql)
        {
            try
            {
                ExecuteSql(query, sql);
            }
            catch
            {}
        }

		public void MakeColumnAutoInc( string tableName, string columnName, IDatabase database)
		{
			if (database==null)
				throw new ArgumentNullException("database");

            // For example, table Person and column Id give sequence PERSON_ID and trigger
            // Person_BI.
            string sequenceName = tableName + "_" + columnName;
            sequenceName = sequenceName.ToUpper(CultureInfo.InvariantCulture);

            string dropSequence = string.Format(CultureInfo.InvariantCulture, "DROP SEQUENCE {0}", sequenceName);
            string dropTrigger = string.Format(CultureInfo.InvariantCulture, "DROP TRIGGER {0}_BI", tableName);
            string createSequence = string.Format(CultureInfo.InvariantCulture, "CREATE SEQUENCE {0} INCREMENT BY 1 START WITH 1 ORDER", sequenceName);
            string createTrigger = string.Format(CultureInfo.InvariantCulture,
                "CREATE OR REPLACE TRIGGER {0}_BI BEFORE INSERT \tON {0} \tFOR EACH ROW begin \tselect {1}.nextval into :new.{2} from dual;end",
                tableName, sequenceName, columnName);

			IExecQuery eq = database.GetExecQuery();
			try
			{
				SafeExecuteSql(eq, dropSequence);
				SafeExecuteSql(eq, dropTrigger);
				// The create statements use ExecuteSql, so a failure here propagates while the
				// finally block still releases the query. No transaction is opened around these
				// statements.
				ExecuteSql(eq, createSequence);
				ExecuteSql(eq, createTrigger);
			}
			finally
			{
				database.ReleaseExecQuery(eq);
			}
		}
	}
}
