/*
 * Checks the rows stored in a database against the persistence mapping, one class mapper at a
 * time. Findings go to ValidationLog, and suggested repair text goes to Remedy. For each class,
 * Validate checks that its rows exist in every parent table with the same type and that embedded
 * single links point at existing rows. It also reports values repeated in one-to-one link columns
 * and, for link classes, duplicate or half-empty link rows. Every check shares one lazily created
 * query, so each must close it before the next assigns new SQL. Validate releases that query when
 * it finishes.
 */
using Eco.Persistence.Connection;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using Eco.Support;
using Eco.UmlRt;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Eco.Persistence.Validator
{
	/// <summary>
	/// Validates the data in a database against the persistence mapping of the model.
	/// </summary>
	public class NorviRenDbDataValidator : TBoldDbValidator
	{
		/// <summary>
		/// Created on first use through Query and released in Validate's finally block.
		/// </summary>
		private IQuery fQuery;
		/// <summary>
		/// The first access asks DataBase for a query, and later accesses return that same
		/// instance. Every check therefore reuses one query object one after another.
		/// </summary>
		private IQuery Query
		{
			get
			{
				if (fQuery == null)
					fQuery = DataBase.GetQuery();
				return fQuery;
			}
		}

		/// <summary>
		/// Holds "table1:table2" pairs already compared for differing types. It lives as long as
		/// the validator, so a parent pair reached from several subclasses is compared only once.
		/// </summary>
		private List<string> TypeTestedTables
		{
			get { return fTypeTestedTables; }
		}

		/// <summary>
		/// Holds "table1:table2" pairs already checked for rows missing in the parent. It is shared
		/// across all classes in the same way as TypeTestedTables.
		/// </summary>
		private List<string> ExistenceInParentTestedTables
		{
			get { return fExistenceInParentTestedTables; }
		}

		/// <summary>
		/// Prepare2TableTest reads each result row's id through this column name. The link-object
		/// checks declare a local of the same name, which hides it.
		/// </summary>
		private string fIdColumnName = "BOLD_ID";
		public string IdColumnName
		{
			get { return fIdColumnName; }
			set { fIdColumnName = value; }
		}


		private List<string> fTypeTestedTables = new List<string>();
		private List<string> fExistenceInParentTestedTables = new List<string>();

		public NorviRenDbDataValidator(IDatabase Database, SystemPersistenceMapper Mapper, bool errorsasexceptions) : base(Database, Mapper, errorsasexceptions)
		{
		}

		/// <summary>
		/// Runs a query comparing two tables. The ids found are put in IdList
		/// </summary>
		/// <param name="SQLTemplate">SQL template that must have a result column wich can be used to find values in the second table</param><param name="CheckList">list of comparisions already preformed</param><param name="args">the arguments to insert in the SQLTemplate</param><param name="table1">the first table</param><param name="table2">the second table</param><param name="IdList">receives the ids found</param><param name="TypeList">receives, per id found, the value of the column named by args[4], may be null</param>
		/// <returns>true if the values were found</returns>
		private bool Prepare2TableTest(string SQLTemplate, List<string> CheckList, object[] args, string table1, string table2, List<string> IdList, List<string> TypeList)
		{
			// The pair is looked up in both orders, but only table1:table2 is stored, so a
			// finished A:B test also blocks a later B:A test. A null CheckList makes the query run
			// every time. When the test is skipped, IdList keeps its old contents, but false tells
			// the caller to ignore them.
			if (((CheckList == null) || ((CheckList.IndexOf(table1 + ":" + table2) == -1) && (CheckList.IndexOf(table2 + ":" + table1) == -1))))
			{
				IdList.Clear();
				if (TypeList != null)
				{
					TypeList.Clear();
				}
				// The args are inserted by position. args[4] also names the column copied into
				// TypeList, so the template's select list must contain that column whenever
				// TypeList is given.
				Query.AssignSqlText(string.Format(SQLTemplate, args));
				Query.Open();
				try
				{
					while (!Query.Eof)
					{
						IdList.Add(Query.FieldByName(IdColumnName).Value.ToString());
						if (TypeList != null)
						{
							TypeList.Add(Query.FieldByName(args[4].ToString()).Value.ToString());
						}
						Query.Next();
					}
				}
				finally
				{
					// The query is closed even if reading a row throws, so the next check can
					// assign new SQL to the shared query.
					Query.Close();
				}
				if (CheckList != null)
				{
					// The pair is recorded only after the rows were read without error. An empty
					// result still marks the pair as tested.
					CheckList.Add(table1+":"+table2);
				}
				return IdList.Count > 0;
			}
			else
			{
				return false;
			}
		}

		protected override void Validate()
		{
			// Without a connection, only one remedy note and one log line are written and no check
			// runs.
			if (!DataBase.Connected)
			{
				Remedy.Add("// Database is not opened. Unable to perform any validation!");
				ValidationLog("Database must be opened before structure validation is performed!");
				return;
			}

			try
			{
				// Checks for each mapper run in a fixed order: existence in parents, link targets,
				// stray objects, link-class checks (link classes only) and then one-to-one
				// duplicates. Null entries in the mapper array are skipped.
				for (int i = 0; i < SystemSQLMapper.ObjectPersistenceMappers.Length; i++)
				{
					ClassPersistenceMapper objectSQLMapper = SystemSQLMapper.ObjectPersistenceMappers[i];
					if (objectSQLMapper != null)
					{
						ValidationLog(string.Format(CultureInfo.InvariantCulture, "Processing class {0}", objectSQLMapper.ExpressionName));
						ValidateExistence(objectSQLMapper);
						ValidateRelations(objectSQLMapper);
						ValidateStrayObjects(objectSQLMapper);
						if (objectSQLMapper.IsLinkClass)
						{
							ValidateLinkObjectDupes(objectSQLMapper);
							ValidateLinkObjects(objectSQLMapper);
						}
						ValidateSingleLinks(objectSQLMapper);
					}
				}
			}
			finally
			{
				// The query is released only if some check created it.
				if (fQuery != null)
				{
					DataBase.ReleaseQuery(fQuery);
				}
			}
		}

		/// <summary>
		/// Finds rows of the class's own table whose embedded single-link column holds a non-null
		/// value that is absent from the other end's primary-key column. Only links stored in the
		/// class's main table are checked.
		/// </summary>
		private void ValidateRelations(ClassPersistenceMapper ObjectSQLMapper)
		{
			List<string> idlist = new List<string>();
			if (ObjectSQLMapper.MainAlias == null)
				return;
			TableDefinition Table = ObjectSQLMapper.MainAlias.Table;
			if (Table == null)
				return;
			for (int i = 0; i < ObjectSQLMapper.MemberPersistenceMappers.Count; i++)
			{
				if (ObjectSQLMapper.MemberPersistenceMappers[i] is TBoldEmbeddedSingleLinkDefaultMapper)
				{
					TBoldEmbeddedSingleLinkDefaultMapper sle = ObjectSQLMapper.MemberPersistenceMappers[i] as TBoldEmbeddedSingleLinkDefaultMapper;
					// HasMappingStruct together with the same-table test limits the check to link
					// columns that physically live in this class's table.
					if (sle.HasMappingStruct && sle.Alias.Table == Table)
					{
						// here we have a singlelink        
						if (sle.OtherEndObjectMapper.MainAlias == null)
							continue;


						// now compare the single link to the searched table
						string pk = Table.PrimaryKeyIndex.Columns[0].SqlName;                        
						// Only the first key column on each side is compared. The query returns
						// this table's primary key for every row with a dangling reference.
						Query.AssignSqlText(string.Format("select {0} from {1} "+
							"where (not {2} is null) and "+
							" {2} not in "+
							"(select {3} from  {4} )",
							pk,
							Table.SqlName, 
							sle.KeyColumns[0].Column.SqlName,
							sle.OtherEndObjectMapper.MainAlias.Table.PrimaryKeyIndex.Columns[0].SqlName,
							sle.OtherEndObjectMapper.MainAlias.Table.SqlName
							)); 
						Query.Open();
						// One list serves every link of the class, so it is cleared before each
						// link's results are read.
						idlist.Clear();
						while (!Query.Eof)
						{
							idlist.Add(Query.FieldByName(pk).Value.ToString());
							Query.Next();
						}
						Query.Close();
						if (idlist.Count>0)
						{                            
							ValidationLog(string.Format(CultureInfo.InvariantCulture, "The following objects of class {0} have invalid links in {1}:", ObjectSQLMapper.ExpressionName,sle.ExpressionName));
							ValidationLog(CommaTextSupport.StringCollectionToCommaText(idlist));

							IAssociationEnd end= ObjectSQLMapper.UmlClass.AllStructuralFeatures[sle.MemberIndex] as IAssociationEnd;
							// An inner-link end belongs to a link object, so the suggestion
							// deletes the whole object rather than clearing one column.
							if (end.AssociationEndKind==AssociationEndKind.InnerLink) //do not delete parts!!!!
							{
								string act="delete";
								Remedy.Add(string.Format("-- Class {0} points to non existing ids for innerlink named {1} pointing to {2}, suggesting deleting link objects, ids:{3} <br/>", ObjectSQLMapper.UmlClass.Name, sle.ExpressionName, sle.OtherEndObjectMapper.UmlClass.Name, "{" + CommaTextSupport.StringCollectionToCommaText(idlist) + "}"));
								// Only placeholders {0} and {3} appear in this template: the class
								// name and the brace-wrapped id set. The action text is
								// concatenated in before formatting.
								Remedy.Add(string.Format("Set{3}->foreach(x|{0}.ObjectFromExternalId(x.asstring)." + act + ");<br/>", ObjectSQLMapper.UmlClass.Name, sle.ExpressionName, sle.OtherEndObjectMapper.UmlClass.Name,  "{" + CommaTextSupport.StringCollectionToCommaText(idlist) + "}"));
							}
							else
							{
								// Builds an assignment from the link name and the target class.
								// For a link Owner pointing to Person, it gives
								// "Owner:=Person.nullvalue".
								string act= sle.ExpressionName+":="+sle.OtherEndObjectMapper.UmlClass.Name+".nullvalue";                                
								Remedy.Add(string.Format("-- Class {0} points to non existing ids for embedded link named {1} pointing to {2}, suggesting nulling out the link, ids:{3};<br/>", ObjectSQLMapper.UmlClass.Name, sle.ExpressionName,sle.OtherEndObjectMapper.UmlClass.Name, "{" + CommaTextSupport.StringCollectionToCommaText(idlist) + "}"));
								Remedy.Add(string.Format("Set{3}->foreach(x|{0}.ObjectFromExternalId(x.asstring)." + act + ");<br/>", ObjectSQLMapper.UmlClass.Name, sle.ExpressionName, sle.OtherEndObjectMapper.UmlClass.Name, "{" + CommaTextSupport.StringCollectionToCommaText(idlist) + "}"));
								
							}

						}
					}
				}
			}
		}

		/// <summary>
		/// Only an association that is single on both ends is checked here. For it, each value in
		/// the embedded link column may appear at most once, and values found in more than one row
		/// are reported.
		/// </summary>
		private void ValidateSingleLinks(ClassPersistenceMapper ObjectPMapper)
		{
			if (ObjectPMapper.HasEmbeddedSingleLinks)
			{
				foreach (TBoldMemberPersistenceMapper memberSQLMapper in ObjectPMapper.MemberPersistenceMappers)
				{
					if (memberSQLMapper is TBoldEmbeddedSingleLinkDefaultMapper)
					{
						int memberIndex = (memberSQLMapper as TBoldEmbeddedSingleLinkDefaultMapper).MemberIndex;
						IAssociationEnd end = ObjectPMapper.UmlClass.AllStructuralFeatures[memberIndex] as IAssociationEnd;
						if (end.Multiplicity.IsSingle && end.OppositeEnd.Multiplicity.IsSingle)
						{
							ColumnReference r = (memberSQLMapper as TBoldEmbeddedSingleLinkDefaultMapper).ColumnReferences[0];
                            List<string> allready = new List<string>();
							// Groups the non-null link values and keeps only those counted more
							// than once. For example, value 7 stored in three rows yields one
							// result row for 7 with count 3.
							Query.AssignSqlText(string.Format("select {0},Count({0}) from {1} " +
								"where not {0} is null group by {0} having Count({0})>1",
								r.Column.SqlName, r.Alias.Table.SqlName));
							Query.Open();
							try
							{
								while (!Query.Eof)
								{
									string fieldvalue = Query.FieldByName(r.Column.SqlName).Value.ToString();
									allready.Add(fieldvalue);
									// Each duplicated value gets its own remedy line, followed by
									// the grouping SQL so the rows can be listed again.
									Remedy.Add("Single link dupes(" + fieldvalue + "), execute " + Query.SqlText);
									Query.Next();
								}
							}
							finally
							{
								Query.Close();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds one INSERT per missing id for the parent table. Non-null columns from index 2
		/// onward are listed, and the template itself supplies BOLD_ID and BOLD_TYPE.
		/// </summary>
		private void SuggesttableInsert(TableDefinition table, List<string> IdList,List<string> TypeList)
		{
			ValidationLog(table.SqlName);
			
			StringBuilder builder = new StringBuilder();
			StringBuilder vbuilder = new StringBuilder();
			StringBuilder nbuilder = new StringBuilder();
			bool NeedsDefd = false;

			for (int i = 2; i < table.Columns.Count; i++)
			{
				ColumnDefinition c = table.Columns[i];
				if (!c.AllowNull)
				{
					builder.Append(", ");
					builder.Append(c.SqlName);
					// An empty DefaultValue means no value is known. The column then gets an
					// "<XXX>" placeholder and its name is collected for the header note.
					if (c.DefaultValue != "")
					{
						vbuilder.Append(", ");
						vbuilder.Append(c.DefaultValue);
					}
					else
					{
						NeedsDefd = true;
						vbuilder.Append(", <XXX>");
						if (nbuilder.Length > 0)
						{
							nbuilder.Append(", ");
						}
                        nbuilder.Append(c.SqlName);
                    }
				}
			}
			string template = "INSERT INTO {0} (BOLD_ID, BOLD_TYPE{1}) VALUES ({2}, {3}{4})";

			// If any required column lacks a default, every generated INSERT is prefixed with "//
			// " so it is only a commented-out suggestion.
			if (NeedsDefd)
			{
				Remedy.Add(string.Format("// Required column(s) {0} has unsupported type(s)", nbuilder.ToString()));
				template = "// " + template;
			}
			else
				Remedy.Add(string.Format("// add missing entries into {0}", table.SqlName));

			for (int i = 0; i < IdList.Count; i++)
			{				
				// TypeList[i] is the type read from the same row as IdList[i]. For a NAME column
				// with default 'x', the line is "INSERT INTO P (BOLD_ID, BOLD_TYPE, NAME) VALUES
				// (12, 3, 'x')".
				Remedy.Add(string.Format(template, table.SqlName, builder.ToString(), IdList[i], TypeList[i], vbuilder.ToString()));
			}
		}

		/// <summary>
		/// Checks that the rows of a class exist in its parent tables with the same type
		/// </summary>
		private void ValidateExistence(ClassPersistenceMapper ObjectSQLMapper)
		{
			List<string> IdList = new List<string>();
			List<string> TypeList = new List<string>();
			TableCollection tables = new TableCollection();

			ClassPersistenceMapper objectSQLMapper = ObjectSQLMapper;
			// Walks from the class up through its superclasses and collects each distinct main
			// table. The result is ordered from the class's own table to its highest ancestor's,
			// and a table shared with a subclass appears once.
			while (objectSQLMapper != null)
			{
				if (objectSQLMapper.MainAlias != null && tables.IndexOf(objectSQLMapper.MainAlias.Table) == -1)
				{
					tables.Add(objectSQLMapper.MainAlias.Table);
				}
				objectSQLMapper = objectSQLMapper.SuperClassMapper;
			}
			string typecol = "ECO_TYPE";
			// Compares each adjacent pair of tables. With one table nothing runs, and with three
			// tables the pairs are (0,1) and (1,2).
			for (int I = 0; I <= (tables.Count - 2); I++)
			{
				string OwnReference =  tables[I].SqlName;
				string ParentReference = tables[I+1].SqlName;
				string IdCol = "BOLD_ID";
				if (tables[I].HasPrimaryKeyIndex)
					IdCol = tables[I].PrimaryKeyIndex.Columns[0].Name;
				// BOLD_ID is used when a table has no primary-key index.
				string ParentIdCol = "BOLD_ID";
				if (tables[I+1].HasPrimaryKeyIndex)
					ParentIdCol = tables[I+1].PrimaryKeyIndex.Columns[0].Name;
				//This check ensures that all objects in table OwnReference exists in table ParentReference
				if (Prepare2TableTest(@"SELECT OWN.{1}, OWN.{4} 
FROM {0} OWN 
WHERE NOT EXISTS(
  SELECT PARENT.{3} 
  FROM {2} PARENT 
  WHERE PARENT.{3} = OWN.{1})", 
					ExistenceInParentTestedTables, 
					new object[] { OwnReference, IdCol, ParentReference, ParentIdCol,typecol }, 
					OwnReference, ParentReference,IdList,TypeList ))
				{
					// Reached when own rows have no parent row with the same id. Their ids and
					// types, read in matching order, feed the suggested inserts into the parent
					// table.
					ValidationLog(string.Format(CultureInfo.InvariantCulture, "The following objects exists in {0}, but not in parent table {1}", new object[] { OwnReference, ParentReference }));
					ValidationLog(CommaTextSupport.StringCollectionToCommaText(IdList));
					SuggesttableInsert(tables[I+1], IdList,TypeList);
				}

				//this check makes sure that rows have the same type in both tables
				if (Prepare2TableTest(@"SELECT PARENT.{1}, PARENT.{4}, OWN.{4}
FROM {0} PARENT, {2} OWN
WHERE (PARENT.{1} = OWN.{3}) AND
      (PARENT.{4} <> OWN.{4})", 
					TypeTestedTables, 
					new object[] { OwnReference, IdCol, ParentReference, ParentIdCol,typecol }, 
					ParentReference,OwnReference,IdList,null ))
				{
					// Reached when a row pair shares an id but has different ECO_TYPE values.
					// TypeList is null for this test, so only the ids are collected.
					ValidationLog(string.Format(CultureInfo.InvariantCulture, "The following objects have different type in table {0} and {1}", new object[] { ParentReference, OwnReference }));
					ValidationLog(CommaTextSupport.StringCollectionToCommaText(IdList));
				}

			}
		}
		// Verifies Link Objects in link class table
		public void ValidateLinkObjectDupes(ClassPersistenceMapper ObjectSQLMapper)
		{
			// Reports link-class rows that share both role values with another row of the same
			// table, using the first column of each role's embedded link.
			List<string> IdList = new List<string>();
			ColumnReference R1=(ObjectSQLMapper.LinkClassRole1 as TBoldEmbeddedSingleLinkDefaultMapper).ColumnReferences[0];
			ColumnReference R2=(ObjectSQLMapper.LinkClassRole2 as TBoldEmbeddedSingleLinkDefaultMapper).ColumnReferences[0];			
			string Table = ObjectSQLMapper.MainAlias.Table.SqlName;
			string IdColumnName = ObjectSQLMapper.MainAlias.Table.PrimaryKeyIndex.Columns[0].SqlName;

			// A row is returned when another row with a different id has the same values in both
			// role columns.
			Query.AssignSqlText(string.Format(@"SELECT LINKTABLE.{0}, LINKTABLE.{1}, LINKTABLE.{2}
FROM {3} LINKTABLE
WHERE EXISTS(SELECT OTHER.{0} FROM {3} OTHER
  WHERE OTHER.{1} = LINKTABLE.{1} AND OTHER.{2} = LINKTABLE.{2} AND OTHER.{0} <> LINKTABLE.{0})
ORDER BY LINKTABLE.{0}", IdColumnName, R1.Column.SqlName,R2.Column.SqlName, Table));

			// The SQL is kept so it can be appended to the remedy text.
			string qut = Query.SqlText;
			Query.Open();
			IdList.Clear();
			while (!Query.Eof)
			{
				IdList.Add(Query.FieldByName(IdColumnName).Value.ToString());
				Query.Next();
			}
			Query.Close();
			// Every member of a duplicate group is listed, ordered by id. For example, rows 4 and
			// 9 that both hold roles (1,2) are both reported.
			if (IdList.Count > 0)
			{
				ValidationLog("The following link objects are duplicates:: " + Table);
				ValidationLog(CommaTextSupport.StringCollectionToCommaText(IdList));
				Remedy.Add("The following link objects are duplicates:: " + Table + " "+ CommaTextSupport.StringCollectionToCommaText(IdList)+" "+qut);
			}
		}
		// Verifies Link Objects in link class table
		public void ValidateLinkObjects(ClassPersistenceMapper ObjectSQLMapper)
		{
			// Reports link objects of exactly this class whose first or second role column is
			// null.
			List<string> IdList = new List<string>();
			ColumnReference R1=(ObjectSQLMapper.LinkClassRole1 as TBoldEmbeddedSingleLinkDefaultMapper).ColumnReferences[0];
			ColumnReference R2=(ObjectSQLMapper.LinkClassRole2 as TBoldEmbeddedSingleLinkDefaultMapper).ColumnReferences[0];			
			string Table = ObjectSQLMapper.MainAlias.Table.SqlName;
			string IdColumnName = ObjectSQLMapper.MainAlias.Table.PrimaryKeyIndex.Columns[0].SqlName;
			DiscriminatorImplementationCollection disCol = ObjectSQLMapper.MainAlias.Discriminators;
			// The class's value in the "EcoType" discriminator restricts the query to this class's
			// rows. Other classes sharing the table have other values and are excluded.
			string Val = disCol["EcoType"].Discriminator.DiscriminatorValuesByClassId(ObjectSQLMapper.TopSortedIndex).Value;
			Query.AssignSqlText(string.Format(@"SELECT {0}
FROM {1}
WHERE ({2} is null or {3} is null) and eco_type={4}", 
				IdColumnName, 
				Table, 
				R1.Column.SqlName,
				R2.Column.SqlName,
				Val.ToString()));


			string qut = Query.SqlText;
			Query.Open();
			IdList.Clear();
			while (!Query.Eof)
			{
				IdList.Add(Query.FieldByName(IdColumnName).Value.ToString());
				Query.Next();
			}
			Query.Close();
			if (IdList.Count > 0)
			{
				ValidationLog("Illegal link objects - having one or both foreign keys missing:" + Table);
				ValidationLog(CommaTextSupport.StringCollectionToCommaText(IdList));
				// The suggestion is to delete each such link object, addressed by its external id
				// from the brace-wrapped set.
				Remedy.Add(string.Format("-- Class {0} has null in one of the innerlinks, suggesting deleting link objects, ids:{1} <br/>", ObjectSQLMapper.UmlClass.Name, "{"+CommaTextSupport.StringCollectionToCommaText(IdList)+"}"));
				Remedy.Add(string.Format("Set{1}->foreach(x|{0}.ObjectFromExternalId(x.asstring).delete);<br/>", ObjectSQLMapper.UmlClass.Name, "{"+CommaTextSupport.StringCollectionToCommaText(IdList)+"}"));
			}
		}
		private void ValidateStrayObjects(ClassPersistenceMapper ObjectDefaultMapper)
		{
		}
	}
}
