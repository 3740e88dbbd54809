/*
 * Adapts DbReflector to MySQL. It names the Eco MySQL persistence mapper, applies MySQL 5 engine
 * settings and reads the database name from the connection string. It loads foreign keys through
 * an INFORMATION_SCHEMA query limited to that database, and stores each column's COLUMN_TYPE and
 * EXTRA as custom infos. ModelBuilder reads the ColumnType info when choosing a mapper.
 */
using System;
using System.ComponentModel.Design;
using Eco.Persistence;
using Eco.Persistence.Configuration;
using System.Runtime.Remoting;

namespace Eco.Modlr.DbReverse
{
	public class MySqlReflector : DbReflector
	{
		protected override string ReflectorName
		{
			get { return "MySql"; }
		}
		protected override string PMapperAssembly { get { return "Eco.Persistence.MySql"; } }

		protected override string PMapperTypeName { get { return "Eco.Persistence.PersistenceMapperMySql"; } }

		protected override void InitPersistenceMapper(PersistenceMapperAdo2 pmapper)
		{
			DatabaseEngineInitializer.InitializeDbEngineSettings(DataBaseEngine.MySql5Mys, pmapper.SqlDatabaseConfig);
		}

		protected override string InternalGetDatabaseNameFromConnectionString(System.Collections.Specialized.StringDictionary connectionString)
		{
			return connectionString["Database"]; 
		}

		/// <summary>
		/// Loads the mapper by assembly and type name; trs is not used, and the result is null if
		/// the created object is not a PersistenceMapperAdo2.
		/// </summary>
		public override PersistenceMapperAdo2 CreatePersistenceMapper(ITypeResolutionService trs)
		{
			var o = Activator.CreateInstance(this.PMapperAssembly, this.PMapperTypeName);
			var pm = o.Unwrap() as PersistenceMapperAdo2;
			return pm;
		}
		protected override string ForeignKeyCollectionName
		{
			get
			{
				return "Foreign Keys";
			}
		}

		protected override string IndexSchemaName
		{
			get { return "INDEX_SCHEMA"; }
		}

		/// <summary>
		/// The schema is ignored; a MySQL table is named by its trimmed table name alone.
		/// </summary>
		public override string GenerateFullTableName(string schema, string tableName)
		{
			return tableName.Trim();
		}

		string schema;
		/// <summary>
		/// Takes the text after DATABASE= (9 characters), matched ignoring case; e.g.
		/// Server=h;Database=shop gives shop, and the last such part wins.
		/// </summary>
		protected override void Initialize()
		{
			string[] sl = connection.ConnectionString.Split(';');
			foreach (string s in sl)
				if (s.ToUpper().StartsWith("DATABASE="))
					schema = s.Substring(9);
		}


		protected override void GetForeignKeys()
		{
			// Backslashes and single quotes are doubled so the schema can sit inside the quoted
			// SQL literal, and a null schema becomes empty. Rows are ordered by constraint and
			// position, so the columns of a composite key arrive together and in order.
			string safeSchema = (schema ?? "").Replace("\\", "\\\\").Replace("'", "''");
			GetForeignKeysUsingQuery(string.Format(@"
                SELECT 
                  TC.Constraint_Name as foreign_key_name, 
                  TC.Constraint_Schema as Table_Schema,
                  TC.Table_Name as table_name,
                  KCU.Column_Name as column_name,
                  KCU.Constraint_Schema as Reference_Table_Schema,
                  KCU.Referenced_Table_Name as reference_table_name,
                  KCU.Referenced_Column_Name as reference_column_name
                FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC 
                JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU on KCU.Constraint_Name = TC.constraint_name and KCU.Constraint_Schema = TC.Constraint_Schema 
                WHERE constraint_type = 'FOREIGN KEY'
                  and TC.Constraint_Schema = '{0}' 
                ORDER BY TC.constraint_name, ordinal_position
            ", safeSchema));
		}

		protected override void ExtractColumnType(System.Data.DataRow row, Column col)
		{
			base.ExtractColumnType(row, col);
			col.CustomInfos.Add(new CustomInfo(ServiceProvider) { Key = "ColumnType", Value = (string)row["COLUMN_TYPE"] });
			col.CustomInfos.Add(new CustomInfo(ServiceProvider) { Key = "Extra", Value = (string)row["EXTRA"] });
		}
	}
}
