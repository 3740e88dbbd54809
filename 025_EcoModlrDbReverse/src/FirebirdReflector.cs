/*
 * Adapts the generic database reverse-engineering in DbReflector to Firebird. The overrides supply
 * names and per-row extraction. The persistence mapper is created by assembly and type name at
 * runtime and then set up through a reflected call. Rows from schema tables are mapped onto Table
 * and Column objects, and foreign keys come from a query over the Firebird system tables.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using System.IO;

using Microsoft.Win32;

using Eco.Persistence;


namespace Eco.Modlr.DbReverse
{
	public class FirebirdReflector : DbReflector
	{
		protected override string ReflectorName { get { return "Firebird"; } }
		protected override string PMapperAssembly { get { return "Eco.Persistence.Firebird"; } }
		protected override string PMapperTypeName { get { return "Eco.Persistence.PersistenceMapperFirebird"; } }


		/// <summary>
		/// Looks up "Database" first and falls back to "initial catalog"; StringDictionary keys are
		/// case-insensitive. When the value holds a backslash, the directory and extension are
		/// stripped, so C:\data\shop.fdb gives shop. A value without a backslash is returned
		/// unchanged, and null or empty comes back as is.
		/// </summary>
		protected override string InternalGetDatabaseNameFromConnectionString(StringDictionary connectionString)
		{
			string dataSource = connectionString["Database"];
				
			if (String.IsNullOrEmpty(dataSource)) {
				dataSource = connectionString["initial catalog"];
			}
	
			if (!String.IsNullOrEmpty(dataSource) && dataSource.Contains("\\"))
				dataSource = Path.GetFileNameWithoutExtension(dataSource);
			return dataSource;
		}


		public override PersistenceMapperAdo2 CreatePersistenceMapper(System.ComponentModel.Design.ITypeResolutionService trs)
		{
			// Activator.CreateInstance loads the assembly by name and builds the type with its
			// parameterless constructor, so the Firebird mapper needs no compile-time reference.
			// The as cast yields null if the created type is not a PersistenceMapperAdo2.
			System.Runtime.Remoting.ObjectHandle oh = Activator.CreateInstance(PMapperAssembly, PMapperTypeName );
			PersistenceMapperAdo2 pmnew = oh.Unwrap() as PersistenceMapperAdo2;

			return pmnew;
		}

		protected override void InitPersistenceMapper(PersistenceMapperAdo2 pmapper)
		{
			// The mapper type must have a public parameterless InitializeSqlDatabaseConfig; if
			// GetMethod finds none, mi is null and Invoke throws.
			MethodInfo mi = pmapper.GetType().GetMethod("InitializeSqlDatabaseConfig", new Type[0]);
			mi.Invoke(pmapper, new object[]{});
		}


		protected override string IndexPrimaryKeyName { get { return "IS_PRIMARY"; } }
		protected override string IndexUniqueName { get { return "IS_UNIQUE"; } }


		protected override void ExtractSystemTableInfo(DataRow row, Table table)
		{
			table.SystemTable = Convert.ToBoolean(row["IS_SYSTEM_TABLE"]);
		}



		protected override void GetForeignKeys()
		{
			// Each foreign-key index is joined to the index it references, and their segments are
			// paired by field position, so a two-column key yields two rows, one per column pair;
			// both schema columns are returned as empty strings.
			base.GetForeignKeysUsingQuery(@"
                SELECT  
                  a.RDB$INDEX_NAME as foreign_key_name, 
                  '' as table_schema,
                  a.RDB$RELATION_NAME as table_name, 
                  fkcols.RDB$FIELD_NAME as column_name, 
                  '' as reference_table_schema,
                  fk.RDB$RELATION_NAME as reference_table_name, 
                  pkcols.RDB$FIELD_NAME as reference_column_name 
                FROM RDB$INDICES a 
                JOIN RDB$INDICES fk on a.RDB$FOREIGN_KEY = fk.RDB$INDEX_NAME  
                JOIN RDB$INDEX_SEGMENTS fkcols on a.RDB$INDEX_NAME = fkcols.RDB$INDEX_NAME  
                JOIN RDB$INDEX_SEGMENTS pkcols on a.RDB$FOREIGN_KEY = pkcols.RDB$INDEX_NAME and fkcols.RDB$FIELD_POSITION = pkcols.RDB$FIELD_POSITION 
                where not a.RDB$FOREIGN_KEY is null
            ");
		}

		protected override void ExtractColumnType(DataRow row, Column col)
		{
			// The direct cast throws if the type column holds DBNull. The other values go through
			// helpers given -1 or an empty string as defaults, and a column counts as calculated
			// when it has non-empty computed source text.
			col.SqlType = (string)row["COLUMN_DATA_TYPE"]; 
			col.Scale = GetInt(row, "NUMERIC_SCALE", -1);
			col.Precision = GetInt(row, "NUMERIC_PRECISION", -1); 
			col.CharacterLength = GetInt(row, "COLUMN_SIZE", -1);
			col.DefaultValue = GetString(row, "COLUMN_DEFAULT", "");
			col.IsNullable = GetBool(row, "IS_NULLABLE");
			col.IsArray = GetBool(row, "IS_ARRAY");
			col.IsCalculated = !String.IsNullOrEmpty(GetString(row, "COMPUTED_SOURCE", ""));
		}
		
	}
}
