/*
 * Base for Interbase auto-increment mappers, which never send values: both parameter methods throw
 * NotSupportedException. MakeColumnAutoInc works inside one transaction on the given database. It
 * looks for a generator, creates it at 0 if it is missing, and then adds a BEFORE INSERT trigger
 * that fills the column from that generator. Both query objects are released in every case, before
 * the commit or after the rollback.
 */
using System;
using System.Data;
using System.Globalization;
using Eco.Persistence.Connection;
using Eco.Persistence.Default;

namespace Eco.Persistence.Interbase
{
	/// <summary>
	/// Base class for auto increment mappers, backed by a generator and an insert trigger.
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

		public void MakeColumnAutoInc( string tableName, string columnName, IDatabase database)
		{
			if (database==null)
				throw new ArgumentNullException("database");

            // For example, table Person and column Id give generator PERSON_ID and trigger
            // AI_PERSON_ID.
            string generatorName = tableName + "_" + columnName;
            generatorName = generatorName.ToUpper(CultureInfo.InvariantCulture);

			database.StartTransaction();
			IExecQuery eq = database.GetExecQuery();
			IQuery q = database.GetQuery();
			try
			{
				try
				{
					q.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "SELECT * FROM RDB$GENERATORS WHERE RDB$GENERATOR_NAME = '{0}'", generatorName));
					q.Open();
					try
					{
						if( q.Eof )
						{
							eq.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "CREATE GENERATOR {0}", generatorName));
							eq.ExecSql();
							eq.AssignSqlText(string.Format(CultureInfo.InvariantCulture, "SET GENERATOR {0} TO 0", generatorName));
							eq.ExecSql();
						}
					}
					finally
					{
						q.Close();
					}
				}
				catch
				{}
                // This step runs even if the generator lookup or creation threw, because that
                // block's catch discards the error. GEN_ID adds 1 per insert, so with a new
                // generator set to 0 the first row gets 1.
                eq.AssignSqlText(string.Format(CultureInfo.InvariantCulture,
                    "CREATE TRIGGER AI_{2} FOR {0} BEFORE INSERT AS BEGIN NEW.{1} = GEN_ID({2}, 1); END",
                    tableName, columnName, generatorName));
				eq.ExecSql();
			}
			catch
			{
				// A failure in the trigger step rolls back the transaction and rethrows it.
				database.RollBack();
				throw;
			}
			finally
			{
				database.ReleaseExecQuery(eq);
				database.ReleaseQuery(q);
			}
			database.Commit();
		}
	}
}
