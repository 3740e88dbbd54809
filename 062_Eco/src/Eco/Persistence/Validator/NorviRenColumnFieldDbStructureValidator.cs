/*
 * Compares the live database schema with the OR mapping and adds a line of remedy text to Remedy
 * for each mismatch. Validate opens the database, caches its table names and passes each class's
 * main table to ValidateTable, closing the database in a finally block. A table that exists gets a
 * check for column existence and type, followed by probes for nullability and length. A table that
 * is missing yields a CREATE TABLE statement. The probe updates match no rows and are rolled back,
 * so only errors raised by the database are recorded.
 */
namespace Eco.Persistence.Validator
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;
	using Eco.Persistence.Connection;
	using Eco.Persistence.Impl;
	using Eco.Persistence.ORMapping;

	public class NorviRenColumnFieldDbStructureValidator : TBoldDbValidator
	{
		/// <summary>
		/// Keys are upper-cased invariant names and values are the names as the database returned
		/// them. Validate fills this before ValidateTable reads it.
		/// </summary>
		private Hashtable fAllTableNames;

		/// <summary>
		/// Passing false means Execute logs exceptions instead of rethrowing them.
		/// </summary>
		public NorviRenColumnFieldDbStructureValidator(IDatabase Database, SystemPersistenceMapper Mapper) : base(Database, Mapper, false)
		{
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
		protected override void Validate()
		{
			// Get all table names

			DataBase.Open();
			IList<string> tabs = DataBase.AllTableNames(string.Empty);
			this.fAllTableNames = new Hashtable();
			// Names that differ only in case share one key, and the last one seen is kept.
			foreach (string tabName in tabs)
				fAllTableNames[(tabName.ToUpper(CultureInfo.InvariantCulture))] = tabName;
			try
			{
				foreach (ClassDefinition cd in this.SystemSQLMapper.Mapping.Classes)
				{
					// Classes with no main alias or table are skipped. The log line is written
					// after that table has been validated.
					if (cd.MainAlias?.Table != null)
					{
						this.ValidateTable(cd.MainAlias.Table, cd);
						ValidationLog(string.Format(CultureInfo.InvariantCulture, "Checking table {0}", cd.MainAlias.Table.SqlName));
					}
				}
			}
			finally
			{
				DataBase.Close();
			}
		}

		private void ValidateColumnsNullabilityForTable(TableDefinition tabledef, ClassDefinition c)
		{
			// This method builds three SQL fragments from the columns that map to attributes. For
			// example, nullable columns A and B give "A=null, B=null", non-nullable columns C and
			// D give "(C is null) or (D is null)", and a string column E of length 5 gives
			// "E='XXXXX'", with names quoted by the config.
			string QSTableName = DataBase.Config.QuoteName(tabledef.SqlName);
			string sqlNulls = "";
			string sqlNotNulls = "";
			string sqlTooShort = "";
			// This lookup and the loop run outside the try below, so exceptions raised here
			// propagate to Execute.
			var IClass = this.SystemSQLMapper.TypeSystem.AllClasses.GetItemByName(c.Name);
			for (int i = 0; i <= tabledef.Columns.Count - 1; i++)
			{
				ColumnDefinition coldef = tabledef.Columns[i];
				var f = IClass.Features.GetItemByName(coldef.Name);
				if (f != null && f is Eco.UmlRt.IAttribute)
				{
					var type = (f as Eco.UmlRt.IAttribute).Type_.ObjectType;
					// StripNullable makes int? compare as int.
					type = Eco.Support.TypeSupport.StripNullable(type);
					if (coldef.AllowNull)
					{
						if (!string.IsNullOrEmpty(sqlNulls))
							sqlNulls += ", ";
						sqlNulls = sqlNulls + DataBase.Config.QuoteName(coldef.SqlName) + "=null";
					}
					else
					{
						if (!string.IsNullOrEmpty(sqlNotNulls))
							sqlNotNulls += " or ";
						sqlNotNulls = sqlNotNulls + "(" + DataBase.Config.QuoteName(coldef.SqlName) + " is null)";
					}
					if (type == typeof(string))
					{
						// Lengths 0 and -1 get no padded probe value.
						if (coldef.Length != 0 && coldef.Length != -1)
						{
							if (!string.IsNullOrEmpty(sqlTooShort))
								sqlTooShort += ", ";
							sqlTooShort = sqlTooShort + DataBase.Config.QuoteName(coldef.SqlName) + "='" + "".PadRight(coldef.Length, 'X') +
							  "'\r\n";
						}
					}

				}
			}
			try
			{
				if (!string.IsNullOrEmpty(sqlNulls))
				{
					DataBase.StartTransaction();
					IExecQuery q = DataBase.GetExecQuery();
					// WHERE 1=2 matches no rows, and the finally block always rolls back. Any
					// error the database raises is recorded together with the class name.
					q.AssignSqlText(String.Format("update {0} set {1} WHERE 1=2", QSTableName, sqlNulls));
					try
					{


						try
						{
							q.ExecSql();
						}
						catch (Exception ex)
						{
							Remedy.Add(string.Format("{2}: Issue with missing nullability in db gave this error {1}", q.SqlText,
							  ex.Message, IClass.Name));
						}
					}
					finally
					{
						DataBase.ReleaseExecQuery(q);
						DataBase.RollBack();
					}
				}
				if (!string.IsNullOrEmpty(sqlNotNulls))
				{
					IQuery q2 = DataBase.GetQuery();
					// This selects any rows in which a column that is non-nullable in the model
					// holds null. Eof being false means at least one such row exists.
					q2.AssignSqlText(String.Format("select * from {0} WHERE {1}", QSTableName, sqlNotNulls));
					try
					{


						try
						{
							q2.Open();
							if (!q2.Eof)
								Remedy.Add(string.Format("{2}: Issue with allowing and having null in db but not in model {0}, this query should yield zero results {1}", 
								QSTableName, q2.SqlText, IClass.Name));
							q2.Close();
						}
						catch (Exception ex)
						{
							Remedy.Add(string.Format("This check for null values {0} gave this error {1}", q2.SqlText, ex.Message));
						}
					}
					finally
					{
						DataBase.ReleaseQuery(q2);
					}
				}
				if (!string.IsNullOrEmpty(sqlTooShort))
				{
					DataBase.StartTransaction();
					IExecQuery q = DataBase.GetExecQuery();
					q.AssignSqlText(String.Format("update {0} set {1} WHERE 1=2", QSTableName, sqlTooShort));
					try
					{


						try
						{
							q.ExecSql();
						}
						catch (Exception ex)
						{
							Remedy.Add(string.Format("{2}: Field to short in db check, gave this error {1}", q.SqlText, ex.Message, 
							  IClass.Name));
						}
					}
					finally
					{
						DataBase.ReleaseExecQuery(q);
						DataBase.RollBack();
					}
				}
			}
			catch (Exception ex)
			{
				// This catches failures from starting a transaction or acquiring a query and
				// records them with the table and class names.
				Remedy.Add(String.Format("{1}: Problem selecting from  TABLE {0} " + ex.Message, tabledef.SqlName, IClass.Name));
			}
		}

		private void ValidateColumnsForTable(TableDefinition tabledef, ClassDefinition c)
		{
			IQuery q = DataBase.GetQuery();
			// The query returns no rows and is opened only to get field metadata.
			q.AssignSqlText(String.Format("SELECT * FROM {0} WHERE 1=2", tabledef.SqlName));

			try
			{


				q.Open();
				try
				{
					for (int i = 0; i <= tabledef.Columns.Count - 1; i++)
					{
						ColumnDefinition coldef = tabledef.Columns[i];
						string qname = DataBase.Config.QuoteName(coldef.Table.SqlName);
						string qcolname = DataBase.Config.QuoteName(coldef.SqlName);
						bool colexists = false;
						try
						{
							// If FieldByName throws, the empty catch leaves colexists false, which
							// leads to an ALTER TABLE suggestion. An exception raised after
							// colexists is set to true leaves it true, so no remedy is added for
							// that column.
							IField f = q.FieldByName(coldef.Name);
							colexists = f != null;
							if (colexists)
							{
								var IClass = SystemSQLMapper.TypeSystem.AllClasses.GetItemByName(c.Name);
								var prop = IClass.Features.GetItemByName(coldef.Name);

								if(prop!=null && prop is Eco.UmlRt.IAttribute)
								{
									var mc = (prop as Eco.UmlRt.IAttribute).Type_.ObjectType;
									Type t = (f as AbstractIQueryImpl.DataRecordAdapter).DataType;
									mc = Eco.Support.TypeSupport.StripNullable(mc);
									if (mc == t)
									{
										//OK
									}
									else
									{
										// A text column in the database is accepted for a
										// DynamicEnumString attribute.
										if (t == typeof(string) && mc == typeof(Eco.ObjectRepresentation.DynamicEnumString))
										{
											//allowed for text to be stored in db;
										}
										else
											Remedy.Add(String.Format("table column {0}.{1} is type {2} in db but {3} in model",
										   qname, coldef.Name, t.Name, mc.Name));
									}
								}
							}
						}
						catch
						{
						}
						if (!colexists)
						{
							ValidationLog(String.Format(CultureInfo.InvariantCulture, "Column missing: {0}.{1} (SQLType: {2})", qname,
							  qcolname, coldef.SqlType));
							Remedy.Add(String.Format("ALTER TABLE {0} ADD {1};", qname, DbMetaSupport.SqlForColumn(coldef, this.DataBase.Config)));
						}
					}
					q.Close();
				}
				finally
				{
					DataBase.ReleaseQuery(q);
				}
			}
			catch (Exception ex)
			{
				// If the table cannot be opened or read, the problem text is recorded instead.
				Remedy.Add(String.Format("Problem selecting from  TABLE {0} " + ex.Message, tabledef.SqlName));
			}
		}

		private void ValidateIndex(IndexDefinition indexdef)
		{
		}

		private void ValidateIndicesForTable(TableDefinition tabledef)
		{
			for (int i = 0; i <= tabledef.Indices.Count - 1; i++)
			{
				ValidateIndex(tabledef.Indices[i]);
			}
		}

		private void ValidateNotNullForColumn(ColumnDefinition coldef)
		{
			IQuery q = DataBase.GetQuery();
			string tablename = coldef.Table.SqlName;
			string colname = coldef.SqlName;
			try
			{
				// This counts NULLs in the column. A non-zero count logs the count and adds an
				// UPDATE template containing a placeholder for the initial value.
				q.AssignSqlText(String.Format("SELECT count(*) FROM {0}" + " WHERE {1}" + " IS NULL", tablename, colname));
				q.Open();
				int nullvalues = Convert.ToInt32(q[0].Value);
				q.Close();
				if (nullvalues != 0)
				{
					ValidationLog(String.Format(CultureInfo.InvariantCulture, "{0} Null-values found in Table {1}, Column {2}: ",
					  nullvalues.ToString(), tablename, colname));
					Remedy.Add(String.Format("UPDATE {0} SET {1} = <initial value> WHERE {1} IS NULL;", tablename, colname));
				}
			}
			finally
			{
				DataBase.ReleaseQuery(q);
			}
		}

		private void ValidateTable(TableDefinition tabledef, ClassDefinition c)
		{
			// Matching through upper-cased names makes the table lookup case-insensitive.
			if (fAllTableNames.Contains((tabledef.SqlName.ToUpper(CultureInfo.InvariantCulture))))
			{
				// The order is column checks, then nullability probes, then the per-index pass.
				ValidateColumnsForTable(tabledef, c);
				ValidateColumnsNullabilityForTable(tabledef, c);
				ValidateIndicesForTable(tabledef);
			}
			else
			{
				ValidationLog(String.Format(CultureInfo.InvariantCulture, "Table {0} does not exist", tabledef.SqlName));
				Remedy.Add(DbMetaSupport.SqlForCreateTable(tabledef, this.DataBase.Config));
			}
		}
	}
}
