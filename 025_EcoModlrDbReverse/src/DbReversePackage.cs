using System;
using System.CodeDom.Compiler;
using System.Timers;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using  Eco.UmlCodeAttributes;
using  Eco.ObjectImplementation;
using  Eco.ObjectRepresentation;


namespace Eco.Modlr.DbReverse
{
	[UmlElement("Package", Id = "4c8211c2-dfe0-468a-9305-3f6e925b6059")]
	[GeneratedCode("ECO", "7.0.0.0")]
	[UmlMetaAttribute("ownedElement", typeof(Schema))]
	[UmlMetaAttribute("ownedElement", typeof(Database))]
	[UmlMetaAttribute("ownedElement", typeof(CustomInfo))]
	[UmlMetaAttribute("ownedElement", typeof(ForeignKey))]
	[UmlMetaAttribute("ownedElement", typeof(Table))]
	[UmlMetaAttribute("ownedElement", typeof(Index))]
	[UmlMetaAttribute("ownedElement", typeof(Column))]
	[UmlTaggedValue("Eco.ModeledName", "DbReverse")]
	public abstract class DbReversePackage
	{
		protected DbReversePackage()
		{
		}

		[UmlElement("Association", Id = "0e935179-1541-43a2-84b2-f6a9d2dd44eb")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class TableTablesSchemaSchema
		{
			public TableTablesSchemaSchema()
			{
			}
		}

		[UmlElement("Association", Id = "41d08101-25da-4edc-933a-a416ea514102")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class ForeignKeyTargetFKsColumnTargetColumns
		{
			public ForeignKeyTargetFKsColumnTargetColumns()
			{
			}
		}

		[UmlElement("Association", Id = "5ba2fca5-17cd-4710-9de4-4e370acc62fa")]
		[UmlTaggedValue("derived", "True")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class TableAllTablesDatabaseDatabase
		{
			public TableAllTablesDatabaseDatabase()
			{
			}
		}

		[UmlElement("Association", Id = "6ad1277b-6e6e-4bb7-8278-adc12a6f1e61")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class TableTableForeignKeyForeignKeys
		{
			public TableTableForeignKeyForeignKeys()
			{
			}
		}

		[UmlElement("Association", Id = "7ea1f379-ebb5-4002-af7a-b8edbdcbce04")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class IndexIndexsColumnColumns
		{
			public IndexIndexsColumnColumns()
			{
			}
		}

		[UmlElement("Association", Id = "9bf11793-b0f1-435a-926b-4b406429310a")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class SchemaSchemasDatabaseDatabase
		{
			public SchemaSchemasDatabaseDatabase()
			{
			}
		}

		[UmlElement("Association", Id = "ab268f37-49fa-4709-a06e-6c49d28be483")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class TableTableIndexIndexes
		{
			public TableTableIndexIndexes()
			{
			}
		}

		[UmlElement("Association", Id = "ad5cc6a8-3694-44b2-aab3-d2cf2fcebbed")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class ColumnColumnsTableTable
		{
			public ColumnColumnsTableTable()
			{
			}
		}

		/// <summary>
		///  A Foreign Key can consist of many columns where the order is important (Update sequencing).
		/// </summary>
		[UmlElement("Association", Id = "b4af54dd-8148-46c1-8fbb-0b90dfaeaeba")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class ColumnSourceColumnsForeignKeySourceFKs
		{
			public ColumnSourceColumnsForeignKeySourceFKs()
			{
			}
		}

		[UmlElement("Association", Id = "b52365f6-52cd-4d0a-8e47-175b8d8c142d")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class CustomInfoCustomInfosColumnColumn
		{
			public CustomInfoCustomInfosColumnColumn()
			{
			}
		}

		[UmlElement("Association", Id = "e9889b37-bca3-45c4-8198-21b39e988b6e")]
		[UmlTaggedValue("derived", "True")]
		[GeneratedCode("ECO", "7.0.0.0")]
		public class IndexPrimaryKeyTablePKTable
		{
			public IndexPrimaryKeyTablePKTable()
			{
			}
		}
	}// DbReversePackage
}// Eco.Modlr.DbReverse
