/*
 * Models the pieces a generated SQL query is built from. An alias reference ties one table alias
 * definition to its owning query and gets a unique alias name the first time the name is read. It
 * also keeps one column reference per column, so callers can compare references by identity. A
 * column reference pairs an alias reference with a column definition and renders a quoted
 * alias.column. A join pairs two column references and renders an equality. It can also tell
 * whether a candidate pair matches it, in either order. The abstract WCF classes are condition
 * fragments that render themselves to text for a given query.
 */
using System;
using System.Collections;
using Eco.Persistence;
using Eco.Persistence.Impl;
using Eco.Persistence.ORMapping;
using Eco.Support;
using Eco.Persistence.Configuration;
using BoldSqlQueryGenerator;

namespace BoldSQLQuery{
	public class TBoldSQLJoin {
		public string JoinStatement {
			get {
				string Result;
				SqlDatabaseConfig SQLQueryOptions = fColumnRef1.AliasReference.Query.SQLDatabaseConfig;
				// Both sides are quoted with the database config of the first column reference's
				// query, giving text such as alias1.col1 = alias2.col2.
				Result = String.Format("{0}.{1} = {2}.{3}",
					SQLQueryOptions.QuoteName(fColumnRef1.AliasReference.AliasName), SQLQueryOptions.QuoteName(fColumnRef1.ColumnDescription.SqlName),
					SQLQueryOptions.QuoteName(fColumnRef2.AliasReference.AliasName), SQLQueryOptions.QuoteName(fColumnRef2.ColumnDescription.SqlName)
					);
				return Result;
			}
		}
		internal TBoldSQLColumnReference fColumnRef1 = null;
		internal TBoldSQLColumnReference fColumnRef2 = null;
		public TBoldSQLJoin(TBoldSQLColumnReference ColumnRef1, TBoldSQLColumnReference ColumnRef2){
			fColumnRef1 = ColumnRef1;
			fColumnRef2 = ColumnRef2;
		}

		/// <summary>
		/// Matching is symmetric, so a join stored as A = B also matches a request for B = A.
		/// </summary>
		public Boolean Matches(TBoldSQLColumnReference ColumnRef1, TBoldSQLColumnReference ColumnRef2, Boolean tableLevel) {
			Boolean Result = OrderedMatches(ColumnRef1, ColumnRef2, tableLevel) || OrderedMatches(ColumnRef2, ColumnRef1, tableLevel);
			return Result;
		}

		/// <summary>
		/// With tableLevel true, aliases are compared by AliasDefinition, so two different aliases
		/// of the same definition match. Otherwise the very same alias reference objects are
		/// required. Column definitions are compared by reference in both modes.
		/// </summary>
		Boolean OrderedMatches(TBoldSQLColumnReference ColumnRef1, TBoldSQLColumnReference ColumnRef2, Boolean tableLevel) {
			Boolean Result;
			if (tableLevel) {
				Result = (ColumnRef1.AliasReference.AliasDefinition == fColumnRef1.AliasReference.AliasDefinition) && 
					(ColumnRef2.AliasReference.AliasDefinition == fColumnRef2.AliasReference.AliasDefinition) &&
					(ColumnRef1.ColumnDescription == fColumnRef1.ColumnDescription) &&
					(ColumnRef2.ColumnDescription == fColumnRef2.ColumnDescription);
			}
			else {
				Result = (ColumnRef1.AliasReference == fColumnRef1.AliasReference) && 
					(ColumnRef2.AliasReference == fColumnRef2.AliasReference) &&
					(ColumnRef1.ColumnDescription == fColumnRef1.ColumnDescription) &&
					(ColumnRef2.ColumnDescription == fColumnRef2.ColumnDescription);
			}
			return Result;
		}
	}

	public class TBoldSQLAliasReference{
		public AliasDefinition AliasDefinition{
			get {
				return fAliasDefinition;
			}
		}

		public string AliasName{
			get {
				// The name stays empty until its first read; it is then asked from the query for
				// the cleaned table SQL name and cached for every later read.
				if (fAliasName == "") {
					String TableSqlName = AliasDefinition.Table.SqlName;
					fAliasName = fQuery.GetUniqueAlias(NamedDefinition.CleanName(TableSqlName));
				}
				return fAliasName;
			}
		}

		public string TableAliasDeclaration{
			get {
				Eco.Persistence.Configuration.SqlDatabaseConfig SQLQueryOptions = Query.SQLDatabaseConfig;
				string Result = String.Format("{0} {1}", 
					SQLQueryOptions.QuoteName(AliasDefinition.Table.SqlName),
					SQLQueryOptions.QuoteName(AliasName));
				return Result;
			}
		}


		public TBoldSQLQuery Query{
			get {
				return fQuery;
			}
		}

		/// <summary>
		/// Throws first if the table has no such column. An existing reference is found by a
		/// case-insensitive compare of SQL names, so repeated calls for one column return the same
		/// object. TBoldSQLJoin's identity matching depends on this.
		/// </summary>
		public TBoldSQLColumnReference GetColumnReference(String ColumnName) {
			EnsureColumnExists(ColumnName, "AddColumnReference");
			for (int i = 0; i < fColumnReferences.Count; i++) {
				if (EcoSupport.CaseIndependentEqual(((TBoldSQLColumnReference)fColumnReferences[i]).ColumnDescription.SqlName, ColumnName))
					return (TBoldSQLColumnReference)fColumnReferences[i];
			}
			TBoldSQLColumnReference Result = new TBoldSQLColumnReference(this, AliasDefinition.Table.Columns[ColumnName]);
			fColumnReferences.Add(Result);
			return Result;
		}

		ArrayList fColumnReferences = null;
		TBoldSQLQuery fQuery = null;
		String fAliasName = String.Empty;
		/// <summary>
		/// The constructor does not set this field. It must be assigned before AliasDefinition,
		/// AliasName, TableAliasDeclaration or GetColumnReference is used.
		/// </summary>
		internal AliasDefinition fAliasDefinition = null;
		public TBoldSQLAliasReference (TBoldSQLQuery Query) : base() {
			fColumnReferences = new ArrayList();
			fQuery = Query;
		}

		void EnsureColumnExists(String ColumnName, String Operation) {
			if (AliasDefinition.Table.Columns[ColumnName] == null) {
				throw new Eco.Exceptions.EcoInternalErrorException(String.Format("{0}: Table {1} does not contain column {2}", Operation, AliasDefinition.Table.SqlName, ColumnName));
			}
		}
	}

	public class TBoldSQLColumnReference{
		public TBoldSQLAliasReference AliasReference{
			get {
				return fAliasReference;
			}
		}

		public ColumnDefinition ColumnDescription{
			get {
				return fColumnDescription;
			}
		}

		/// <summary>
		/// Reading this property may assign the alias name as a side effect, through AliasName.
		/// </summary>
		public string PrefixedColumnName{
			get {
				Eco.Persistence.Configuration.SqlDatabaseConfig SQLQueryOptions = AliasReference.Query.SQLDatabaseConfig;
				string Result = String.Format("{0}.{1}", 
					SQLQueryOptions.QuoteName(AliasReference.AliasName), SQLQueryOptions.QuoteName(ColumnDescription.SqlName));
				return Result;
			}
		}

		ColumnDefinition fColumnDescription = null;
		TBoldSQLAliasReference fAliasReference = null;
		public TBoldSQLColumnReference(TBoldSQLAliasReference AliasReference, ColumnDefinition ColumnDescription){
			fAliasReference = AliasReference;
			fColumnDescription = ColumnDescription;
		}
	}

	/// <summary>
	/// The tuple-where form renders the same text as GetAsString unless a subclass overrides it.
	/// </summary>
	public abstract class TBoldSqlWCF{
		public abstract string GetAsString(TBoldSQLQuery Query);

		public virtual string GetAsStringForTupleWhere(TBoldSQLQuery Query) {
			return GetAsString(Query);
		}

	}

	/// <summary>
	/// Stores two operand fragments and an operator symbol; subclasses decide how they are
	/// rendered.
	/// </summary>
	public abstract class TBoldSQLWCFBinary : TBoldSqlWCF{		
		protected TBoldSqlWCF fArg1 = null;
		protected TBoldSqlWCF fArg2 = null;
		protected String fSymbol = String.Empty;
		public TBoldSQLWCFBinary(TBoldSqlWCF arg1 , TBoldSqlWCF arg2, String Symbol) : base(){
			fArg1 = arg1;
			fArg2 = arg2;
			fSymbol = Symbol;
		}
	}
}
