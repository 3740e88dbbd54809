/*
 * Builds SQL condition text from a tree of TBoldSqlWCF nodes, each rendering itself through
 * GetAsString(Query). Operator nodes join their children's text with a symbol and parentheses.
 * Integer, column and verbatim nodes write their text inline. String, float, time and date nodes
 * instead register a parameter on the query passed in and write ":" plus its name. Subquery nodes
 * generate the SQL of a nested TBoldSQLQuery, then copy that query's parameters into the outer
 * query so the values reach the outer command. TBoldSQLNameSpace holds the naming state shared
 * across a query, handing out unique table aliases and increasing parameter numbers.
 */
namespace BoldSQLQuery
{
    /// <summary>
    /// Writes "arg1 symbol arg2" with single spaces, wrapped in parentheses when fNeedsParenthesis
    /// is set; for example "A.ID", "=" and "5" give "(A.ID = 5)". The static helpers turn object id
    /// lists into such conditions.
    /// </summary>
    public class TBoldSQLWCFBinaryInfix : TBoldSQLWCFBinary
    {
        /// <summary>
        /// The three-argument form always asks for parentheses.
        /// </summary>
        public TBoldSQLWCFBinaryInfix(TBoldSqlWCF arg1, TBoldSqlWCF arg2, string Symbol)
            : this(arg1, arg2, Symbol, true)
        {

        }

        private bool fNeedsParenthesis = false;

        public TBoldSQLWCFBinaryInfix(TBoldSqlWCF arg1, TBoldSqlWCF arg2, string Symbol, bool NeedsParenthesis)
            : base(arg1, arg2, Symbol)
        {
            fNeedsParenthesis = NeedsParenthesis;
        }


        /// <summary>
        /// arg1 is rendered before arg2, so any parameters the children add to Query are registered
        /// in left-to-right order.
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (fNeedsParenthesis)
            {
                sb.Append('(');
            }
            sb.Append(fArg1.GetAsString(Query));
            sb.Append(' ');
            sb.Append(fSymbol);
            sb.Append(' ');
            sb.Append(fArg2.GetAsString(Query));
            if (fNeedsParenthesis)
            {
                sb.Append(')');
            }
            result = sb.ToString();
            return result;
        }

        /// <summary>
        /// Joins the key of each id, formatted by GetStringRep, with ", ". The separator is added
        /// whenever the buffer already holds text, so none leads the list; an empty collection
        /// gives an empty string.
        /// </summary>
        public static string CommaSeparatedIdList(Eco.DataRepresentation.ObjectIdCollection IdList, Eco.Persistence.Configuration.SqlDatabaseConfig Config)
        {
            string result;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (Eco.DataRepresentation.ObjectId id in IdList)
            {
                if (sb.Length != 0)
                {
                    sb.Append(", ");
                }
                sb.Append(TBoldSQLWCFBinaryInfix.GetStringRep(id.Key, Config));
            }
            result = sb.ToString();
            return result;
        }

        /// <summary>
        /// DateTime and Guid values are first formatted with the config's DateTimeFormat or
        /// GuidFormat, and anything else with ToString. If a single-column mapping exists for the
        /// value's runtime type, its DefaultDbValue turns that text into the database literal;
        /// otherwise the text is returned unchanged.
        /// </summary>
        public static string GetStringRep(object value, Eco.Persistence.Configuration.SqlDatabaseConfig Config)
        {
            string result;
            string valueAsString;
            if (value is System.DateTime)
            {
                valueAsString = ((System.DateTime)value).ToString(Config.DateTimeFormat);
            }
            else if (value is System.Guid)
            {
                valueAsString = ((System.Guid)value).ToString(Config.GuidFormat);
            }
            else
            {
                valueAsString = value.ToString();
            }
            // The lookup uses value.GetType(), so a boxed key is matched by its actual type, not
            // by the declared object.
            Eco.Persistence.ISingleColumnAttributemapping mapping = Config.PersistenceMappers.GetMapperDictionary().FindSingleColumnMappingByType(value.GetType());
            if (mapping != null)
            {
                result = mapping.DefaultDbValue(valueAsString, Config);
            }
            else
            {
                result = valueAsString;
            }
            return result;
        }

        /// <summary>
        /// Copies the ObjectIdList into a new ObjectIdCollection only so that
        /// CreateWCFForIdCollection can build the condition.
        /// </summary>
        public static TBoldSQLWCFBinaryInfix CreateWCFForIdList(TBoldSQLColumnReference ColumnRef, Eco.DataRepresentation.ObjectIdList IdList)
        {
            TBoldSQLWCFBinaryInfix result;
            Eco.DataRepresentation.ObjectIdCollection IdCollection = new Eco.DataRepresentation.ObjectIdCollection();
            foreach (Eco.DataRepresentation.ObjectId id in IdList)
            {
                IdCollection.Add(id);
            }
            result = TBoldSQLWCFBinaryInfix.CreateWCFForIdCollection(ColumnRef, IdCollection);
            return result;
        }

        /// <summary>
        /// One id gives "(COL = k)" and several give "(COL in (k1, k2))". An empty collection
        /// returns null, which callers must check. The database config used for formatting comes
        /// from the query owning the column's alias.
        /// </summary>
        public static TBoldSQLWCFBinaryInfix CreateWCFForIdCollection(TBoldSQLColumnReference ColumnRef, Eco.DataRepresentation.ObjectIdCollection IdList)
        {
            TBoldSQLWCFBinaryInfix result;
            TBoldSqlWCF arg1;
            TBoldSqlWCF arg2;
            if (IdList.Count == 1)
            {
                arg1 = new TBoldSQLWCFColumnRef(ColumnRef);
                arg2 = new TBoldSQLWCFGenericExpression(TBoldSQLWCFBinaryInfix.CommaSeparatedIdList(IdList, ColumnRef.AliasReference.Query.SQLDatabaseConfig));
                result = new TBoldSQLWCFBinaryInfix(arg1, arg2, "=");
            }
            else if (IdList.Count > 1)
            {
                arg1 = new TBoldSQLWCFColumnRef(ColumnRef);
                // CommaSeparatedIdList returns a bare list, so the brackets the "in" operator
                // needs are added here.
                arg2 = new TBoldSQLWCFGenericExpression("(" + TBoldSQLWCFBinaryInfix.CommaSeparatedIdList(IdList, ColumnRef.AliasReference.Query.SQLDatabaseConfig) + ")");
                result = new TBoldSQLWCFBinaryInfix(arg1, arg2, "in");
            }
            else
            {
                result = null;
            }
            return result;
        }
    }

    /// <summary>
    /// Writes the symbol as a two-argument function call, wrapped once more: "SYM", "a" and "b"
    /// give "(SYM(a, b))".
    /// </summary>
    public class TBoldSQLWCFBinaryPrefix : TBoldSQLWCFBinary
    {
        public TBoldSQLWCFBinaryPrefix(TBoldSqlWCF arg1, TBoldSqlWCF arg2, string Symbol)
            : base(arg1, arg2, Symbol)
        {

        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = "(" + fSymbol + "(" + fArg1.GetAsString(Query) + ", " + fArg2.GetAsString(Query) + "))";
            return result;
        }
    }

    /// <summary>
    /// Base for single-operand nodes. Subclasses differ only in where the symbol goes relative to
    /// the operand.
    /// </summary>
    public abstract class TBoldSQLWCFUnary : TBoldSqlWCF
    {
        internal TBoldSqlWCF fArg1 = null;
        internal string fSymbol = string.Empty;

        public TBoldSQLWCFUnary(TBoldSqlWCF arg1, string Symbol)
        {
            // The non-null check runs only in debug builds; a null operand otherwise fails later,
            // when GetAsString is called.
            System.Diagnostics.Debug.Assert(arg1 != null);
            fArg1 = arg1;
            fSymbol = Symbol;
        }
    }

    public class TBoldSQLWCFUnaryPrefix : TBoldSQLWCFUnary
    {
        public TBoldSQLWCFUnaryPrefix(TBoldSqlWCF arg1, string Symbol)
            : base(arg1, Symbol)
        {

        }

        /// <summary>
        /// A symbol containing "{0}" is used as a format pattern, so "{0} IS NULL" with operand
        /// "A.X" gives "(A.X IS NULL)". Any other symbol is written as a function call, so "UPPER"
        /// gives "(UPPER(A.X))".
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("(");
            if (fSymbol.Contains("{0}"))
                sb.Append(string.Format(fSymbol, fArg1.GetAsString(Query)));
            else
                sb.Append(fSymbol + "(" + fArg1.GetAsString(Query) + ")");
            sb.Append(")");
            return sb.ToString();
        }
    }

    public class TBoldSQLWCFUnaryPostfix : TBoldSQLWCFUnary
    {
        public TBoldSQLWCFUnaryPostfix(TBoldSqlWCF arg1, string Symbol)
            : base(arg1, Symbol)
        {

        }

        /// <summary>
        /// The operand is parenthesized before the symbol follows it, so "A.X" and "IS NULL" give
        /// "((A.X) IS NULL)".
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = "((" + fArg1.GetAsString(Query) + ") " + fSymbol + ")";
            return result;
        }
    }

    /// <summary>
    /// The stored text goes into the SQL verbatim, with no parameter, unlike TBoldSQLWCFString.
    /// </summary>
    public class TBoldSQLWCFPlainStringWriter : TBoldSqlWCF
    {
        public string Str
        {
            get
            {
                return fStr;
            }
        }

        private string fStr = string.Empty;

        public TBoldSQLWCFPlainStringWriter(string Value)
        {
            fStr = Value;
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            return fStr;
        }
    }

    public class TBoldSQLWCFString : TBoldSqlWCF
    {
        public string Str
        {
            get
            {
                return fStr;
            }
        }

        private string fStr = string.Empty;

        private TBoldSqlQueryParameter fParam = null;

        public TBoldSQLWCFString(string Value)
        {
            fStr = Value;
        }

        /// <summary>
        /// The parameter is created on the first call with an empty name and kept in fParam. Later
        /// calls reuse it and only refresh its Value, so rendering the node again adds no second
        /// parameter. The placeholder is ":" plus whatever Name the returned parameter carries.
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            if (fParam == null)
            {
                fParam = Query.AddParam("", System.Data.DbType.String);
            }
            fParam.Value = fStr;
            string result = ":" + fParam.Name;
            return result;
        }
    }

    public class TBoldSQLWCFInteger : TBoldSqlWCF
    {
        private int fInt = 0;

        public TBoldSQLWCFInteger(int Value)
        {
            fInt = Value;
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            // Integers are written inline rather than bound. The invariant culture keeps the
            // digits and minus sign free of locale-specific formatting.
            string result = fInt.ToString(System.Globalization.CultureInfo.InvariantCulture);
            return result;
        }
    }

    public class TBoldSQLWCFFloat : TBoldSqlWCF
    {
        private double fFloat = 0;

        private TBoldSqlQueryParameter fParam = null;
        public TBoldSQLWCFFloat(double Value)
        {
            fFloat = Value;
        }

        /// <summary>
        /// Same create-once, refresh-value pattern as TBoldSQLWCFString, bound as DbType.Double.
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            if (fParam == null)
            {
                fParam = Query.AddParam("", System.Data.DbType.Double);
            }
            fParam.Value = fFloat;
            string result = ":" + fParam.Name;
            return result;
        }
    }

    public class TBoldSQLWCFTime : TBoldSqlWCF
    {
        private System.TimeSpan fTime;

        private TBoldSqlQueryParameter fParam = null;
        public TBoldSQLWCFTime(System.TimeSpan Value)
        {
            fTime = Value;
        }

        /// <summary>
        /// Same create-once parameter pattern, bound as DbType.Time with the TimeSpan value.
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            if (fParam == null)
            {
                fParam = Query.AddParam("", System.Data.DbType.Time);
            }
            fParam.Value = fTime;
            string result = ":" + fParam.Name;
            return result;
        }
    }

    public class TBoldSQLWCFDate : TBoldSqlWCF
    {
        private System.DateTime fDate;
        private TBoldSqlQueryParameter fParam = null;

        public TBoldSQLWCFDate(System.DateTime Value)
        {
            fDate = Value;
        }

        /// <summary>
        /// Same create-once parameter pattern, bound as DbType.DateTime.
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            if (fParam == null)
            {
                fParam = Query.AddParam("", System.Data.DbType.DateTime);
            }
            fParam.Value = fDate;
            string result = ":" + fParam.Name;
            return result;
        }
    }

    public class TBoldSQLWCFColumnRef : TBoldSqlWCF
    {
        public TBoldSQLColumnReference ColumnRef
        {
            get
            {
                return fColumnref;
            }
        }

        private TBoldSQLColumnReference fColumnref = null;

        public TBoldSQLWCFColumnRef(TBoldSQLColumnReference ColumnRef)
        {
            fColumnref = ColumnRef;
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = fColumnref.PrefixedColumnName;
            return result;
        }
    }

    public class TBoldSQLWCFJoin : TBoldSqlWCF
    {
        private TBoldSQLColumnReference fColumnref1 = null;
        private TBoldSQLColumnReference fColumnref2 = null;

        public TBoldSQLWCFJoin(TBoldSQLColumnReference ColumnRef1, TBoldSQLColumnReference ColumnRef2)
        {
            fColumnref1 = ColumnRef1;
            fColumnref2 = ColumnRef2;
        }

        /// <summary>
        /// Writes an equality between the two prefixed column names, with no spaces or parentheses,
        /// for example "A.ID=B.OWNER".
        /// </summary>
        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = fColumnref1.PrefixedColumnName + "=" + fColumnref2.PrefixedColumnName;
            return result;
        }
    }

    /// <summary>
    /// Base for nodes that embed a nested query. In overrides, the GetAsString parameter named
    /// Query is the outer query and hides this property. QueryAsString and CopyParams use the
    /// property, that is, the inner query.
    /// </summary>
    public class TBoldSQLWCFWithQuery : TBoldSqlWCF
    {
        public TBoldSQLQuery Query
        {
            get
            {
                return fQuery;
            }
        }

        internal TBoldSQLQuery fQuery = null;

        /// <summary>
        /// Adds each key column of the alias's IdKey, in key order, to the query's retrieved
        /// columns. It throws EcoInternalErrorException naming the alias when the alias has no
        /// IdKey.
        /// </summary>
        protected void AddIdKeyColumns(TBoldSQLAliasReference Alias, TBoldSQLQuery Query)
        {
            if (Alias.AliasDefinition.HasIdKey)
            {
                // write all columns of the IdKey
                for (int i = 0; i < Alias.AliasDefinition.IdKey.KeyColumns.Count; i++)
                {
                    Query.AddColumnToRetrieve(Alias.GetColumnReference(Alias.AliasDefinition.IdKey.KeyColumns[i].Column.Name));
                }
            }
            else
            {
                throw new Eco.Exceptions.EcoInternalErrorException(string.Format("Alias {0} does not implement an IdKey.", Alias.AliasName));
            }
        }

        /// <summary>
        /// For each inner parameter, finds an outer one with the same name or adds one with that
        /// name and field type, then copies the value. An existing outer parameter with the same
        /// name has its value overwritten. Each GetAsString calls this after QueryAsString, so
        /// parameters present once the inner SQL is generated are included.
        /// </summary>
        protected void CopyParams(TBoldSQLQuery outerQuery)
        {
            // copy parameters
            for (int i = 0; i < Query.Params.Count; i++)
            {
                TBoldSqlQueryParameter param = Query.Params[i];
                TBoldSqlQueryParameter param2 = outerQuery.Params.FindParam(param.Name);
                if (param2 == null)
                {
                    param2 = outerQuery.AddParam(param.Name, param.FieldType);
                }
                param2.Value = param.Value;
            }
        }

        public TBoldSQLWCFWithQuery(TBoldSQLQuery query)
        {
            fQuery = query;
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = "(" + QueryAsString() + ")";
            CopyParams(Query);
            return result;
        }

        /// <summary>
        /// Has the inner query generate its SQL as a list of lines, then joins them with
        /// StringsToLines.
        /// </summary>
        protected string QueryAsString()
        {
            System.Collections.Generic.List<string> s = new System.Collections.Generic.List<string>();
            Query.GenerateSQL(s);
            return Eco.Support.EcoSupport.StringsToLines(s);
        }
    }

    public class TBoldSQLWCFExists : TBoldSQLWCFWithQuery
    {
        /// <summary>
        /// Replaces the subquery's retrieved columns with the main alias's id key columns only.
        /// This happens at construction, so it changes the query object passed in.
        /// </summary>
        public TBoldSQLWCFExists(TBoldSQLQuery query, TBoldSQLAliasReference MainAlias)
            : base(query)
        {
            query.ClearColumnsToRetrieve();
            AddIdKeyColumns(MainAlias, query);
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = "EXISTS (" + QueryAsString() + ")";
            CopyParams(Query);
            return result;
        }

    }

    public class TBoldSQLWCFInQuery : TBoldSQLWCFWithQuery
    {
        public TBoldSqlWCF Arg1
        {
            get
            {
                return fArg1;
            }
        }

        private TBoldSqlWCF fArg1 = null;

        /// <summary>
        /// Here the parameter Query is the inner query; its select list is reset to the main
        /// alias's id key columns, which Arg1 is compared against.
        /// </summary>
        public TBoldSQLWCFInQuery(TBoldSqlWCF Arg1, TBoldSQLQuery Query, TBoldSQLAliasReference MainAlias)
            : base(Query)
        {
            fArg1 = Arg1;
            Query.ClearColumnsToRetrieve();
            AddIdKeyColumns(MainAlias, Query);
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result;
            // Arg1 is rendered against the outer query before the inner SQL is generated, giving
            // "(arg IN (subquery))".
            result = "(" + Arg1.GetAsString(Query) + " IN (" + QueryAsString() + "))";
            CopyParams(Query);
            return result;
        }
    }

    public class TBoldSQLWCFGroupFunction : TBoldSQLWCFWithQuery
    {
        /// <summary>
        /// Emits only the inner query's where clause via HandleWhere, without a select list or
        /// surrounding parentheses, then copies the inner parameters to outerQuery.
        /// </summary>
        public override string GetAsStringForTupleWhere(TBoldSQLQuery outerQuery)
        {
            System.Collections.Generic.List<string> s = new System.Collections.Generic.List<string>();
            Query.HandleWhere(s, "");
            CopyParams(outerQuery);
            return Eco.Support.EcoSupport.StringsToLines(s);
        }

        public override string GetAsString(TBoldSQLQuery outerQuery)
        {
            // The hook runs before each generation, so subclasses can set up the inner query's
            // select list just before it is rendered.
            PreGetAsString();
            string result = "(" + QueryAsString() + ")";
            CopyParams(outerQuery);
            return result;
        }

        public TBoldSQLWCFGroupFunction(TBoldSQLQuery query)
            : base(query)
        {
            // The select list is cleared here; subclasses add the column or count they aggregate.
            query.ClearColumnsToRetrieve();
        }

        protected virtual void PreGetAsString()
        {
        }
    }

    public class TBoldSQLWCFSize : TBoldSQLWCFGroupFunction
    {
        public TBoldSQLWCFSize(TBoldSQLQuery query)
            : base(query)
        {
        }

        protected override void PreGetAsString()
        {
            // Called on every render, so RetrieveCountStar is applied to the inner query
            // immediately before GenerateSQL runs.
            fQuery.RetrieveCountStar();
        }
    }

    public class TBoldSQLWCFSqlPassthroughObjects : TBoldSQLWCFWithQuery
    {
        public TBoldSQLWCFSqlPassthroughObjects(TBoldSQLQuery query, string theSqlToPassthrough)
            : base(query)
        {
            query.ClearColumnsToRetrieve();
            query.AssignSqlPassthrough(theSqlToPassthrough);
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = "???";
            CopyParams(Query);
            return result;
        }
    }

    public class TBoldSQLWCFSqlPassthrough : TBoldSQLWCFGroupFunction
    {
        public TBoldSQLWCFSqlPassthrough(TBoldSQLQuery query, string theSqlToPassthrough)
            : base(query)
        {
            fQuery.AssignSqlPassthrough(theSqlToPassthrough);
        }
    }

    public class TBoldSQLWCFGroupFunctionWithColumn : TBoldSQLWCFGroupFunction
    {
        public TBoldSQLWCFGroupFunctionWithColumn(TBoldSQLQuery query, TBoldSQLColumnReference ColumnRef, string Operation)
            : base(query)
        {
            query.AddColumnToRetrieve(ColumnRef);
            query.fGroupOperation = Operation;
        }
    }


    /// <summary>
    /// Writes its text verbatim. CreateWCFForIdCollection uses it for the formatted id list.
    /// </summary>
    public class TBoldSQLWCFGenericExpression : TBoldSqlWCF
    {
        private string fExpr = string.Empty;

        public TBoldSQLWCFGenericExpression(string Expr)
        {
            fExpr = Expr;
        }

        public override string GetAsString(TBoldSQLQuery Query)
        {
            string result = fExpr;
            return result;
        }
    }

    /// <summary>
    /// Naming state shared while building a query: alias names already used and a parameter
    /// counter.
    /// </summary>
    public class TBoldSQLNameSpace
    {

        public Eco.Persistence.Connection.IDatabase Database
        {
            get
            {
                return fDatabase;
            }
        }

        /// <summary>
        /// Holds upper-cased aliases, so two aliases differing only in case count as the same.
        /// </summary>
        private System.Collections.Generic.List<string> fUsedNames = null;
        private int fUsedParams = 0;
        private Eco.Persistence.Connection.IDatabase fDatabase = null;

        public TBoldSQLNameSpace(Eco.Persistence.Connection.IDatabase Database, Eco.Persistence.PsMode psmode)
        {
            fUsedNames = new System.Collections.Generic.List<string>();
            fUsedParams = 0;
            fDatabase = Database;
            this.HistoryVersion = int.MaxValue;
            _psmode = psmode;
        }

        private Eco.Persistence.PsMode _psmode;
        public bool IsValueFetch
        {
            get
            {
                // True only when the persistence mode is PsMode.Element.
                return _psmode == Eco.Persistence.PsMode.Element;
            }
        }
        public Eco.Persistence.PsMode PsMode
        {
            get
            {
                return _psmode;
            }
        }
        public int HistoryVersion { get; set; }
        /// <summary>
        /// The prefix is the table name cut to MaxAliasNameLength-2 characters if longer, plus "_".
        /// A counter starting at 1 is then appended until the upper-cased name is unused. With a
        /// limit of 8, "CUSTOMERS" gives "CUSTOM_1", then "CUSTOM_2" on the next call; "ORD" gives
        /// "ORD_1".
        /// </summary>
        public string GetUniqueAlias(string TableName)
        {
            string result;
            int i = 1;
            string prefix = TableName.Length > Database.Config.MaxAliasNameLength - 2 ? TableName.Substring(0, Database.Config.MaxAliasNameLength - 2) + "_" : TableName + "_";
            do
            {
                result = prefix + i.ToString(System.Globalization.CultureInfo.InvariantCulture);
                i++;
            }
            while (!(fUsedNames.IndexOf(result.ToUpper()) == -1));
            fUsedNames.Add(result.ToUpper());
            return result;
        }
        /// <summary>
        /// Returns 0 on the first call, then 1, 2 and so on; each number is returned once.
        /// </summary>
        public int GetUnusedParamNumber()
        {
            int result = fUsedParams;
            fUsedParams++;
            return result;
        }
    }
}
