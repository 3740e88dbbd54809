/*
 * Base class for database connection adapters. It wraps an IDbConnection supplied by a subclass
 * and hands out query objects built by the subclass's CreateCommand. It counts allocations,
 * releases, opens and closes, so Close can report queries that were never returned. It keeps two
 * transaction slots: an explicit one driven by StartTransaction, Commit and RollBack, and an
 * implicit read transaction that query objects start and end. Static helpers rewrite ":name"
 * parameter tokens into the form a provider expects (literals, a prefix, upper case or positional
 * question marks); subclasses' HandleCommandParameters uses them, and query objects call it before
 * each execution.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using Eco.Collections;
using Eco.Logging;
using Eco.Persistence;
using Eco.Persistence.Configuration;

namespace Eco.Persistence.Connection
{
  /// <summary>
  /// Common functionality for IDatabase implementations
  /// </summary>
  public abstract class AbstractIDatabaseImpl : IDatabase
  {
    /// <summary>
    /// When true, GetQuery and GetExecQuery store the allocating call stack for each query, so
    /// CheckQueryStatus can show where unreleased queries came from. The field is static, so the
    /// setting applies to every database instance.
    /// </summary>
    public static bool TrackQueryAllocation = false;
    /// <summary>
    /// FindFirstParam would read ":new.id" as a parameter named "new", because '.' ends a name.
    /// PreProcess swaps the text for the replacement before question-mark conversion, and
    /// PostProcess swaps it back afterwards.
    /// </summary>
    protected static string HIDE_WORD1 = ":new.id";
    protected static string HIDE_WORD_REPLACEMENT1 = "__new.id__";
    private SqlDatabaseConfig m_Config;
    /// <summary>
    /// Query objects increment this after each successful ExecSql, and Close resets it to zero.
    /// </summary>
    internal int m_ExecedQueries = 0; // Used by AbstractIQueryImpl
    /// <summary>
    /// Entries are added only while TrackQueryAllocation is true and are removed on release, so
    /// whatever remains belongs to queries that were never released.
    /// </summary>
    private Dictionary<IQuery, string> querytracker = new Dictionary<IQuery, string>();
    private Dictionary<IExecQuery, string> execquerytracker = new Dictionary<IExecQuery, string>();

    protected AbstractIDatabaseImpl(SqlDatabaseConfig config)
    {
      m_Config = config;
    }
    #region Properties
    public SqlDatabaseConfig Config
    {
      get { return m_Config; }
    }
    #endregion
    protected void EnsureConnected()
    {
      if (!Connected)
        throw new InvalidOperationException(PersistenceStringRes.sNotConnected);
    }
    #region IDatabase Members
    /// <summary>
    /// An explicit transaction needs an open connection, every allocated query and exec query
    /// returned, and neither an implicit nor an explicit transaction active. Commands pick up the
    /// transaction when CreateCommand runs, which is why queries still outstanding from earlier
    /// would not share it.
    /// </summary>
    void IDatabase.StartTransaction()
    {
      EnsureConnected();
      if (m_AllocatedQueries > m_ReturnedQueries)
        throw new InvalidOperationException(PersistenceStringRes.sAllocatedQueriesNotAllowedWhenStartingTransaction);
      if (m_AllocatedExecQueries > m_ReturnedExecQueries)
        throw new InvalidOperationException(PersistenceStringRes.sAllocatedExecQueriesNotAllowedWhenStartingTransaction);
      if (m_ImplicitTransaction != null)
        throw new InvalidOperationException(PersistenceStringRes.sImplicitReadTransactionInProgress);
      if (m_CurrentTransaction != null)
        throw new InvalidOperationException(PersistenceStringRes.sTransactionInProgress);
      m_CurrentTransaction = StartTransactionNoChecks();
      m_StatedTransactions++;
    }
    /// <summary>
    /// Uses Config.UpdateIsolationLevel when one is configured; Unspecified falls back to the
    /// provider's default level. Subclasses may override this.
    /// </summary>
    protected virtual IDbTransaction StartTransactionNoChecks()
    {
      if (Config.UpdateIsolationLevel != System.Data.IsolationLevel.Unspecified)
        return DbConnection.BeginTransaction(Config.UpdateIsolationLevel);
      else
        return DbConnection.BeginTransaction();
    }
    void IDatabase.Commit()
    {
      EnsureConnected();
      if (m_CurrentTransaction == null)
        throw new InvalidOperationException(PersistenceStringRes.sNoTransactionToCommit);
      m_CurrentTransaction.Commit();
      m_CurrentTransaction = null;
      m_CommitedTransactions++;
    }
    public abstract IList<string> AllTableNames(string pattern);
    /// <summary>
    /// The finally block clears the slot and counts the rollback even when the provider's Rollback
    /// throws, so a new StartTransaction stays possible afterwards.
    /// </summary>
    void IDatabase.RollBack()
    {
      EnsureConnected();
      if (m_CurrentTransaction == null)
        throw new InvalidOperationException(PersistenceStringRes.sNoTransactionToRollback);
      try
      {
        m_CurrentTransaction.Rollback();
      }
      finally
      {
        m_CurrentTransaction = null;
        m_RolledBackTransactions++;
      }
    }
    /// <summary>
    /// Calling Open on an already open connection returns early, and OpenSince keeps the time of
    /// the first real open.
    /// </summary>
    void IDatabase.Open()
    {
      if (Connected)
        return;

      DbConnection.Open();
      m_OpenSince = DateTime.Now;
    }
    private DateTime m_OpenSince;
    DateTime IDatabase.OpenSince
    {
      get
      {
        return m_OpenSince;
      }
    }
    /// <summary>
    /// Returns an empty string when all counter pairs balance and no implicit transaction is
    /// active; Close treats any non-empty result as an error. Call stacks are listed only if
    /// TrackQueryAllocation was on when the queries were allocated.
    /// </summary>
    public string CheckQueryStatus()
    {
      StringBuilder sb = new StringBuilder();
      if (m_AllocatedQueries != m_ReturnedQueries)
      {
        sb.AppendFormat("Allocated Queries: {0} returned: {1} ", m_AllocatedQueries, m_ReturnedQueries);
        sb.AppendLine();
        if (querytracker.Count > 0)
        {
          sb.AppendLine("Callstacks for lost queries: ");
          foreach (var iq in querytracker.Keys)
            sb.AppendLine(querytracker[iq]);
        }
      }
      if (m_AllocatedExecQueries != m_ReturnedExecQueries)
      {
        sb.AppendFormat("Allocated ExecQueries: {0} returned: {1} ", m_AllocatedExecQueries, m_ReturnedExecQueries);
        sb.AppendLine();
        if (execquerytracker.Count > 0)
        {
          sb.AppendLine("Callstacks for lost queries: ");
          foreach (var iq in execquerytracker.Keys)
            sb.AppendLine(execquerytracker[iq]);
        }
      }
      if (m_OpenedQueries != m_ClosedQueries)
      {
        sb.AppendFormat("Opened queries: {0} Closed: {1}", m_OpenedQueries, m_ClosedQueries);
        sb.AppendLine();
      }
      if (m_ImplicitTransaction != null)
        sb.AppendLine("Uncommited implicit transactions active");
      return sb.ToString();
    }
    /// <summary>
    /// The status is captured before the implicit transaction is committed, so the report reflects
    /// the state at the time of the call. The connection is closed and the counters are zeroed
    /// before the exception is thrown, so the connection ends up closed even when Close raises an
    /// error.
    /// </summary>
    public void Close()
    {
      if (!Connected)
        return;

      string status = CheckQueryStatus();
      if (m_ImplicitTransaction != null)
      {
        m_ImplicitTransaction.Commit();
        m_ImplicitTransaction = null;
      }
      DbConnection.Close();
      m_AllocatedQueries = 0;
      m_ReturnedQueries = 0;
      m_AllocatedExecQueries = 0;
      m_ReturnedExecQueries = 0;
      m_OpenedQueries = 0;
      m_ExecedQueries = 0;
      m_ClosedQueries = 0;
      if (status.Length > 0)
        throw new InvalidOperationException(status);
    }
    /// <summary>
    /// Each GetQuery must be paired with ReleaseQuery. A query that is never released blocks
    /// StartTransaction and makes Close throw.
    /// </summary>
    public IQuery GetQuery()
    {
      EnsureConnected();
      m_AllocatedQueries++;
      IQuery result = CreateCommand();
      if (TrackQueryAllocation)
        querytracker[result] = new System.Diagnostics.StackTrace(false).ToString();
      return result;
    }
    /// <summary>
    /// The cast requires the query to come from CreateCommand. Disposing it releases its reader,
    /// ends any implicit transaction and disposes its command.
    /// </summary>
    public void ReleaseQuery(IQuery query)
    {
      if (query == null)
        throw new ArgumentNullException("query");
      ((AbstractIQueryImpl)query).Dispose();
      querytracker.Remove(query);
      m_ReturnedQueries++;
    }
    private bool m_ConnectionDisposed;
    /// <summary>
    /// The flag makes repeated calls do nothing. Close runs first, so any pending implicit
    /// transaction is committed before the connection is disposed.
    /// </summary>
    public void DisposeConnection()
    {
      if (m_ConnectionDisposed)
        return;
      if (Connected)
        Close();
      DbConnection.Dispose();
      m_ConnectionDisposed = true;
    }
    IExecQuery IDatabase.GetExecQuery()
    {
      EnsureConnected();
      m_AllocatedExecQueries++;
      // The same CreateCommand serves both kinds of query, because AbstractIQueryImpl implements
      // both IQuery and IExecQuery; only the counters and the tracker differ.
      IExecQuery result = CreateCommand();
      if (TrackQueryAllocation)
        execquerytracker[result] = new System.Diagnostics.StackTrace(false).ToString();
      return result;
    }
    void IDatabase.ReleaseExecQuery(IExecQuery query)
    {
      if (query == null)
        throw new ArgumentNullException("query");
      ((AbstractIQueryImpl)query).Dispose();
      execquerytracker.Remove(query);
      m_ReturnedExecQueries++;
    }
    void IDatabase.ReleaseCachedObjects()
    {
      throw new NotSupportedException();
    }
    /// <summary>
    /// The table name is passed as the pattern to AllTableNames, and the result is true when that
    /// returns one or more names.
    /// </summary>
    bool IDatabase.TableExists(string tableName)
    {
      return this.AllTableNames(tableName).Count > 0 ;
    }
    #endregion

    #region Connection related utilities
    /// <summary>
    /// After DisposeConnection this returns false without touching the disposed connection object.
    /// </summary>
    public bool Connected
    {
      get
      {
        if (m_ConnectionDisposed)
          return false;

        return DbConnection.State == ConnectionState.Open;
      }
    }
    #endregion

    #region Query Management
    bool IDatabase.InTransaction
    {
      get
      {
        return m_CurrentTransaction != null;
      }
    }
    # region Counters
    /// <summary>
    /// The read transaction that a query's Open starts when AlwaysReadInTransactions is true and no
    /// transaction is active. EndImplicitTransaction commits it when the query closes, or Close
    /// commits it.
    /// </summary>
    internal System.Data.IDbTransaction m_ImplicitTransaction;
    /// <summary>
    /// Query objects increment this in Open, and it is compared with m_ClosedQueries in
    /// CheckQueryStatus.
    /// </summary>
    internal int m_OpenedQueries = 0;
    private IDbTransaction m_CurrentTransaction;
    private int m_AllocatedQueries;
    private int m_ReturnedQueries;
    internal int m_ClosedQueries;
    private int m_AllocatedExecQueries;
    private int m_ReturnedExecQueries;
    /// <summary>
    /// These transaction tallies are only ever incremented; Close does not reset them.
    /// </summary>
    private int m_StatedTransactions;
    private int m_CommitedTransactions;
    private int m_RolledBackTransactions;
    #endregion
    #endregion

    #region Parameter handling
    /// <summary>
    /// Finds first occurrence of ":paramname" part in the string, using the separator set
    /// </summary>
    /// <param name="text">the string to parse</param>
    /// <param name="head">the output head, i.e. the text before the first parameter</param>
    /// <param name="name">the output parameter name</param>
    /// <param name="tail">the output tail, i.e. the text after the first paramter name</param>
    /// <returns></returns>
    protected static bool FindFirstParam(string text, out string head, out string name, out string tail)
    {
      if (text == null)
        throw new ArgumentNullException("text");
      // The first ':' anywhere in the text counts, including one inside a quoted SQL literal. The
      // name is the run of letters, digits and underscores that follows it and may be empty. With
      // no colon the method returns false and the whole text as tail, so callers append it.
      int lSepPos = text.IndexOf(':');
      if (lSepPos == -1)
      {
        head = String.Empty;
        name = String.Empty;
        tail = text;
        return false;
      }
      else
      {
        // Example: "x = :id and y" gives head "x = ", name "id" and tail " and y"; the scan stops
        // at the space after "id".
        int lStartNamePos = lSepPos + 1;
        int lEndNamePos = text.Length;
        while (lStartNamePos < lEndNamePos && (char.IsLetterOrDigit(text[lStartNamePos]) || text[lStartNamePos] == '_'))
          lStartNamePos++;
        head = text.Substring(0, lSepPos);
        name = text.Substring(lSepPos + 1, lStartNamePos - lSepPos - 1);
        tail = text.Substring(lStartNamePos);
        return true;
      }
    }
    /// <summary>
    /// Replaces each ":paramname" in the sql statement with the value of the parameter as a literal
    /// </summary>
    protected static string ConvertParametersToLiterals(String commandText, IDataParameterCollection parameters)
    {
      // Each token becomes a literal. String, date and time values are wrapped in single quotes
      // with any quote inside doubled, so O'Brien becomes 'O''Brien'. Other values are written
      // with the invariant culture, so 1.5 stays "1.5" in any locale.
      if (parameters == null)
        throw new ArgumentNullException("parameters");

      String lHead;
      String lParamName;
      String lTail;
      String lValue;

      System.Text.StringBuilder lCommand = new System.Text.StringBuilder();

      String lRest = commandText;
      // lRest is passed as the out tail, so each pass parses only the text after the previous
      // token. When no colon is left, the remainder comes back as the tail and is appended after
      // the loop.
      while (AbstractIDatabaseImpl.FindFirstParam(lRest, out lHead, out lParamName, out lRest))
      {
        // The parameter is looked up by name without the colon; if no parameter has that name,
        // lParam is null and reading its DbType throws.
        IDataParameter lParam = (IDataParameter)parameters[lParamName];
        if ((lParam.DbType == DbType.AnsiString) || (lParam.DbType == DbType.String))
          lValue = "'" + lParam.Value.ToString().Replace("'", "''") + "'";
        else if ((lParam.DbType == DbType.Time) || (lParam.DbType == DbType.Date) || (lParam.DbType == DbType.DateTime))
          lValue = "'" + Convert.ToString(lParam.Value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        else
          lValue = Convert.ToString(lParam.Value, CultureInfo.InvariantCulture);
        lCommand.Append(lHead);
        lCommand.Append(lValue);
      }
      lCommand.Append(lRest);
      return lCommand.ToString();
    }
    /// <summary>
    /// Prefixes all params in the sql statement and the parameter collection with @
    /// </summary>
    /// <param name="commandText"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    protected static string ConvertParametersToAtPrefix(String commandText, IDataParameterCollection parameters)
    {
      // Example: ":id" in the SQL becomes "@id", and the parameter named "id" is renamed to "@id".
      return ConvertParametersToPrefixed(commandText, parameters, "@", true);
    }
    /// <summary>
    /// Leaves the sql statement unchanged, since params already use the : prefix
    /// </summary>
    /// <param name="commandText"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    protected static string ConvertParametersToColonPrefix(String commandText, IDataParameterCollection parameters)
    {
      // Returns the text as it is and leaves the parameters untouched.
      return commandText;
    }
    protected static string ConvertParametersToPrefixed(String commandText, IDataParameterCollection parameters, String prefix, bool addPrefixToParam)
    {
      if (parameters == null)
        throw new ArgumentNullException("parameters");
      String lParamName;
      String lHead;
      System.Text.StringBuilder lCommand = new System.Text.StringBuilder();
      String lRest = commandText;
      while (AbstractIDatabaseImpl.FindFirstParam(lRest, out lHead, out lParamName, out lRest))
      {
        // The parameter is renamed at its first token only; later tokens with the same name look
        // up the old name, find null and skip the rename. Example: "a=:p or b=:p" becomes "a=@p or
        // b=@p" with a single parameter "@p".
        if (addPrefixToParam)
        { // Add colon in paramlist
          IDataParameter lParam = (IDataParameter)parameters[lParamName];
          if (lParam != null)
            lParam.ParameterName = prefix + lParam.ParameterName;
        }
        lCommand.Append(lHead);
        lCommand.Append(prefix);
        lCommand.Append(lParamName);
      }
      lCommand.Append(lRest);
      return lCommand.ToString();
    }
    /// <summary>
    /// Converts parameter names to upper cased names
    /// </summary>
    /// <param name="commandText"></param>
    /// <param name="parameters"></param>
    /// <returns></returns>
    protected static string ConvertParametersToUpperCase(String commandText, IDataParameterCollection parameters)
    {
      // Both the token and the parameter name are upper-cased with the invariant culture, and the
      // ':' prefix is kept. Example: ":custId" becomes ":CUSTID" and the parameter is renamed to
      // "CUSTID".
      if (parameters == null)
        throw new ArgumentNullException("parameters");
      String lParamName;
      String lHead;
      System.Text.StringBuilder lCommand = new System.Text.StringBuilder();
      String lRest = commandText;
      while (AbstractIDatabaseImpl.FindFirstParam(lRest, out lHead, out lParamName, out lRest))
      {
        IDataParameter lParam = (IDataParameter)parameters[lParamName];
        lParam.ParameterName = lParam.ParameterName.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
        // Add colon in paramlist
        lCommand.Append(lHead);
        lCommand.Append(":");
        lCommand.Append(lParamName.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
      }
      lCommand.Append(lRest);
      return lCommand.ToString();
    }
    /// <summary>
    /// Produces positional "?" tokens and reorders the collection so the parameter at position i
    /// matches the i-th token. Example: the SQL "a=:y and b=:x" with parameters [x,y] finds y at
    /// index 1 while the next slot is 0, so y moves to 0, giving [y,x]. x is then at 1, which is
    /// the next slot, and the result is "a=? and b=?". A parameter that is not referenced stays
    /// after the used ones.
    /// </summary>
    protected static string ConvertParametersToQuestionMarks(String commandText, IDataParameterCollection parameters)
    {
      if (parameters == null)
        throw new ArgumentNullException("parameters");

      // Hide words that contains :new, since they might destroy parameter processing
      commandText = PreProcess(commandText);

      String lRest = commandText;
      String lParamName;
      String lHead;
      System.Text.StringBuilder lCommand = new System.Text.StringBuilder();
      // A list is required to be able to reorder duplicate params
      IList lParams = parameters;
      int lNextParamPos = 0;
      while (AbstractIDatabaseImpl.FindFirstParam(lRest, out lHead, out lParamName, out lRest))
      {
        int lCurrentParamPos = parameters.IndexOf(lParamName);
        if (lCurrentParamPos == -1)
          throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Unable to find parameter \"{0}\" in the paramlist", lParamName));
        if (lCurrentParamPos != lNextParamPos)
        {
          // A name found before the next slot was already placed by an earlier token, which is the
          // case when one name appears twice; positional tokens cannot share it, so the method
          // throws.
          if (lCurrentParamPos < lNextParamPos)
            throw new InvalidOperationException(String.Format(CultureInfo.InvariantCulture, "Parameter reused \"{0}\"", lParamName));
          // Just reorder the parameters
          IDataParameter lFoundParam = (IDataParameter)lParams[lCurrentParamPos];
          lParams.RemoveAt(lCurrentParamPos);
          parameters.Insert(lNextParamPos, lFoundParam);
        }
        lNextParamPos++;
        lCommand.Append(lHead);
        lCommand.Append("?");
      }
      lCommand.Append(lRest);
      // Restores ":new.id" only after every token has been replaced, so it is never taken for a
      // parameter.
      string result = PostProcess(lCommand.ToString());
      return result;
    }
    /// <summary>
    /// Remove variable from an array that is not used by the SQL
    /// </summary>
    /// <param name="sql">sql to check for variables</param>
    /// <param name="parameters">parameters to check</param>
    protected void RemoveUnusedVariables(String sql, IDataParameterCollection parameters)
    {
      // The parameters are copied to an array first, because removing items while enumerating the
      // collection itself would break the enumeration.
      Object[] vars = new Object[parameters.Count];
      int i = 0;
      foreach (Object o in parameters)
        vars[i++] = o;

      foreach (IDataParameter o in vars)
      {
        // This is a plain substring test, so a parameter "id" is kept when the SQL contains only
        // ":idx".
        if (sql.IndexOf(":" + o.ParameterName) == -1)
          parameters.Remove(o);
      }
    }
    protected static String PreProcess(String text)
    {
      return text.Replace(HIDE_WORD1, HIDE_WORD_REPLACEMENT1);
    }
    protected static String PostProcess(String text)
    {
      return text.Replace(HIDE_WORD_REPLACEMENT1, HIDE_WORD1);
    }
    #endregion

    #region Transaction Handling
    protected IDbTransaction CurrentTransaction
    {
      get
      {
        return m_CurrentTransaction;
      }
    }
    protected IDbTransaction ImplicitTransaction
    {
      get { return m_ImplicitTransaction; }
    }
    /// <summary>
    /// Starts the read transaction with Config.FetchIsolationLevel when one is set. It throws if
    /// either transaction slot is in use, and returns the transaction so the caller can attach it
    /// to its command.
    /// </summary>
    internal IDbTransaction StartImplicitTransaction()
    {
      EnsureConnected();
      if (m_ImplicitTransaction != null)
        throw new InvalidOperationException(PersistenceStringRes.sImplicitReadTransactionInProgress);
      if (m_CurrentTransaction != null)
        throw new InvalidOperationException(PersistenceStringRes.sTransactionInProgress);
      if (Config.FetchIsolationLevel != System.Data.IsolationLevel.Unspecified)
        m_ImplicitTransaction = DbConnection.BeginTransaction(Config.FetchIsolationLevel);
      else
        m_ImplicitTransaction = DbConnection.BeginTransaction();
      return m_ImplicitTransaction;
    }
    /// <summary>
    /// Expects an implicit transaction to exist; the query's callers check InImplicitTransaction
    /// before calling.
    /// </summary>
    internal void EndImplicitTransaction()
    {
      EnsureConnected();
      m_ImplicitTransaction.Commit();
      m_ImplicitTransaction = null;
    }
    public bool InTransaction
    {
      get
      {
        return m_CurrentTransaction != null;
      }
    }
    public bool InImplicitTransaction
    {
      get { return m_ImplicitTransaction != null; }
    }
    /// <summary>
    /// True whenever a FetchIsolationLevel is configured; query Open then wraps reads in an
    /// implicit transaction. Subclasses may override this.
    /// </summary>
    public virtual bool AlwaysReadInTransactions
    {
      get
      {
        return! (Config.FetchIsolationLevel == IsolationLevel.Unspecified);
      }
    }
    #endregion

    #region FailSafe checking
    public abstract DataTable GetIndexDefsForTable(string tableName);
    #endregion

    #region Interaction support
    public abstract IDbConnection DbConnection
    {
      get;
    }
    /// <summary>
    /// Factory for query objects; the result serves as both IQuery and IExecQuery and is counted by
    /// GetQuery and GetExecQuery.
    /// </summary>
    protected abstract AbstractIQueryImpl CreateCommand();

    /// <summary>
    /// Creates Sql with proper parametertokens, sets the correct parameter order, and adds new parmetertokens if needed. 
    /// </summary>
    /// <param name="commandText"></param>
    /// <param name="parameters"></param>
    /// <returns>Sql with proper parametertokens</returns>
    protected internal abstract String HandleCommandParameters(String commandText, IDataParameterCollection parameters);
    #endregion

  }
}
