/*
 * Builds a SQL SELECT statement from pieces registered one at a time: alias references, joins,
 * columns to retrieve or tuple columns, where-clause fragments, order-by columns and parameters.
 * GenerateSQL then emits the statement as a list of lines. GenerateSelect writes the select list
 * first. HandleJoins then writes the FROM clause and the join conditions, and hands back the
 * prefix ("WHERE" or " AND") that HandleWhere continues with. ORDER BY or GROUP BY and an optional
 * row-limit suffix come last. A non-null passthrough string replaces all of that output, and
 * collected parameters are later copied onto a command by TransferParams.
 */
using Eco.Persistence;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Eco.Ocl.Support;
using Eco.Persistence.ORMapping;
using Eco.Persistence.Configuration;
using Eco.Persistence.Connection;
using Eco.Persistence.Impl;
using BoldSqlNodes;
using System.Data;
using Eco.Support;

namespace BoldSQLQuery
{
	#region TBoldSQLQuery
	public class TBoldSQLQuery
	{
		/// <summary>
		/// Each entry is a select expression plus a flag saying whether it also goes into GROUP BY;
		/// GenerateSelect uses these instead of fColumnsToRetrieve only in Tuple mode, and the list
		/// stays null until the first AddColumnToTupleFetch.
		/// </summary>
		private List<Tuple<string, bool>> _fColumnsToTupleFetch = null;// might create columns but can also group them...
		#region Member variables
		private TBoldSQLQueryMode fMode;
		private ArrayList fJoins = null;
		private TBoldSqlAliasReferenceList fAliasReferences = null;
		private ArrayList fColumnsToRetrieve = null;
		private ArrayList fColumnsToOrderBy = null;
		private ArrayList fWhereClauseFragments = null;
		private TBoldSqlQueryParameterList fParams = null;
		private bool fRetrieveCountStar = false;
		private TBoldSQLNameSpace fNameSpace = null;
		private TBoldSQLAliasReference fMainAlias = null; // If all columns under special are one alias, this alias is remembered here
		private bool fIgnoreHistoricObjects = false;
		private SqlDatabaseConfig fSQLDatabaseConfig = null;
		/// <summary>
		/// Aggregate function name that GenerateSelect wraps around the first retrieved column; an
		/// empty string means no wrapping.
		/// </summary>
		internal string fGroupOperation = string.Empty;
		/// <summary>
		/// When not null, GenerateSelect emits this text as the whole statement and skips every
		/// other clause.
		/// </summary>
		private string _theSqlToPassthrough = null;

		#endregion

		#region Properties
		// Read-only aliases
		protected TBoldSqlAliasReferenceList AliasReferences
		{
			get
			{
				return fAliasReferences;
			}
		}

		// Hooks for typed access
		protected TBoldSQLJoin GetJoin(int index /* of TBoldSQLJoin */)
		{
			TBoldSQLJoin Result = fJoins[index] as TBoldSQLJoin;
			return Result;
		}

		protected TBoldSqlWCF GetWCF(int index /* of TBoldSqlWCF */)
		{
			TBoldSqlWCF Result = fWhereClauseFragments[index] as TBoldSqlWCF;
			return Result;
		}

		public TBoldSQLQueryMode Mode
		{
			get { return fMode; }
		}
		public TBoldSQLAliasReference MainAlias
		{
			get { return fMainAlias; }
		}
		public SqlDatabaseConfig SQLDatabaseConfig
		{
			get { return fSQLDatabaseConfig; }
		}
		public TBoldSqlQueryParameterList Params
		{
			get { return fParams; }
		}
		public bool IgnoreHistoricObjects // When retrieving object data from database, if this is set to TRUE, historic objects will not be retrieved
		{
			get { return fIgnoreHistoricObjects; }
			set { fIgnoreHistoricObjects = value; }
		}
		public TBoldSQLColumnReference GetColumnToRetrieve(int Index)
		{
			TBoldSQLColumnReference Result = fColumnsToRetrieve[Index] as TBoldSQLColumnReference;
			return Result;
		}
		public ArrayList Joins
		{
			get { return fJoins; }
		}

		public TBoldSQLAliasReference AddAliasReference(AliasDefinition AliasDefinition)
		{
			TBoldSQLAliasReference Result = new TBoldSQLAliasReference(this);
			Result.fAliasDefinition = AliasDefinition;
			fAliasReferences.Add(Result);
			return Result;
		}

		/// <summary>
		/// Returns the already registered reference whose AliasDefinition is equal (==) to the
		/// given one, so two references to one definition collapse into a single FROM entry;
		/// otherwise the given reference is added and returned.
		/// </summary>
		public TBoldSQLAliasReference MergeAliasReferences(TBoldSQLAliasReference aliasReference)
		{
			for (int i = 0; i < fAliasReferences.Count; i++)
			{
				if (fAliasReferences[i].AliasDefinition == aliasReference.AliasDefinition)
				{
					return fAliasReferences[i];
				}
			}
			fAliasReferences.Add(aliasReference);
			return aliasReference;
		}
		#endregion

		#region Constructors

		/// <summary>
		/// MaxAnswers of -1 means no row limit. HistoryVersion is copied from the namespace when
		/// one is given, else it keeps its default of 0.
		/// </summary>
		public TBoldSQLQuery(TBoldSQLQueryMode Mode, SqlDatabaseConfig SQLDatabaseConfig, TBoldSQLNameSpace __NameSpace)
		{
			fMode = Mode;
			fJoins = new ArrayList();
			fAliasReferences = new TBoldSqlAliasReferenceList();
			fColumnsToRetrieve = new ArrayList();
			fColumnsToOrderBy = new ArrayList();
			fSQLDatabaseConfig = SQLDatabaseConfig;
			fWhereClauseFragments = new ArrayList();
			fParams = new TBoldSqlQueryParameterList(this);
			fNameSpace = __NameSpace;
			fIgnoreHistoricObjects = true;
			MaxAnswers = -1;
			this.Offset = 0;

			if (__NameSpace != null)
				this.HistoryVersion = __NameSpace.HistoryVersion;

		}
		#endregion

		#region Public methods

		public int MaxAnswers { get; set; }

		public int Offset { get; set; }

		/// <summary>
		/// Without a namespace this is ObjectList, so tuple select lists and tuple where-strings
		/// are produced only when a namespace in Tuple mode is present.
		/// </summary>
		public PsMode PsMode {get {return fNameSpace != null ? fNameSpace.PsMode : PsMode.ObjectList; }}

		public int HistoryVersion { get; private set; }

		/// <summary>
		/// Builds the select statement whatever Mode is, joining its lines with newlines.
		/// </summary>
		public string SQLQuickAccessForDebug()
		{
			var lines = new List<string>();
			GenerateSelect(lines);
			var rv = new StringBuilder();
			foreach(var l in lines)
				rv.AppendLine(l);
			return rv.ToString();
		}

		/// <summary>
		/// Only qmSelect produces output; any other mode leaves Strings unchanged.
		/// </summary>
		public void GenerateSQL(IList<string> Strings)
		{
			switch (Mode)
			{
				case TBoldSQLQueryMode.qmSelect:
					GenerateSelect(Strings);
					break;
			}
		}

		#endregion

		#region internal (and private) methods

		void GenerateSelect(IList<string> selectStrings)
		{
			if (_theSqlToPassthrough != null)
				selectStrings.Add(_theSqlToPassthrough);
			else
			{
				int i;
				string prefixOfNextWCF;
				var tempSelectList = new List<string>();
				var tempGroupBy = new List<string>();

				if (PsMode == PsMode.Tuple && _fColumnsToTupleFetch != null)
				{
					for (i = 0; i < _fColumnsToTupleFetch.Count; i++)
					{
						tempSelectList.Add(_fColumnsToTupleFetch[i].Item1);
						if (_fColumnsToTupleFetch[i].Item2)
							tempGroupBy.Add(_fColumnsToTupleFetch[i].Item1);
					}
					// Join ends are collected by alias name, and any alias not already in
					// AliasReferences under that name is appended, so HandleJoins still declares
					// its table in FROM.
					var an = new Dictionary<string, TBoldSQLAliasReference>();

					// if we have a join with aliasreferences not in any of our later created AliasReference mapping parts we need to add them manually...
					foreach (TBoldSQLJoin jn in this.Joins)
					{
						if (!an.ContainsKey(jn.fColumnRef1.AliasReference.AliasName)) 
							an.Add(jn.fColumnRef1.AliasReference.AliasName, jn.fColumnRef1.AliasReference);
						if (!an.ContainsKey(jn.fColumnRef2.AliasReference.AliasName))
							an.Add(jn.fColumnRef2.AliasReference.AliasName, jn.fColumnRef2.AliasReference);
					}

					foreach (KeyValuePair<string, TBoldSQLAliasReference> kv in an)
					{
						bool ok = false;
						foreach (TBoldSQLAliasReference a in this.AliasReferences)
						{
							if (kv.Key == a.AliasName)
								ok = true;
						}
						if (!ok)
						{
							this.fAliasReferences.Add(kv.Value);
						}
					}

				}
				else
				{

					for (i = 0; i < fColumnsToRetrieve.Count; i++)
					{
						tempSelectList.Add(GetColumnToRetrieve(i).PrefixedColumnName);
					}

					// handle possible group operation (sum, avg, count, max, min)
					if (fGroupOperation != "")
					{
						// For example, fGroupOperation "SUM" and first column "A_1.Price" give
						// "SUM(A_1.Price)".
						tempSelectList[0] = fGroupOperation + "(" + tempSelectList[0] + ")";
					}

					if (fRetrieveCountStar)
					{
						tempSelectList.Add("COUNT(*)");
					}
				}
				string selectCommand = "SELECT ";
				// The limit covers Offset + MaxAnswers rows, so rows before the offset are fetched
				// as well; with keyword "TOP", Offset 10 and MaxAnswers 20 this yields "SELECT TOP
				// 30 ".
				if (MaxAnswers != -1 && !string.IsNullOrEmpty(SQLDatabaseConfig.SqlTopKeyword))
					selectCommand += string.Format(SQLDatabaseConfig.SqlTopKeyword+" {0} ", Offset+MaxAnswers);
				selectStrings.Add(selectCommand + EcoSupport.SeparateStringCollection(tempSelectList, ", ", "", ""));

				// HandleJoins must run before HandleWhere: it returns "WHERE" if it wrote no join
				// condition, else " AND", so the where fragments continue the same clause.
				HandleJoins(selectStrings, out prefixOfNextWCF);
				HandleWhere(selectStrings, prefixOfNextWCF);
				HandleOrderByOrGroupBy(selectStrings, tempSelectList, tempGroupBy);
				// The suffix is a format string whose {0} receives the same Offset + MaxAnswers
				// count as the top keyword.
				if (MaxAnswers != -1 && !string.IsNullOrEmpty(SQLDatabaseConfig.SqlTopQuerySuffix))
                    selectStrings.Add(string.Format(SQLDatabaseConfig.SqlTopQuerySuffix, Offset + MaxAnswers));
			}		
		}

		/// <summary>
		/// Fragments that render as an empty string are skipped without using up the prefix, so the
		/// first non-empty fragment gets the incoming prefix and every later one gets " AND".
		/// </summary>
		internal void HandleWhere(IList<string> selectStrings, string PrefixOfNextWCF)
		{
			for (int i = 0; i < fWhereClauseFragments.Count; i++)
			{
				string whereStatement = "";
				if (PsMode == PsMode.Tuple)
				{
					whereStatement = (fWhereClauseFragments[i] as TBoldSqlWCF).GetAsStringForTupleWhere(this);
				}
				else
				{
					whereStatement = (fWhereClauseFragments[i] as TBoldSqlWCF).GetAsString(this);
				}
				if (!string.IsNullOrEmpty(whereStatement))
				{
					selectStrings.Add(PrefixOfNextWCF + " " + whereStatement);
					PrefixOfNextWCF = " AND";
				}
			}
		}

		void HandleOrderByOrGroupBy(IList<string> selectStrings, List<string> tempSelectList, List<string> tempGroupBy)
		{
			int i;
			string orderByStr = "";
			// ORDER BY is dropped when COUNT(*) is requested, and GROUP BY is considered only when
			// no ORDER BY is written.
			if (fColumnsToOrderBy.Count > 0 && !fRetrieveCountStar)
			{
				for (i = 0; i < fColumnsToOrderBy.Count; i++)
				{
					TBoldSqlOrderByColumn OrderByColumn = fColumnsToOrderBy[i] as TBoldSqlOrderByColumn;
					if (orderByStr != "")
					{
						orderByStr = orderByStr + ", ";
					}
					string orderByCol = OrderByColumn.ColumnRef.PrefixedColumnName;
					if (OrderByColumn.OrderByMapping != null)
						orderByCol =OrderByColumn.OrderByMapping.GetOrderableColumn(orderByCol);
                    orderByStr = orderByStr + orderByCol;
					if (OrderByColumn.Direction == OclSortDirection.descending)
					{
						orderByStr = orderByStr + " DESC";
					}
				}

				selectStrings.Add("ORDER BY " + orderByStr);
			}
			else
			{
				// No order by clauses are specified or we are doing count(*), then check if group by should be added
				if ((tempGroupBy.Count > 0) && (tempSelectList.Count > tempGroupBy.Count))
				{
					selectStrings.Add("GROUP BY " + EcoSupport.SeparateStringCollection(tempGroupBy, ", ", "", ""));
				}
			}
		}

		// Handle joins by either using new "SQL9x-style" joins or old "where a.x=b.x" style
		void HandleJoins(IList<string> Strings, out string PrefixOfNextWCF)
		{
			PrefixOfNextWCF = "WHERE";

			// SQL-92 style runs only when the config asks for it and there is at least one alias;
			// otherwise all tables are listed with commas.
			if (SQLDatabaseConfig.UseSQL92Joins && (AliasReferences.Count > 0))
			{
				// We want to start with main alias...

				for (var k = 1; k < AliasReferences.Count; k++)
				{
					// Moves MainAlias to index 0 so it becomes the FROM table; index 0 needs no
					// move, and a null MainAlias leaves the order unchanged.
					if (AliasReferences[k] == MainAlias)
					{
						AliasReferences.RemoveAt(k);
						AliasReferences.Insert(0, MainAlias);
					}
				}

				// We now have the invariant that aliasreferences[first item] will always generate the "From table A" part of the sql statement, all other aliases will add "x join" with all links to this existing join...

				int i;
				int j;
				string statement;
				TBoldSQLJoin join;
				// A working copy of the joins: those used in an ON clause are removed from it, and
				// whatever remains becomes WHERE conditions.
				ArrayList tempJoinTable = new ArrayList();

				for (i = 0; i < fJoins.Count; i++)
				{
					tempJoinTable.Add(fJoins[i]);
				}

				statement = "FROM " + AliasReferences[0].TableAliasDeclaration;
				string prevAliasName = AliasReferences[0].AliasName;
				// Each later alias takes as its ON condition all joins linking it to
				// prevAliasName, combined with AND. With aliases A and B and one join A.id = B.id,
				// this gives "FROM A JOIN B ON (A.id = B.id)". An alias with no such join is
				// appended after a comma and becomes the new prevAliasName; after a JOIN,
				// prevAliasName stays the same.
				for (i = 1; i < AliasReferences.Count; i++)
				{
					string cond = "";
					// Walks backwards so RemoveAt does not shift entries that have not been
					// visited yet.
					for (j = tempJoinTable.Count - 1; j >= 0; j--)
					{
						// Don't know about join statements that share prevAliasName at a later point. :(

						join = ((TBoldSQLJoin)(tempJoinTable[j]));
						if (((join).fColumnRef1.AliasReference.AliasName == AliasReferences[i].AliasName) && ((join).fColumnRef2.AliasReference.AliasName == prevAliasName) 
							||
							((join).fColumnRef2.AliasReference.AliasName == AliasReferences[i].AliasName) && ((join).fColumnRef1.AliasReference.AliasName == prevAliasName))
						{
							tempJoinTable.RemoveAt(j);
							if (cond != "")
							{
								cond += " AND ";
							}
							cond += @join.JoinStatement;
						}
					}
					if (cond == "")
					{
						statement += ", " + AliasReferences[i].TableAliasDeclaration;
						prevAliasName = AliasReferences[i].AliasName;
					}
					else // Use Join syntax
					{
                        statement += string.Format(" JOIN {0} ON ({1})", AliasReferences[i].TableAliasDeclaration, cond);
					}
				}
				Strings.Add(statement);
				// Joins not consumed by any ON clause are emitted as WHERE/AND conditions,
				// updating the prefix that HandleWhere receives.
				for (i = 0; i < tempJoinTable.Count; i++)
				{
					Strings.Add(PrefixOfNextWCF + " " + ((TBoldSQLJoin)(tempJoinTable[i])).JoinStatement);
					PrefixOfNextWCF = " AND";
				}
			}
			else
			{
				// Old sometimes-poor-performance style
				List<string> TempAliasReferenceList = new List<string>();
				int i;
				for (i = 0; i < AliasReferences.Count; i++)
				{
					TempAliasReferenceList.Add(AliasReferences[i].TableAliasDeclaration);
				}
				Strings.Add("FROM " + EcoSupport.SeparateStringCollection(TempAliasReferenceList, ", ", "", ""));

				for (i = 0; i < fJoins.Count; i++)
				{
					Strings.Add(PrefixOfNextWCF + " " + this.GetJoin(i).JoinStatement);
					PrefixOfNextWCF = " AND";
				}
			}

		}

		/// <summary>
		/// A column already in the list (by IndexOf) is not added again. MainAlias is set by the
		/// first column and cleared as soon as a column from another alias arrives; once null it
		/// stays null until ClearColumnsToRetrieve.
		/// </summary>
		public void AddColumnToRetrieve(TBoldSQLColumnReference ColumnReference)
		{
			if (fColumnsToRetrieve.IndexOf(ColumnReference) == -1)
			{
				fColumnsToRetrieve.Add(ColumnReference);
			}

			// this helps us get the objectreference when we want the object
			if (fColumnsToRetrieve.Count == 1)
			{
				fMainAlias = ColumnReference.AliasReference;
			}
			else if (fMainAlias != ColumnReference.AliasReference)
			{
				fMainAlias = null;
			}

		}

		/// <summary>
		/// Without a namespace, the alias is the table name, cut to MaxAliasNameLength - 2
		/// characters, plus "_" and a counter starting at 1, raised until no existing alias matches
		/// ignoring case. With a limit of 10, "CUSTOMERORDER" gives "CUSTOMER_1", then "CUSTOMER_2"
		/// if that is taken.
		/// </summary>
		internal string GetUniqueAlias(string TableName)
		{
			string Result;
			if (fNameSpace != null)
				Result = fNameSpace.GetUniqueAlias(TableName);
			else
			{
				// This is a little heavy in some cases, but simple and foolproof
				// and no namespace or filter is used now
				// Also used for Post- and Preselect
				int i;
				int aliasnumber;
				bool ok;

				string prefix = (TableName.Length > SQLDatabaseConfig.MaxAliasNameLength - 2) ?
					TableName.Substring(0, SQLDatabaseConfig.MaxAliasNameLength - 2) + "_" : TableName + "_";

				aliasnumber = 0;
				do
				{
					ok = true;
					aliasnumber++;
					Result = prefix + aliasnumber.ToString(CultureInfo.InvariantCulture);
					for (i = 0; i < AliasReferences.Count; i++)
					{
						ok = ok && AliasReferences[i].AliasName.ToUpper() != Result.ToUpper();
					}
				}
				while (!ok);
			}
			return Result;
		}
		/// <summary>
		/// Reuses an existing join for which Matches returns true (the last such one wins), so
		/// equal joins are not written twice; tableLevel affects only the matching, not the new
		/// join.
		/// </summary>
		public TBoldSQLJoin AddJoin(TBoldSQLColumnReference ColumnRef1, TBoldSQLColumnReference ColumnRef2,bool tableLevel=false)
		{
			bool found = false;
			TBoldSQLJoin Result = null;
			int i;
			for (i = 0; i < fJoins.Count; i++)
			{
				if (GetJoin(i).Matches(ColumnRef1, ColumnRef2, tableLevel))
				{
					found = true;
					Result = GetJoin(i);
				}
			}
			if (!found)
			{
				Result = new TBoldSQLJoin(ColumnRef1, ColumnRef2);
				fJoins.Add(Result);
			}
			return Result;
		}

		/// <summary>
		/// An empty name gets "Param" plus an unused number from the namespace, which must then be
		/// non-null. fParams.AddParam appends a new entry on every call, even when the name is
		/// already present.
		/// </summary>
		public TBoldSqlQueryParameter AddParam(string name, DbType FieldType)
		{
			// is there already a parameter with this name, return it
			TBoldSqlQueryParameter Result;

			string aname;
			if (name == "")
				aname = "Param" + fNameSpace.GetUnusedParamNumber().ToString(CultureInfo.InvariantCulture);
			else aname = name;

			Result = fParams.AddParam(aname, FieldType);
			return Result;
		}

		public void AddWCF(TBoldSqlWCF WCF)
		{
			if (WCF != null)
			{
				fWhereClauseFragments.Add(WCF);
			}
		}

		public void ClearColumnsToRetrieve()
		{
			fColumnsToRetrieve.Clear();
			fMainAlias = null;
		}


		public bool HasAliasReferenceInList(TBoldSQLAliasReference AliasReference)
		{
			bool Result = (fAliasReferences.IndexOf(AliasReference) != -1);
			return Result;
		}

		/// <summary>
		/// Adds COUNT(*) to the object-mode select list and suppresses ORDER BY.
		/// </summary>
		public void RetrieveCountStar()
		{
			fRetrieveCountStar = true;
		}


		public void AddColumnToOrderBy(TBoldSQLColumnReference Columnreference, OclSortDirection Direction, ICustomOrderByMapping orderByMapping)
		{
			fColumnsToOrderBy.Add(new TBoldSqlOrderByColumn(Direction, Columnreference, orderByMapping));
		}

		public void AddColumnToTupleFetch(string selectstatement, bool addtogroupby)
		{
			if (_fColumnsToTupleFetch == null)
				_fColumnsToTupleFetch = new List<Tuple<string, bool>>();
			_fColumnsToTupleFetch.Add(new Tuple<string, bool>(selectstatement, addtogroupby));
		}

		/// <summary>
		/// Unlike GenerateSelect's null check, an empty string counts as no passthrough here.
		/// </summary>
		internal bool HasSqlPassthrough()
		{
			return !string.IsNullOrEmpty(_theSqlToPassthrough);
		}

		internal void AssignSqlPassthrough(string theSqlToPassthrough)
		{
			_theSqlToPassthrough = theSqlToPassthrough;
		}

		/// <summary>
		/// Each node is read as a variable binding; external bindings that are not loop variables
		/// and whose value maps to a supported DbType become parameters named after the variable
		/// and carrying its value, and all others are skipped.
		/// </summary>
		internal void CheckForSqlPassthroughParams(TBoldSqlNodeList tBoldSqlNodeList)
		{
			for (int i = 0; i < tBoldSqlNodeList.Count; i++)
			{
				var tvb = tBoldSqlNodeList[i] as TBoldSqlVariableBinding;
				if (tvb.IsExternal && !tvb.IsLoopVar)
				{
					var dt = GetParamTypeFromValue(tvb.ExternalVarvalue);
					if (dt != DbType.Object)
						AddParam(tvb.Name, dt).Value = tvb.ExternalVarvalue;
				}
			}
		}

		/// <summary>
		/// DbType.Object is the "unsupported" result: a decimal or a null value, for example,
		/// returns it, and CheckForSqlPassthroughParams then adds no parameter.
		/// </summary>
		private DbType GetParamTypeFromValue(object p)
		{
			if (p is int) return DbType.Int32;
			if (p is string) return DbType.String;
			// Both float and double values map to DbType.Double.
			if (p is float) return DbType.Double;
			if (p is double) return DbType.Double;
			if (p is DateTime) return DbType.DateTime;
			if (p is TimeSpan) return DbType.Time;
			if (p is bool) return DbType.Boolean;
			return DbType.Object;
		}

		/// <summary>
		/// True when either end of any join uses exactly this alias reference object.
		/// </summary>
		public bool JoinExistsForThisAlias(TBoldSQLAliasReference aliasref)
		{
			foreach (var j in fJoins)
			{
				if (((TBoldSQLJoin)j).fColumnRef1.AliasReference == aliasref)
				{
					return true;
				}
				if (((TBoldSQLJoin)j).fColumnRef2.AliasReference == aliasref)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Records start-time aliases whose versioning was handled, with their optional stop-time
		/// definitions, so IsAliasAlreadyHandledForVersioning can avoid repeating that work.
		/// </summary>
		List<AliasPair> _aliasRefsHandledForVersioning = new List<AliasPair>();
		internal void AliasRefsHandledForVersioning(
			TBoldSQLAliasReference aliasRefStartTime, 
			AliasDefinition optionalAliasStopTime)
		{
			var ap = new AliasPair();
			ap.AliasRefStartTime = aliasRefStartTime;
			ap.OptionalAliasStopTime = optionalAliasStopTime;
			_aliasRefsHandledForVersioning.Add(ap);
		}

		internal bool IsAliasAlreadyHandledForVersioning(TBoldSQLAliasReference aliasRefStartTime, AliasDefinition optionalAliasStopTime)
		{
			foreach (var ap in _aliasRefsHandledForVersioning)
			{
				// A record matches when it has the same start alias and the given stop definition
				// is null or equal to the recorded one, or the given stop definition is the start
				// alias's own definition.
				if (ap.AliasRefStartTime == aliasRefStartTime &&
					(!(ap.OptionalAliasStopTime != optionalAliasStopTime && optionalAliasStopTime != null) ||
					(optionalAliasStopTime == ap.AliasRefStartTime.AliasDefinition)))
				{
					return true;
				}
			}
			return false;
		}

		internal void JoinStartAndStopOnKey(TBoldSQLAliasReference alias, TBoldSQLAliasReference stopTimeAlias)
		{
			// Check if join have already been made here... since stopTimeAlias can be aliasmappings where no version attribute exists...
			if (!JoinExistsForThisAlias(stopTimeAlias))
			{
				foreach (ColumnReference k in alias.AliasDefinition.IdKey.KeyColumns)
				{
					AddJoin(
						alias.GetColumnReference(k.Column.Name),
						stopTimeAlias.GetColumnReference(k.Column.Name));
				}
			}
		}
		#endregion

		#region helper class
		internal class AliasPair
		{
			internal TBoldSQLAliasReference AliasRefStartTime;
			internal AliasDefinition OptionalAliasStopTime;
		}
		#endregion
	}
	#endregion

	#region TBoldSqlAliasReferenceList
	public class TBoldSqlAliasReferenceList : ArrayList
	{
		/// <summary>
		/// Reads through "as", so an element that is not an alias reference comes back as null
		/// instead of throwing.
		/// </summary>
		new public TBoldSQLAliasReference this[int Index]
		{
			get
			{
				TBoldSQLAliasReference Result = base[Index] as TBoldSQLAliasReference;
				return Result;
			}
			set
			{
				base[Index] = value;
			}
		}
		public int Add(TBoldSQLAliasReference Item)
		{
			int Result = base.Add(Item);
			return Result;
		}
		public void Insert(int Index, TBoldSQLAliasReference Item)
		{
			base.Insert(Index, Item);
		}
	}
	#endregion

	public class TBoldSqlQueryParameter
	{
		private string fName = string.Empty;
		private DbType fFieldType;
		private object fValue = null;
		public object Value
		{
			get { return fValue; }
			set { fValue = value; }
		}
		public string Name
		{
			get { return fName; }
		}
		public DbType FieldType
		{
			get { return fFieldType; }
		}
		public TBoldSqlQueryParameter(string Name, DbType FieldType)
		{
			fName = Name;
			fFieldType = FieldType;
		}
	}

	public class TBoldSqlQueryParameterList
	{
		private ArrayList fList = null;
		private TBoldSQLQuery fQuery = null;

		public TBoldSqlQueryParameter this[int i]
		{
			get
			{
				var Result = (TBoldSqlQueryParameter)fList[i];
				return Result;
			}
		}

		public int Count
		{
			get
			{
				int Result = fList.Count;
				return Result;
			}
		}

		/// <summary>
		/// Always appends a new parameter; names are not checked for duplicates.
		/// </summary>
		public TBoldSqlQueryParameter AddParam(string Name, DbType FieldType)
		{
			var Result = new TBoldSqlQueryParameter(Name, FieldType);
			fList.Add(Result);
			return Result;
		}
		public TBoldSqlQueryParameterList(TBoldSQLQuery Query)
		{
			fList = new ArrayList();
			fQuery = Query;
		}

		/// <summary>
		/// Scans the whole list, so with duplicate names the last match is returned; null when none
		/// matches.
		/// </summary>
		public TBoldSqlQueryParameter FindParam(string Name)
		{
			TBoldSqlQueryParameter Result = null;
			for (int i = 0; i < this.Count; i++)
			{
				if (this[i].Name == Name)
				{
					Result = this[i];
				}
			}
			return Result;
		}

		/// <summary>
		/// Each parameter is looked up by name on the target. A non-null value goes through the
		/// single-column mapper registered for its runtime type when one exists, else it is
		/// assigned directly; a null value becomes DBNull.Value.
		/// </summary>
		public void TransferParams(IParameterized Parameterized)
		{
			for (int i = 0; i < this.Count; i++)
			{
				IDataParameter Param = Parameterized.ParamByName(this[i].Name);
			    object value = this[i].Value;
                if (value != null)
                {
                    var m = fQuery.SQLDatabaseConfig.PersistenceMappers.GetMapperDictionary().FindSingleColumnMappingByType(value.GetType());
                    if (m != null)
                    {
                        m.ValueToParameter(value,Param);
                    }
                    else
                        Param.Value = value;
                }
			    else
				    Param.Value = DBNull.Value;

			}
		}

	}
	/// <summary>
	/// A where fragment whose GetAsString returns the stored text unchanged, ignoring the query.
	/// </summary>
	public class TBoldSQLWCFLiteralString : TBoldSqlWCF
	{
		private string fStr = string.Empty;
		public TBoldSQLWCFLiteralString(string Value)
		{
			fStr = Value;
		}

		override public string GetAsString(TBoldSQLQuery Query)
		{
			string Result = fStr;
			return Result;
		}
	}

	#region TBoldSqlOrderByColumn
	/// <summary>
	/// Immutable record read by HandleOrderByOrGroupBy: column, direction, and an optional mapping
	/// that rewrites the column expression.
	/// </summary>
	public class TBoldSqlOrderByColumn
	{
		OclSortDirection direction;
		TBoldSQLColumnReference columnRef;
		ICustomOrderByMapping orderByMapping;
		public OclSortDirection Direction { get { return direction; } }
		public TBoldSQLColumnReference ColumnRef { get { return columnRef; } }

		public ICustomOrderByMapping OrderByMapping
		{
			get { return orderByMapping; }
		}
		public TBoldSqlOrderByColumn(OclSortDirection Direction, TBoldSQLColumnReference ColumnRef, ICustomOrderByMapping orderByMapping)
		{
			this.direction = Direction;
			this.columnRef = ColumnRef;
			this.orderByMapping = orderByMapping;
		}
	}
	#endregion
}

namespace BoldSQLQuery.Units
{
	public class BoldSQLQuery
	{

	}
}
